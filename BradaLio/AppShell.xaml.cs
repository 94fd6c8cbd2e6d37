using BradaLio.Models;
using Xamarin.Forms;

namespace BradaLio
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            Routing.RegisterRoute(PageEnum.LoginPage.ToString(), typeof(LoginPage));
            Routing.RegisterRoute(PageEnum.ErrorPage.ToString(), typeof(ErrorPage));
            Routing.RegisterRoute(PageEnum.UpdateAvailablePage.ToString(), typeof(UpdateAvailablePage));
            Routing.RegisterRoute(typeof(PolygonsPage).FullName, typeof(PolygonsPage));
        }
    }
}
