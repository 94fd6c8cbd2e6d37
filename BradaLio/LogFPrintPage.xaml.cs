/*
 * Page that takes its view model from the application's service provider when constructed and asks
 * it to load items every time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradaLio.Interfaces;
using BradaLio.ViewModels;
using BradaLio.Models;
using Microsoft.Extensions.DependencyInjection;
using SkiaSharp.Views.Forms;


namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogFPrintPage : ContentPage
    {
        public string AvatarImage { get; set; }
        
        public LogFPrintPage()
        {
            InitializeComponent();
            // GetRequiredService throws if the interface is not registered, so the app's
            // ServiceProvider must be set up before this page is created.
            BindingContext = ((App)Application.Current).ServiceProvider.GetRequiredService<ILogFPrintPageViewModel>();
        }

        protected override void OnAppearing()
        {
            // Loading runs only when the resolved object is the concrete view model class; any
            // other implementation is still bound but never loaded.
            if (BindingContext is LogFPrintPageViewModel viewModel)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
            

            base.OnAppearing();
        }

        private void GradientPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            
        }
    }

    
}
