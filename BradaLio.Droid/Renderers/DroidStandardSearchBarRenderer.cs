/*
 * Replaces the default Xamarin.Forms SearchBar rendering on Android with a rounded, shadowed
 * background. The renderer styles the native SearchView once, when it is created. It styles it
 * again whenever the element's background color changes, and both paths go through one shared
 * helper. That helper hides the framework's search plate background and installs a drawable built
 * by the ShadowUtils extension method. The extension pads and insets a rounded shape so its shadow
 * fits around the view. Building that drawable also switches the target view to a software layer.
 */
using global::Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using global::Android.Graphics.Drawables.Shapes;
using global::Android.Views;
using Android.Widget;
using BradaLio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SearchBar = Xamarin.Forms.SearchBar;
using ImageButton = Xamarin.Forms.ImageButton;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(SearchBar), typeof(DroidStandardSearchBarRenderer))]

namespace BradaLio.Droid.Renderers
{
    public class DroidStandardSearchBarRenderer : SearchBarRenderer
    {

        public DroidStandardSearchBarRenderer(Context context) : base(context)
        {
            
        }

        /// <summary>
        /// The control is styled here as soon as it exists, because SetBackgroundColor does nothing
        /// while Control is still null.
        /// </summary>
        protected override SearchView CreateNativeControl()
        {
            var control = base.CreateNativeControl();
            SetBackground(control, this.Element.BackgroundColor.ToAndroid());
            return control;
        }

        public override void SetBackgroundColor(Android.Graphics.Color color)
        {
            // A color change can arrive before the native control is created; CreateNativeControl
            // applies the element's color itself in that case.
            if (Control == null)
                return;

            SetBackground(Control, color);
        }


        void SetBackground(SearchView control, Android.Graphics.Color color)
        {
            // Looks up the framework id of the inner search plate by its full resource name, so
            // the type and package arguments are passed as null.
            int searchPlateId = control.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
            Android.Views.View searchPlate = control.FindViewById(searchPlateId);

            // Clearing the plate keeps its own background from covering the rounded background
            // installed below.
            searchPlate.SetBackgroundColor(Android.Graphics.Color.Transparent);

                  var gradienttDrawable = new GradientDrawable();
                   gradienttDrawable.SetColor((int)color);
                   gradienttDrawable.SetCornerRadius(30);
                   gradienttDrawable.SetStroke(2, Android.Graphics.Color.LightGray);

                   // A default element color is drawn as white. With a corner radius of 60,
                   // elevation 10 and center gravity, the drawable gets 10 px of padding on every
                   // side and a shadow blur of 20.
                   var shadow = control.GenerateBackgroundWithShadow(Element.BackgroundColor.IsDefault ? Android.Graphics.Color.White : color, 60, Android.Graphics.Color.LightGray, 10, GravityFlags.Center);

                   control.SetClipToPadding(false);
                   control.SetBackground(shadow);


        }

    }

    public static class ShadowUtils
    {
        /// <summary>
        /// Generates the background with shadow.
        /// </summary>
        /// <returns>The background with shadow.</returns>
        /// <param name="view"></param>
        /// <param name="backgroundColor">Background color.</param>
        /// <param name="cornerRadius">Corner radius.</param>
        /// <param name="shadowColor">Shadow color.</param>
        /// <param name="elevation">Elevation.</param>
        /// <param name="shadowGravity">Shadow gravity.</param>
        public static Drawable GenerateBackgroundWithShadow(
        this Android.Views.View view, Android.Graphics.Color backgroundColor, float cornerRadius,
        Android.Graphics.Color shadowColor, int elevation, GravityFlags shadowGravity)
        {
            var shapeDrawablePadding = new Rect();

            // Corners radius.
            float[] outerRadius = new float[] { cornerRadius, cornerRadius, cornerRadius, cornerRadius,
                                                cornerRadius, cornerRadius, cornerRadius, cornerRadius };

            using (var backgroundPaint = new Paint())
            {
                backgroundPaint.SetStyle(Paint.Style.Fill);
                backgroundPaint.SetShadowLayer(cornerRadius, 0, 0, backgroundColor);
            }

            // Horizontal padding equals the elevation for every gravity; only the vertical padding
            // and the shadow offset depend on the gravity.
            shapeDrawablePadding.Left = elevation;
            shapeDrawablePadding.Right = elevation;

            var dy = 0;
            // For elevation 10, Top gives 20 above, 10 below and dy -3 (integer division of -10 by
            // 3), and Bottom gives 10 above, 20 below and dy 3. Any other gravity leaves top,
            // bottom and dy at 0.
            switch (shadowGravity)
            {
                case GravityFlags.Center:
                    shapeDrawablePadding.Top = elevation;
                    shapeDrawablePadding.Bottom = elevation;
                    dy = 0;
                    break;
                case GravityFlags.Top:
                    shapeDrawablePadding.Top = elevation * 2;
                    shapeDrawablePadding.Bottom = elevation;
                    dy = (-1) * elevation / 3;
                    break;
                case GravityFlags.Bottom:
                    shapeDrawablePadding.Top = elevation;
                    shapeDrawablePadding.Bottom = elevation * 2;
                    dy = elevation / 3;
                    break;
            }

            var shapeDrawable = new ShapeDrawable();

            shapeDrawable.SetPadding(shapeDrawablePadding);

            shapeDrawable.Paint.Color = backgroundColor;
            // The shadow blur is a third of the corner radius and is offset only vertically, by
            // dy.
            shapeDrawable.Paint.SetShadowLayer(cornerRadius / 3, 0, dy, shadowColor);

            // This changes the layer type of the whole view passed in, not just of the returned
            // drawable.
            view.SetLayerType(LayerType.Software, shapeDrawable.Paint);
            // Eight equal radii, an x/y pair for each corner, with no inner hole, give an evenly
            // rounded rectangle.
            shapeDrawable.Shape = new RoundRectShape(outerRadius, null, null);

            var drawable = new LayerDrawable(new Drawable[] { shapeDrawable });

            // The insets are fixed whatever the gravity: the elevation on left and right and twice
            // the elevation on top and bottom, for example 10, 20, 10, 20 for elevation 10.
            drawable.SetLayerInset(
                0,
                elevation,
                elevation * 2,
                elevation,
                elevation * 2);

            return drawable;
        }
    }
}
