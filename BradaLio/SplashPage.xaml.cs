/*
 * Runs a startup sequence each time the splash page appears. It first checks for an update, then
 * either opens the update page or attempts a login with the credentials stored in Settings. The
 * login outcome is read back from Settings flags and decides whether Shell goes to the error page,
 * the login page or the main route.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradaLio.Helpers;
using BradaLio.Models;
using BradaLio.ViewModels;
using BradaLio.Interfaces;
using BradaLio.Services;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        private readonly IAccountService _apiServices;

        public SplashPage()
        {
            InitializeComponent();
            // Falls back to a direct AccountService when no implementation is registered with
            // DependencyService.
            _apiServices = DependencyService.Get<IAccountService>() ?? new AccountService();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The task is discarded so OnAppearing returns at once; CheckUpdate catches its own
            // exceptions.
            _ = CheckUpdate();
        }


        async Task CheckUpdate()
        {
            try
            {
                var checkupdate = DependencyService.Get<ICheckUpdate>() ?? new CheckUpdate();

                bool isUpdateAvailable = await checkupdate.IsUsingLatestVersion();

                // A false result from IsUsingLatestVersion leads to the update page; true
                // continues to login.
                if (!isUpdateAvailable)
                {
                    await Xamarin.Forms.Shell.Current.GoToAsync($"{PageEnum.UpdateAvailablePage.ToString()}");
                }
                else
                {
                    await SetMainPageAsync();
                }

            }
            catch (Exception)
            {
                // A failed version check still proceeds to login, so startup is not blocked by it.
                await SetMainPageAsync();
            }
        }

        async Task SetMainPageAsync()
        {
            try
            {
                // If no ILatestVersion is registered, this access throws and the outer catch shows
                // the error page.
                var deviceID = DependencyService.Get<ILatestVersion>().GetDeviceId;

                // Login runs in both branches of this check, whether or not a token and
                // credentials are stored.
                if (!string.IsNullOrEmpty(Settings.AccessToken)
               && !string.IsNullOrEmpty(Settings.username)
               && !string.IsNullOrEmpty(Settings.pwd))
                {
                    var viewModel = new LoginViewModel();
                    viewModel.username = Settings.username;
                    viewModel.pw = Settings.pwd;
                    viewModel.deviceid = deviceID;
                    await viewModel.ExecuteLoginCommand();

                    // Connection failure is checked first, so it takes precedence over the
                    // IsUserLoggedIn flag.
                    if (Settings.IsLoggedInConnectionFailed)
                    {
                        await Shell.Current.GoToAsync($"{PageEnum.ErrorPage.ToString()}");
                    }
                    else if (Settings.IsUserLoggedIn == false)
                    {
                        await Shell.Current.GoToAsync($"{PageEnum.LoginPage.ToString()}");
                    }
                    else
                        await Shell.Current.GoToAsync("//main");
                }
                else
                {
                    var viewModel = new LoginViewModel();
                    viewModel.username = Settings.username;
                    viewModel.pw = Settings.pwd;
                    viewModel.deviceid = deviceID;
                    await viewModel.ExecuteLoginCommand();

                    if (Settings.IsLoggedInConnectionFailed)
                    {
                        await Shell.Current.GoToAsync($"{PageEnum.ErrorPage.ToString()}");
                    }
                    else if (Settings.IsUserLoggedIn == false)
                    {
                        await Shell.Current.GoToAsync($"{PageEnum.LoginPage.ToString()}");
                    }
                    else
                        await Shell.Current.GoToAsync("//main");
                }
            }
            catch (Exception)
            {
                // Any exception during login or navigation ends on the error page.
                await Shell.Current.GoToAsync($"{PageEnum.ErrorPage.ToString()}");
            }
        }
    }
}
