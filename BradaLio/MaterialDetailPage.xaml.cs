/*
 * Builds a Xamarin.Forms page and binds it to a view model resolved from the app's dependency
 * injection container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradaLio.ViewModels;
using BradaLio.Interfaces;

using Microsoft.Extensions.DependencyInjection;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialDetailPage : ContentPage
    {
        public MaterialDetailPage()
        {
            InitializeComponent();            
            // Requires the current application to be App, with IMaterialDetailPageViewModel
            // registered, or GetRequiredService throws.
            this.BindingContext = (App.Current as App).ServiceProvider.GetRequiredService<IMaterialDetailPageViewModel>();

        }
    }
}
