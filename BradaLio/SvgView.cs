/*
 * Draws one SVG path string, filled in a bindable colour and scaled to fit the canvas. Changing
 * either property invalidates the surface, so the PaintSurface handler redraws it.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace BradaLio
{
    public class SvgView : SKCanvasView
    {
        public static readonly BindableProperty ColourProperty = BindableProperty.Create(nameof(Colour), typeof(Color), typeof(SvgView), Color.Black, propertyChanged: (b, o, n) => ((SvgView)b).InvalidateSurface());
        public static readonly BindableProperty PathProperty = BindableProperty.Create(nameof(Path), typeof(string), typeof(SvgView), null, propertyChanged: (b, o, n) => ((SvgView)b).InvalidateSurface());

        public Color Colour
        {
            get { return (Color)GetValue(ColourProperty); }
            set { SetValue(ColourProperty, value); }
        }

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public SvgView()
        {
            PaintSurface += (sender, e) =>
            {
                var canvas = e.Surface.Canvas;
                canvas.Clear();
                // Clearing first means a null or empty path leaves a blank canvas.
                if (string.IsNullOrEmpty(Path))
                    return;

                using (var path = SKPath.ParseSvgPathData(Path))
                using (var paint = new SKPaint { IsAntialias = true, Color = Colour.ToSKColor() })
                {
                    var bounds = path.Bounds;
                    // A uniform scale keeps the aspect ratio. A 24×12 path on a 240×240 canvas
                    // gets min(10, 20) = 10, so it fills the width.
                    var scale = System.Math.Min(e.Info.Width / bounds.Width, e.Info.Height / bounds.Height);
                    canvas.Scale(scale);
                    // Translate after Scale works in path units, so the path's top-left corner
                    // lands at the canvas origin.
                    canvas.Translate(-bounds.Left, -bounds.Top);
                    canvas.DrawPath(path, paint);
                }
            };
        }
    }
}
