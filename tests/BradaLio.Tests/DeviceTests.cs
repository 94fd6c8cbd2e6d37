/*
 * Checks three device behaviours, each in its own session: a new install shows the splash page and
 * then the login page with its MASUK button, the status-bar padding equals the phone's status-bar
 * height, and the settings service reports GPS available only while the handset has a GPS fix
 * rather than "gps off".
 */
using Android;
using BradaLio.Interfaces;
using Xamarin.Forms;
using Xunit;

namespace BradaLio.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void NewInstallGoesFromSplashToLogin()
        {
            using var session = new DeviceSession();
            Assert.True(session.Handset.WaitFor("== LoginPage"), session.Handset.Output);
            Assert.Contains("== SplashPage", session.Handset.Output);
            Assert.Contains("[ MASUK ]", session.Handset.Screen);
        }

        [Fact]
        public void StatusBarPaddingIsTheStatusBarHeight()
        {
            using var session = new DeviceSession();
            Assert.Equal(Phone.StatusBarHeight, StatusBar.Padding.Top);
        }

        [Fact]
        public void GpsIsAvailableWhileTheGpsProviderIsOn()
        {
            using var session = new DeviceSession();
            session.Handset.Do("gps off");
            Assert.False(DependencyService.Get<ISettingsService>().IsGpsAvailable());
            session.Handset.Do("gps 3.92285 108.33740");
            Assert.True(DependencyService.Get<ISettingsService>().IsGpsAvailable());
        }
    }
}
