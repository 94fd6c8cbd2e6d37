/*
 * Code-behind for a XAML-compiled page, whose constructor loads the content defined in the page's
 * markup.
 */
using Microsoft.Extensions.DependencyInjection;
using BradaLio.ViewModels;
using System;
using System.Runtime.ExceptionServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeforeLoginPage : ContentPage
    {
        public BeforeLoginPage()
        {
            // Any exception raised while loading the markup is caught and dropped, so the
            // constructor still returns a page object.
            try { InitializeComponent(); }
            catch (Exception)
            {
            }
        }

        private void ListViewSelectedService(object sender, SelectedItemChangedEventArgs e)
        {
        }
    }
}
