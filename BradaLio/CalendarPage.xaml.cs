/*
 * Backs a settings page where the user switches masuk and pulang notifications and exact-alarm
 * scheduling on or off, logs out, or goes back. Switch states start from Settings through a
 * NotifConfigViewModel bound to the page. Each switch handler writes the new state back to
 * Settings and asks the platform INotificationManager to create or delete the matching
 * notifications. Handlers act only while IsBusy is false, so the constructor keeps IsBusy true
 * during binding to keep the initial switch values from triggering them.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BradaLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Net;
using BradaLio.Interfaces;
using BradaLio.Services;
using Xamarin.Essentials;
using BradaLio.Models;
using BradaLio.Helpers;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        /// <summary>
        /// Platform service from DependencyService, used by every switch handler and by
        /// ShowNotification.
        /// </summary>
        INotificationManager notificationManager;
        int notificationNumber = 0;
        NotifConfigViewModel _viewModel;
        public CalendarPage()
        {
            // Set before InitializeComponent and BindingContext so that Toggled events raised
            // while the switches take their bound values are ignored by the handlers.
            IsBusy = true;
            InitializeComponent();
            notificationManager = DependencyService.Get<INotificationManager>();
            _viewModel = _viewModel ?? new NotifConfigViewModel
            {
                notifikasi_masuk = Settings.IsNotifikasiAbsenMasuk,
                notifikasi_pulang = Settings.IsNotifikasiAbsenPulang,
                schedule_exac_alarm = Settings.IsScheduleExactAlarm
            };
            BindingContext = _viewModel;
            IsBusy = false;
            // Defaults to 31 so that if the SDK query throws, the exact-alarm label and switch
            // stay visible.
            int curr = 31;
            try
            {
                curr = notificationManager.GetBuildVERSIONSdkInt();
                // For example, an SDK level of 30 hides both the label and the switch, while 31 or
                // higher leaves them shown.
                if (curr < 31)
                {
                    lblscheduleexacalarm.IsVisible = false;
                    switch_sch_alarm.IsVisible = false;

                }
            }
            catch(Exception)
            {
            }
        }


        public async Task OnLogoutButtonClicked(object sender, EventArgs e)
        {
            // Falls back to a new AccountService when no implementation is registered.
            IAccountService accountService = DependencyService.Get<IAccountService>();
            if (accountService == null)
                 accountService = new AccountService();

            LoginViewModel login = new LoginViewModel();
            login.username = Settings.username;
            login.pw = Settings.pwd;
            login.deviceid = DependencyService.Get<ILatestVersion>().GetDeviceId;
            var response = await accountService.ResetDeviceAsync(login);
            // A non-OK status only shows the alert and does not stop the logout, so credentials
            // are still cleared and the app still navigates to the login page.
            if (response != HttpStatusCode.OK) // Not found
            {
                await DisplayAlert("Error", "Device ID tidak ditemukan", "OK");
            }


            // clear settings
            Settings.AccessToken = null;
            Settings.username = null;
            Settings.pwd = null;

            // Runs after the stored token and credentials are cleared, so the login page opens
            // with nothing saved.
            await Shell.Current.GoToAsync(PageEnum.LoginPage.ToString());
        }

        /// <summary>
        /// Event handlers must return void, so this wrapper awaits the Task-returning logout
        /// method.
        /// </summary>
        async void btnLogout_Clicked(object sender, EventArgs e)
        {
            await OnLogoutButtonClicked(sender, e);
        }
       
        private void OnSendClick(object sender, EventArgs e)
        {
            notificationNumber++;
            var title = $"Local Notification #{notificationNumber}";
            var message = $"You have now received {notificationNumber} notifications!";
        }

        private void OnScheduleClick(object sender, EventArgs e)
        {
            notificationNumber++;
            var title = $"Local Notification #{notificationNumber}";
            var message = $"You have now received {notificationNumber} notifications!";
        }

        void ShowNotification(string title, string message)
        {
            // Queued on the main thread because the label is added to stackLayout, and UI elements
            // must be changed there.
            Device.BeginInvokeOnMainThread(() =>
            {
                var msg = new Label()
                {
                    Text = $"Notification Received:\nTitle: {title}\nMessage: {message}"
                };
                stackLayout.Children.Add(msg);
                notificationManager.StopNotificationSound();
            });
        }


        void switch_masuk_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                if (IsBusy == false)
                {

                    // The setting is saved before branching, so the both-off check below already
                    // sees this switch's new value.
                    Settings.IsNotifikasiAbsenMasuk = switch_masuk.IsToggled;
                    if (switch_masuk.IsToggled == true)
                    {

                        // Schedules the NOTIF_IN notification at the time returned by
                        // Settings.notif_jam_in().
                        notificationManager.CreateNotification(App.NOTIF_IN, Helpers.Settings.notif_jam_in());
                        notificationManager.request_ignore_battery_optimizations();

                    }
                    else
                    {
                        // Both the NOTIF_IN notification and its NOTIF_IN_RE counterpart are
                        // removed.
                        notificationManager.DeleteNotification(App.NOTIF_IN);
                        notificationManager.DeleteNotification(App.NOTIF_IN_RE);
                        // only reset if absen masuk ,pulang turned off
                        if (Settings.IsNotifikasiAbsenMasuk == false && Settings.IsNotifikasiAbsenPulang == false)
                        {
                            notificationManager.ignore_battery_optimizations();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void switch_pulang_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                if (IsBusy == false)
                {
                    // Mirrors the masuk handler, but uses the pulang setting, the NOTIF_OUT ids
                    // and the notif_jam_out() time.
                    Settings.IsNotifikasiAbsenPulang = switch_pulang.IsToggled;
                    if (switch_pulang.IsToggled == true)
                    {
                        notificationManager.CreateNotification(App.NOTIF_OUT, Helpers.Settings.notif_jam_out());
                        notificationManager.request_ignore_battery_optimizations();
                    }
                    else
                    {
                        notificationManager.DeleteNotification(App.NOTIF_OUT);
                        notificationManager.DeleteNotification(App.NOTIF_OUT_RE);
                        // only reset if absen masuk ,pulang turned off
                        if (Settings.IsNotifikasiAbsenMasuk == false && Settings.IsNotifikasiAbsenPulang == false)
                        {
                            // Reached only when the masuk setting is also off, because the setting
                            // saved above is already false here.
                            notificationManager.ignore_battery_optimizations();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void switch_sch_alarm_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                if (IsBusy ==false)
                {
                    // The platform request runs before the setting is saved, so if it throws,
                    // Settings.IsScheduleExactAlarm keeps its old value.
                    notificationManager.request_schedule_exact_alarm(switch_sch_alarm.IsToggled);
                        Settings.IsScheduleExactAlarm = switch_sch_alarm.IsToggled;
                }
            }
            catch (Exception)
            {
            }
        }

     

        async void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {

            // The "///" prefix makes this an absolute Shell route, which replaces the navigation
            // stack instead of pushing HomePage onto it.
            await Shell.Current.GoToAsync("///" + PageEnum.HomePage.ToString());
        }
    }



}
