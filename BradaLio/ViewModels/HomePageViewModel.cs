/*
 * Backs the home screen: a profile header built from Settings, a menu list, popular items from the
 * absensi service and a waste-processing selector. MaterialCommand routes a tapped menu to one of
 * several pages by the text of its parameter. RefreshCommand rebuilds the popular items and the
 * profile from the current Settings. The constructor and the refresh build the profile the same
 * way.
 */
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public class HomePageViewModel : BasePageViewModel, IHomePageViewModel
    {
        private WasteProcessingEnum selectedWasteProcessing;

        public IEnumerable<MenuModel> Menus { get; set; }

        public IEnumerable<Item> PopularItems { get; set; }

        public IEnumerable<WasteProcessingEnum> WasteProcessings { get; set; }
        private ProfileModel _profil;

        public WasteProcessingEnum SelectedWasteProcessing
        {
            get { return selectedWasteProcessing; }
            set { selectedWasteProcessing = value; OnPropertyChanged(nameof(SelectedWasteProcessing)); }
        }

        private readonly IAbsensiService _itemsService;

        public ProfileModel profil
        {
            get
            {
                return _profil;
            }
            set
            {
                _profil = value;
                OnPropertyChanged(nameof(profil));
            }
        }

        public ICommand MaterialCommand { get; private set; }
        public ICommand WasteProcessingSelectedCommand { get; private set; }

        public HomePageViewModel(INavigationService navigationService,
            IMenuService menuService,
            IAbsensiService itemsService) : base(navigationService)
        {
            // A null nama or nip becomes an empty string; photo is the Settings photo value
            // appended to a fixed base address, so a null photo yields just that base.
            profil=new ProfileModel()
            {
                nama = Settings.nama ?? "",
                nip = Settings.nip ?? "",
                photo = "https://app.example/Content/Photos/" + Settings.photo
            };
            _itemsService = itemsService;

            Menus = menuService.GetMenus();
            PopularItems = _itemsService.GetPopularItems();

            WasteProcessings = Enum.GetValues(typeof(WasteProcessingEnum)).Cast<WasteProcessingEnum>();
            // The parameter is compared by its ToString text; null becomes "" and, like any
            // unmatched text, falls through to the last branch.
            MaterialCommand = new RelayCommand((parameter) =>
            {
                if ((parameter?.ToString() ?? "") == "Riwayat Absensi")
                {
                    navigationService.Push(PageEnum.AbsensiPage);
                }
                else if ((parameter?.ToString() ?? "") == "Log Finger")
                {
                    navigationService.Push(PageEnum.LogFPrintPage);
                }
                else if ((parameter?.ToString() ?? "") == "Finger Print")
                {
                    // "Finger Print" switches to a root page through Shell with an absolute "///"
                    // route named after the enum value, instead of pushing; the returned task is
                    // not awaited.
                    Xamarin.Forms.Shell.Current.GoToAsync("///" + PageEnum.FingerPage.ToString());
                }
                else if ((parameter?.ToString() ?? "") == "Agenda")
                {
                    navigationService.Push(PageEnum.AgendaPage);
                }
                else
                {
                    // The default branch pushes the detail page for the RiwayatAbsensi entry
                    // whichever item was tapped.
                    navigationService.Push(PageEnum.MaterialDetailPage, menuService.GetMaterial(MenuEnum.RiwayatAbsensi));
                }
            });
            WasteProcessingSelectedCommand = new RelayCommand((parameter) => SelectedWasteProcessing = (WasteProcessingEnum)parameter);

            RefreshCommand = new Command(ExecuteRefreshCommand);
        }

        public ICommand RefreshCommand { get; }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private bool isRefreshing = false;

        /// <summary>
        /// IsRefreshing guards against re-entry and is reset at the end; the work between is
        /// synchronous, so the flag is true only while this method runs.
        /// </summary>
        private void ExecuteRefreshCommand()
        {
            if (IsRefreshing)
                return;
            IsRefreshing = true;
            PopularItems = _itemsService.GetPopularItems();
            // PopularItems has a plain auto-property setter, so the change is announced here by
            // hand.
            OnPropertyChanged(nameof(PopularItems));
            profil = new ProfileModel()
            {
                nama = Settings.nama ?? "",
                nip = Settings.nip ?? "",
                photo = "https://app.example/Content/Photos/" + Settings.photo
            };
            IsRefreshing = false;
        }

    }
}
