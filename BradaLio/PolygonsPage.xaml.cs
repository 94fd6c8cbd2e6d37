/*
 * Creates a PolygonsViewModel from the lt and lg fields and zero, then binds it as the page's data
 * context once the XAML components are loaded.
 */
using BradaLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BradaLio
{
    public partial class PolygonsPage : ContentPage
    {
        public double lt = 3.922815612321160;

        public double lg = 108.33741416371294;
        public double al = 108.33741416371294;


        public PolygonsPage()
        {
            InitializeComponent();

            // lt and lg are copied here as doubles, so changing the fields after construction does
            // not reach the view model.
            var viewModel = new PolygonsViewModel(lt, lg, 00);

            BindingContext = viewModel;
        }
    }
}
