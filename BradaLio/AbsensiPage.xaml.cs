/*
 * Page whose binding context comes from the app's service provider; each time the page appears, it
 * reloads its items through the view model's LoadItemsCommand before the base appearing logic
 * runs.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Microsoft.Extensions.DependencyInjection;
using BradaLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradaLio.Interfaces;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsensiPage : ContentPage
    {
        public AbsensiPage()
        {
            InitializeComponent();
            // GetRequiredService throws if no IAbsensiPageViewModel is registered.
            BindingContext = ((App) Application.Current).ServiceProvider.GetRequiredService<IAbsensiPageViewModel>();

         
        }
        public string AvatarImage { get; set; }
        protected override void OnAppearing()
        {
            // Only the concrete AbsensiPageViewModel is reloaded; any other implementation of the
            // interface skips loading.
            if (BindingContext is AbsensiPageViewModel viewModel)
                viewModel.LoadItemsCommand.Execute(null);

            base.OnAppearing();
        }


        void GradientPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {


        }
    }
}
