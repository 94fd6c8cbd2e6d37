/*
 * Holds one MenuModel, fetched from the menu service at construction, as FoundMaterial. It also
 * offers a command that pushes the material detail page with the RiwayatAbsensi entry, which is
 * fetched again on each execution rather than read from FoundMaterial.
 */
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public class CameraPageViewModel : BasePageViewModel, ICameraPageViewModel
    {
        private MenuModel foundMaterial;
        public MenuModel FoundMaterial
        {
            get { return foundMaterial; }
            set { foundMaterial = value; OnPropertyChanged(nameof(FoundMaterial)); }
        }
        public ICommand MaterialCommand { get; private set; }

        public CameraPageViewModel(INavigationService navigationService, IMenuService materialsService) : base(navigationService)
        {
            FoundMaterial = materialsService.GetMaterial(MenuEnum.RiwayatAbsensi);
            // The lambda captures both constructor services, so the command keeps working after
            // construction without storing them in fields.
            MaterialCommand = new RelayCommand(() =>
            {
                navigationService.Push(
                    PageEnum.MaterialDetailPage,
                    materialsService.GetMaterial(MenuEnum.RiwayatAbsensi));
            });
        }
    }
}
