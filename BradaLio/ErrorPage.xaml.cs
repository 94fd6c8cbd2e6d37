/*
 * Retries login with the stored username, password and device id when the reconnect button is
 * pressed, then navigates according to the Settings flags the login leaves behind. An activity
 * indicator runs for the whole attempt.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradaLio.Helpers;
using BradaLio.Models;
using BradaLio.Interfaces;
using BradaLio.ViewModels;
using System;
using System.Threading.Tasks;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage : ContentPage
    {
        public ErrorPage()
        {
            InitializeComponent();

            btnReconnect.Clicked += async (sender, e) =>
            {
                await SetMainPage();
            };
        }

        private async Task SetMainPage()
        {
            try
            {
                myIndicator.IsRunning = true;
                myIndicator.IsVisible = true;

                // The login result is not returned here; it is read afterwards from Settings.
                await new LoginViewModel()
                {
                    username = Settings.username,
                    pw = Settings.pwd,
                    deviceid = DependencyService.Get<ILatestVersion>().GetDeviceId
                }.ExecuteLoginCommand();


                // A connection failure is checked first, so it routes back to the error page even
                // if other flags are stale.
                if (Settings.IsLoggedInConnectionFailed)
                {
                    await Shell.Current.GoToAsync(PageEnum.ErrorPage.ToString());
                }
                else if (!Settings.IsUserLoggedIn)
                {
                    await Shell.Current.GoToAsync(PageEnum.LoginPage.ToString());
                }
                else
                {
                    await Shell.Current.GoToAsync("//main");
                }
            }
            catch (Exception)
            {
            }

            // This runs after success or after a caught exception, so the indicator always stops.
            myIndicator.IsRunning = false;
            myIndicator.IsVisible = false;
        }
    }
}
