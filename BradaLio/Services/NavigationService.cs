/*
 * Navigates through Shell.Current: a page is built from a PageEnum name, its view model receives
 * the parameters, and then it is pushed; Pop and DisplayAlert use the same Shell.
 */
using System;
using System.Threading.Tasks;
using BradaLio.Interfaces;
using BradaLio.Models;
using Xamarin.Forms;

namespace BradaLio.Services
{
    public class NavigationService : INavigationService
    {
        public void Push(PageEnum page)
        {
            Push(page, new object[0]);
        }

        public void Push(PageEnum page, params object[] parameters)
        {
            // This needs a class named BradaLio.<member>. For any other name GetType gives null,
            // and CreateInstance throws.
            var view = (Page)Activator.CreateInstance(Type.GetType("BradaLio." + page));
            (view.BindingContext as IBasePageViewModel)?.OnPagePushing(parameters);
            Shell.Current.Navigation.PushAsync(view);
        }

        public void Pop()
        {
            Shell.Current.Navigation.PopAsync();
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Shell.Current.CurrentPage.DisplayAlert(title, message, cancel);
        }
    }
}
