// Stand-in for the Sharpnado.Shadows package: plain views, no shadow is drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Sharpnado.Shades
{
    public class Shade : BindableObject
    {
        /// <summary>
        /// These are plain properties in this stub, so they take no bindings or styles, unlike the
        /// package's bindable Shade properties.
        /// </summary>
        public Color Color { get; set; }
        public double Opacity { get; set; }
        public double BlurRadius { get; set; }
        public Point Offset { get; set; }
    }

    public class Shadows : ContentView
    {
        public static readonly BindableProperty ShadesProperty = BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public IEnumerable<Shade> Shades
        {
            get { return (IEnumerable<Shade>)GetValue(ShadesProperty); }
            set { SetValue(ShadesProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
