/*
 * Login screen code-behind that binds a LoginViewModel, passes the trimmed username and password
 * plus a device id to the view model's login command, and goes to the main route when Settings
 * reports the user as logged in. Empty input, a failed login or an exception shows an "Invalid
 * Login" alert and clears the password. The username entry's Completed event moves focus to the
 * password, whose Completed event runs the same login handler.
 */
using BradaLio.Interfaces;
using BradaLio.Models;
using BradaLio.Services;
using BradaLio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradaLio.Helpers;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly IAccountService _apiServices;
        LoginViewModel _viewModel;

        public LoginPage()
        {
            InitializeComponent();
            // Falls back to a directly constructed AccountService when no IAccountService is
            // registered with DependencyService.
            _apiServices = DependencyService.Get<IAccountService>() ?? new AccountService();
            _viewModel = _viewModel ?? new LoginViewModel();
            BindingContext = _viewModel;
        }

        public LoginPage(LoginViewModel viewModel)
        {
            InitializeComponent();
            _apiServices = DependencyService.Get<IAccountService>() ?? new AccountService();
            _viewModel = viewModel;
            BindingContext = _viewModel;            
        }

        private async void NavigateToIdeasPage_OnClicked(object sender, EventArgs e)
        {
            
        }

        async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;

                // Compares only against the empty string, before trimming; the trimmed values are
                // what reach the view model.
                if (txtUsername.Text == "" || txtPwd.Text == "")
                {
                    setErrorInfo();
                    return;
                }

                
                // Creates a view model only when none exists yet.
                _viewModel = _viewModel ?? new LoginViewModel();
                _viewModel.username = txtUsername.Text.Trim();
                _viewModel.pw = txtPwd.Text.Trim();
                _viewModel.deviceid = DependencyService.Get<ILatestVersion>().GetDeviceId;

                await _viewModel.ExecuteLoginCommand();

                // Success is read from the Settings flag after the command finishes, not from a
                // return value.
                if (!Settings.IsUserLoggedIn)
                {
                    setErrorInfo();
                    IsBusy = false;
                    return;
                }

                // The leading "//" makes this an absolute Shell route, so the main route replaces
                // the login page instead of being pushed on top.
                await Shell.Current.GoToAsync("//main");
                                       
            }
            catch (Exception ex)
            {
                setErrorInfo();
            }
            IsBusy = false;
        }

        /// <summary>
        /// Being async void, callers carry on without waiting for the alert; the password is
        /// cleared only after the alert is dismissed.
        /// </summary>
        private async void setErrorInfo()
        {
            await DisplayAlert("Error", "Invalid Login", "OK");
            txtPwd.Text = string.Empty;
        }

        async void OnSignupButtonClicked(object sender, EventArgs e)
        {
            
        }

        private void TxtUsername_Completed(object sender, EventArgs e)
        {
            txtPwd.Focus();
        }

        private void TxtPwd_Completed(object sender, EventArgs e)
        {
            // Pressing return in the password field acts like tapping the login button.
            OnLoginButtonClicked(sender, e);
        }

        private void OnShowPassword(object sender, EventArgs e)
        {
            // Swaps the icon along with the masking so the image shows whether the password is
            // visible.
            if(txtPwd.IsPassword)
            {
                imgShowPwd.Source = "view_selected.png";
                txtPwd.IsPassword = false;
            }                

            else
            {
                imgShowPwd.Source = "view.png";
                txtPwd.IsPassword = true;
            }
        }
        private async void OnForgotPwdClicked(object sender, EventArgs e)
        {
        }
    }
}
