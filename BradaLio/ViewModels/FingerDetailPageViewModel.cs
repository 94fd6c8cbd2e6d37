/*
 * Drives the page that records one attendance event from a scanning type chosen on the previous
 * page, which arrives through OnPagePushing. Either command turns that type into a jenis code and
 * builds an FPrintModel from Settings values, the device id and the bound coordinates, then sends
 * it through the absensi service. Results go back through the Task<bool> and the shared Settings
 * alert fields (IsShowAlert, AlertHead, AlertText). IsBusy stops two submissions from overlapping.
 * The class also exposes a one-pin collection for a map and a command that opens a link in the
 * browser.
 */
using Newtonsoft.Json;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BradaLio.ViewModels
{
    public class FingerDetailPageViewModel : BasePageViewModel, IFingerDetailPageViewModel
    {
        private ScanningTypeModel scanningtype;

        public ScanningTypeModel ScanningType
        {
            get { return scanningtype; }
            set { scanningtype = value; OnPropertyChanged(nameof(ScanningType)); }
        }

        /// <summary>
        /// Backing fields for the bound coordinates; they become the position and altitude fields
        /// of the submitted record.
        /// </summary>
        double _latitude;
        double _longitude;
        double _altitude;
        public readonly IAbsensiService _absensiService;
        private readonly ObservableCollection<MyLocation> _locations;


        public double Latitude
        {
            get { return _latitude; }
            set { _latitude = value;
                OnPropertyChanged(nameof(Latitude));
            }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { _longitude = value;
                OnPropertyChanged(nameof(Longitude));
            }
        }

        /// <summary>
        /// Exposed as nullable but stored as a plain double: assigning null stores 0, so the record
        /// carries altitude 0 rather than a missing value.
        /// </summary>
        public double? Altitude
        {
            get { return _altitude; }
            set { _altitude = value.GetValueOrDefault();
                OnPropertyChanged(nameof(Altitude));
            }
        }

        public ICommand LinkCommand { get; private set; }

        public ICommand ChekInCommand { get; private set; }
        public ICommand ChekOutCommand { get; private set; }

        public FingerDetailPageViewModel(INavigationService navigationService, IBrowser browser, IAbsensiService absensiService) : base(navigationService)
        {
            _absensiService = absensiService;
            // The parameter is converted with ToString, so the bound CommandParameter must not be
            // null.
            LinkCommand = new RelayCommand(async (parameter) => await browser.OpenAsync(parameter.ToString()));

            // The single map pin uses these fixed coordinates, not the bound Latitude and
            // Longitude.
            double la = 3.92281561232116;
            double lo = 108.33741416371294;

            _locations = new ObservableCollection<MyLocation>
            {
                new MyLocation("Example Regency", "The City That Never Sleeps", new Position(la, lo))
            };

            // Through these commands the bool result is discarded, so the view learns the outcome
            // only from the Settings alert fields.
            ChekInCommand = new Command(async () => await ExecuteChekInCommand());
            ChekOutCommand = new Command(async () => await ExecuteChekOutCommand());
        }

        /// <summary>
        /// Takes the first navigation parameter; with no parameter or one of another type,
        /// ScanningType is null, and reading its enum in the Execute methods throws into their
        /// catch, which shows the Error alert.
        /// </summary>
        public override void OnPagePushing(params object[] parameters)
        {
            ScanningType = parameters.FirstOrDefault() as ScanningTypeModel;
        }

        /// <summary>
        /// Non-generic IEnumerable for map pin binding; the collection is filled once in the
        /// constructor and not changed afterwards.
        /// </summary>
        public IEnumerable PinLocations => _locations;

        /// <summary>
        /// Returns true only when the service reports Success; on false the Settings alert fields
        /// hold the text to show. If a submission is still running, it returns false at once and
        /// leaves the alert fields as they are.
        /// </summary>
        public async Task<bool> ExecuteChekInCommand()
        {
            if (IsBusy)
                return false;
            IsBusy = true;

            try
            {
                // Cleared first so an alert left from an earlier attempt is not shown after this
                // one succeeds.
                Settings.IsShowAlert = false;
                // jenis stays -1 for any scanning type other than CheckIn (1) or CheckOut (2), and
                // -1 is then sent as is.
                int jenis = -1;
                if(scanningtype.ScanningTypeEnum == ScanningTypeEnum.CheckIn)
                {
                    jenis = 1;
                }
                if (scanningtype.ScanningTypeEnum == ScanningTypeEnum.CheckOut)
                {
                    jenis = 2;
                }

                // position is the two coordinates joined by a comma, e.g. 3.5 and 108.25 give
                // "3.5,108.25", with each double formatted by the current culture; idwenrollnumber
                // passes through Convert.ToInt32, so a non-numeric setting throws FormatException
                // and lands in the catch.
                FPrintModel absensiData = new FPrintModel()
                {
                    idwenrollnumber = Convert.ToInt32(Settings.idwenrollnumber),
                    pegawaiid = Settings.pegawai_id,
                    jenis = jenis,
                    deviceid = DependencyService.Get<ILatestVersion>().GetDeviceId,
                    username = Settings.username,
                    position = string.Join(",", new object[] { Convert.ToDouble(Latitude), Convert.ToDouble(Longitude) }),
                    altitude = Convert.ToDouble(Altitude)
                };

                var result = await _absensiService.SaveAbsensiAsync(absensiData);

                if (result != null && result.Success)
                {
                    return true;
                }
                else
                {
                    Settings.IsShowAlert = true;
                    Settings.AlertHead = result.Head;
                    Settings.AlertText = result.Text;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, from a conversion or from the service call, is reported through
                // the same alert fields under the fixed head "Error".
                Settings.IsShowAlert = true;
                Settings.AlertHead = "Error";
                Settings.AlertText = ex.Message;
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the returns inside it, so the busy
                // flag is released; forceRefresh is cleared here as well.
                IsBusy = false;
                GlobalHelper.forceRefresh = false;
            }
        }

        /// <summary>
        /// Same steps as ExecuteChekInCommand: jenis comes from ScanningType, not from which
        /// command ran, so this method sends jenis 1 when the scanning type is CheckIn.
        /// </summary>
        public async Task<bool> ExecuteChekOutCommand()
        {
            if (IsBusy)
                return false;
            IsBusy = true;

            try
            {
                Settings.IsShowAlert = false;
                int jenis = -1;
                if (scanningtype.ScanningTypeEnum == ScanningTypeEnum.CheckIn)
                {
                    jenis = 1;
                }
                if (scanningtype.ScanningTypeEnum == ScanningTypeEnum.CheckOut)
                {
                    jenis = 2;
                }

                FPrintModel absensiData = new FPrintModel()
                {
                    idwenrollnumber = Convert.ToInt32(Settings.idwenrollnumber),
                    pegawaiid = Settings.pegawai_id,
                    jenis = jenis,
                    deviceid = DependencyService.Get<ILatestVersion>().GetDeviceId,
                    username = Settings.username,
                    position = string.Join(",", new object[] { Convert.ToDouble(Latitude), Convert.ToDouble(Longitude) }),
                    altitude = Convert.ToDouble(Altitude)
                };

                var result = await _absensiService.SaveAbsensiAsync(absensiData);

                if (result != null && result.Success)
                {
                    return true;
                }
                else
                {
                    Settings.IsShowAlert = true;
                    Settings.AlertHead = result.Head;
                    Settings.AlertText = result.Text;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Settings.IsShowAlert = true;
                Settings.AlertHead = "Error";
                Settings.AlertText = ex.Message;
                return false;
            }
            finally
            {
                IsBusy = false;
                GlobalHelper.forceRefresh = false;
            }
        }
    }
}
