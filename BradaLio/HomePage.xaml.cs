/*
 * Home page that gets its view model, navigation and scanning-type services from the app's service
 * provider, and its notification manager from the DependencyService. A notification-received
 * handler is subscribed before the manager is initialized. Each time the page appears it may
 * prompt the user to set up check-in and check-out reminders. Received notifications are handled
 * on the main thread: check-in or check-out ids open the finger detail page with the matching
 * scanning type, and other ids show an alert. The background is a canvas painted with a vertical
 * fade.
 */
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using BradaLio.ViewModels;
using System;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : ContentPage
    {
        INotificationManager notificationManager;
        public string AvatarImage { get; set; }
        readonly INavigationService _navigationService;
        readonly IScanningTypesService _scanningTypesService;
        /// <summary>
        /// Each service lookup casts Application.Current to App, so the running application must be
        /// that type.
        /// </summary>
        public HomePage ()
		{
            AvatarImage = "logo.jpg";
            InitializeComponent ();
            this.BindingContext = (Application.Current as App).ServiceProvider.GetRequiredService<IHomePageViewModel>();

            _navigationService = (Application.Current as App).ServiceProvider.GetRequiredService<INavigationService>();
            _scanningTypesService = (Application.Current as App).ServiceProvider.GetRequiredService<IScanningTypesService>();

            notificationManager = DependencyService.Get<INotificationManager>();
            // The handler is attached before InitNotification so that it is in place when
            // initialization runs.
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                // The direct cast throws if the event carries any other EventArgs type.
                var evtData = (NotificationEventArgs)eventArgs;
                ShowNotification(evtData.Id.ToString(), evtData.Title, evtData.Message);
            };
            notificationManager.InitNotification();
        }
        protected override void OnAppearing()
        {
            CheckNotifSetting();
            base.OnAppearing();
        }

        /// <summary>
        /// Runs on every appearance until the settings flag is true. Declining stores false, so the
        /// prompt comes back next time. Accepting sets the flag only after navigation finishes, so
        /// a navigation failure leaves it unset. Because the method is async void, the empty catch
        /// is the only thing handling its exceptions.
        /// </summary>
        async void CheckNotifSetting()
        {
            try
            {
                if (!Settings.PengaturanNotifikasiKey)
                {
                    bool answer = await DisplayAlert("Pengaturan Notifikasi Absensi/Finger", "Anda belum melakukan pengaturan pengingat absensi masuk dan pulang, atur sekarang juga?", "Ya", "Abaikan");
                    if (answer == true)
                    {
                        await Shell.Current.GoToAsync("///" + PageEnum.CalendarPage.ToString());
                        Settings.PengaturanNotifikasiKey = true;
                        App.IS_LAUNCH_SETTING_PAGE = true;
                    }
                    else
                    {
                        Settings.PengaturanNotifikasiKey = false;
                    }
                }

                base.OnAppearing();
            }
            catch (Exception)
            {
            }
        }

        private void ShowNotification(string Id, string title, string message)
        {
            // Notifications can arrive off the UI thread, and alerts and navigation have to run on
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var msg = new Label()
                    {
                        Text = $"Notification Received:\nTitle: {title}\nMessage: {message}"
                    };

                    // Ids are compared as strings, and each event has two ids: the base one and
                    // its "_RE" variant.
                    if (Id == App.NOTIF_IN.ToString() || Id == App.NOTIF_IN_RE.ToString())
                    {
                        _navigationService.Push(PageEnum.FingerDetailPage, _scanningTypesService.GetScanningType(ScanningTypeEnum.CheckIn));
                    }
                    else if (Id == App.NOTIF_OUT.ToString() || Id == App.NOTIF_OUT_RE.ToString())
                    {
                        _navigationService.Push(PageEnum.FingerDetailPage, _scanningTypesService.GetScanningType(ScanningTypeEnum.CheckOut));
                    }
                    else
                    {
                        DisplayAlert(title + " Torvevik Apps", msg.Text, "OK");
                    }

                    // The sound is stopped only when no earlier step threw; the catch path leaves
                    // it playing.
                    notificationManager.StopNotificationSound();
                }
                catch (Exception ex)
                {
                    DisplayAlert(" Torvevik Apps", ex.Message + "\n" + ex.Source, "OK");
                }

            });

        }

        /// <summary>
        /// The gradient runs from the top edge down to info.Height. It stays opaque until 20% of
        /// that distance and then fades to fully transparent. For a height of 1000, the colour is
        /// solid to y=200 and reaches zero alpha at y=1000.
        /// </summary>
        void GradientPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            SKImageInfo info = e.Info;

            // Clearing first keeps earlier frames from showing through the transparent part.
            canvas.Clear();

            using (SKPaint paint = new SKPaint())
            {
                paint.IsAntialias = true;

                paint.Shader = SKShader.CreateLinearGradient(
                    new SKPoint(info.Rect.Left, info.Rect.Top),
                    new SKPoint(info.Rect.Left, info.Height),
                    new SKColor[] {Application.Current.Resources.GetValue<Color>("BackgroundColour").ToSKColor().WithAlpha(255), Application.Current.Resources.GetValue<Color>("BackgroundColour").ToSKColor().WithAlpha(0) },
                    new float[] { 0.2f, 1 },
                    SKShaderTileMode.Clamp);

                // The rectangle is twice the surface height, but everything past info.Height lies
                // off the surface.
                canvas.DrawRect(0, 0, info.Width, info.Height*2, paint);
            }
        }
    }
}
