/*
 * Backs the login form: username, pw and deviceid are bound from the view, and the whole view
 * model is passed to the account service. The outcome is reported only through Settings flags.
 * IsUserLoggedIn is set when the service returns the name of HttpStatusCode.OK, and
 * IsLoggedInConnectionFailed is set when the call throws.
 */
using BradaLio.Helpers;
using BradaLio.Interfaces;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly IAccountService _apiServices;

        public LoginViewModel()
        {
            // The account service is resolved from DependencyService, so it must be registered
            // before this view model is created.
            _apiServices = DependencyService.Resolve<IAccountService>();
        }

        public string username { get; set; }
        public string pw { get; set; }
        public string deviceid { get; set; }

        public ICommand LoginCommand
        {
            get { return new Command(async () => await ExecuteLoginCommand()); }
        }

        public async Task ExecuteLoginCommand()
        {
            try
            {
                IsBusy = true;
                Settings.IsLoggedInConnectionFailed = false;
                var results = await _apiServices.LoginAsync(this);
                // Success is a text comparison with "OK", the enum's name, so any other returned
                // string, including null, counts as a failed login.
                if (results == HttpStatusCode.OK.ToString())
                {
                    Settings.IsUserLoggedIn = true;
                }
                else
                {
                    Settings.IsUserLoggedIn = false;
                }
            }
            catch (Exception ex)
            {
                Settings.IsUserLoggedIn = false;
                Settings.IsLoggedInConnectionFailed = true;
            }
            // Reached after both the normal path and the catch, so the busy indicator is cleared
            // either way.
            IsBusy = false;
        }

    }
}
