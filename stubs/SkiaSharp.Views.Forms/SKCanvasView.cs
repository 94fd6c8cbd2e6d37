// Stand-in for the SkiaSharp.Views.Forms package: SKCanvasView paints on a raster surface of its size.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Paints synchronously here, at once; the real view only asks the platform to redraw later
        /// at its pixel size.
        /// </summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo(Pixels(WidthRequest, Width), Pixels(HeightRequest, Height));
            using (var surface = SKSurface.Create(info))
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }

        static int Pixels(double request, double size) => Math.Max(1, (int)Math.Ceiling(request > 0 ? request : size));
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color) =>
            new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
