/*
 * Reads and changes status bar properties of the current MainActivity for shared code through the
 * dependency service.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using BradaLio.Droid;
using BradaLio;
using Xamarin.Forms;

[assembly: Dependency(typeof(StatusBarService))]
namespace BradaLio.Droid
{
    public class StatusBarService : IStatusBarService
    {
        public int GetHeight()
        {
            int result = -1;
            // The height is in pixels and comes from the framework's status_bar_height dimension;
            // -1 is returned when that resource is not found.
            int resId = MainActivity.Current.Resources.GetIdentifier("status_bar_height", "dimen", "android");

            if (resId > 0)
            {
                result = MainActivity.Current.Resources.GetDimensionPixelSize(resId);
            }

            return result; 
        }

        public void SetLightStatusBar(bool light)
        {
            // Only the light-status-bar bit is toggled; any other visibility flags already set on
            // the decor view are kept.
            var sysUiVis = (Int32)MainActivity.Current.Window.DecorView.SystemUiVisibility;

            if (light)
            {
                sysUiVis |= (Int32)SystemUiFlags.LightStatusBar;
            }
            else
            {
                sysUiVis &= ~(Int32)SystemUiFlags.LightStatusBar;
            }

            MainActivity.Current.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)sysUiVis;
        }
    }
}
