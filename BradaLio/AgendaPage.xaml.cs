/*
 * Loads a user's agenda into a WebView and toggles a loading label around each navigation.
 */
using Microsoft.Extensions.DependencyInjection;
using BradaLio.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BradaLio.Helpers.Settings;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ContentPage
    {
        public AgendaPage()
        {
            InitializeComponent();

            // Throws if IAgendaPageViewModel isn't registered in the app's service provider.
            BindingContext = ((App)Application.Current).ServiceProvider.GetRequiredService<IAgendaPageViewModel>();

            // userid comes from the statically imported Settings class.
            webView.Source = "https://portal.example/Agenda/IndexMobile/" + userid;

        }

        void webView_Navigated(System.Object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            labelLoading.IsVisible = false;
        }

        void webView_Navigating(System.Object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            // Shown on every navigation start; the Navigated handler hides it again.
            labelLoading.IsVisible = true;
        }
    }
}
