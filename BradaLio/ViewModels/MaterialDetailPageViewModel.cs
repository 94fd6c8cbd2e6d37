/*
 * Shows the MenuModel passed in when the page is pushed and offers a command that opens a link
 * through the browser service. Material is null when the first navigation parameter is missing or
 * of another type.
 */
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Linq;
using System.Windows.Input;

namespace BradaLio.ViewModels
{
    public class MaterialDetailPageViewModel : BasePageViewModel, IMaterialDetailPageViewModel
    {
        private MenuModel material;
        public MenuModel Material
        {
            get { return material; }
            set { material = value; OnPropertyChanged(nameof(Material)); }
        }
        public ICommand LinkCommand { get; private set; }

        public MaterialDetailPageViewModel(INavigationService navigationService, IBrowser browser) : base(navigationService)
        {
            // The parameter is converted with ToString, so the bound CommandParameter must not be
            // null.
            LinkCommand = new RelayCommand(async (parameter) => await browser.OpenAsync(parameter.ToString()));
        }

        public override void OnPagePushing(params object[] parameters)
        {
            Material = parameters.FirstOrDefault() as MenuModel;
        }
    }
}
