/*
 * Offers an available app update. The update button asks the ILatestVersion dependency service to
 * open the app's store listing. The cancel button runs SetMainPage, which logs in again with the
 * credentials stored in Settings. It then navigates through Shell based on the flags that login
 * leaves in Settings.
 */
using System;
using System.Threading.Tasks;
using BradaLio.Models;
using BradaLio.ViewModels;
using BradaLio.Interfaces;
using BradaLio.Helpers;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAvailablePage : ContentPage
    {
        public UpdateAvailablePage()
        {
            InitializeComponent();

            btnUpdate.Clicked += async (sender, e) =>
            {
                await DependencyService.Get<ILatestVersion>().OpenAppInStore();
            };

            btnCancel.Clicked += async (sender, e) =>
            {
                await SetMainPage();
            };

        }

        void ListViewSelectedService(object sender, SelectedItemChangedEventArgs e)
        { 
        }

        private async Task SetMainPage()
        {
            // Both branches run the same steps, so the stored-credential check does not change the
            // outcome.
            if (!string.IsNullOrEmpty(Settings.AccessToken) && !string.IsNullOrEmpty(Settings.username) && !string.IsNullOrEmpty(Settings.pwd))
            {
                // The device id comes from the same dependency service that opens the store.
                var model = new LoginViewModel { username = Settings.username, pw = Settings.pwd, deviceid = Xamarin.Forms.DependencyService.Get<ILatestVersion>().GetDeviceId };
                 
                await model.ExecuteLoginCommand();
                 
                // Connection failure is checked before IsUserLoggedIn, so a failed connection
                // always leads to the error page.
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
                    // The leading "//" makes this an absolute Shell route, which replaces the
                    // navigation stack with the main route.
                    await Shell.Current.GoToAsync("//main");
                }
            }
            else
            {
                var model = new LoginViewModel { username = Settings.username, pw = Settings.pwd, deviceid = Xamarin.Forms.DependencyService.Get<ILatestVersion>().GetDeviceId };

                await model.ExecuteLoginCommand();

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
        }

    }
}
