/*
 * Gives padding on the top only, equal to the platform status bar height, or 0 when no service
 * gives one.
 */
using Xamarin.Forms;

namespace BradaLio
{
    public static class StatusBar
    {
        public static Thickness Padding => new Thickness(0, DependencyService.Get<IStatusBarService>()?.GetHeight() ?? 0, 0, 0);
    }
}
