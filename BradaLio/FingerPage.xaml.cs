/*
 * Loads the view model's items whenever the page appears, then checks GPS; if GPS is unavailable,
 * it alerts the user and opens device settings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.Extensions.DependencyInjection;
using BradaLio.Interfaces;
using BradaLio.ViewModels;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using System;
using System.Threading.Tasks;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FingerPage : ContentPage
    {
        public string AvatarImage { set; get; }

        public FingerPage()
        {
            InitializeComponent();
            // GetRequiredService throws if no IFingerPageViewModel is registered.
            BindingContext = ((App)Application.Current).ServiceProvider.GetRequiredService<IFingerPageViewModel>();

        }
        protected override void OnAppearing()
        {
            // Only the concrete FingerPageViewModel gets its items loaded; other implementations
            // skip this step.
            if (BindingContext is FingerPageViewModel bindingContext)
            {
                bindingContext.LoadItemsCommand.Execute(null);
                
            }
            // Not awaited, so base.OnAppearing runs while the alert may still be open.
            CheckGpsStatus();
            base.OnAppearing();
        }

        private async Task CheckGpsStatus()
        {
            if(!DependencyService.Get<ISettingsService>().IsGpsAvailable())
            {
                await DisplayAlert("Error", "Lokasi GPS di perangkat ini tidak aktif, silahkan diaktifkan terlebih dahulu.","OK");

                // Runs only after the user dismisses the alert.
                DependencyService.Get<ISettingsService>().OpenSettings();

            }
        }

        private void GradientPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
           
        }
    }
}
