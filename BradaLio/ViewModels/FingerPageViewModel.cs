/*
 * Backs the attendance page that shows today's timesheet and fingerprint log. The constructor
 * loads the scanning types, wires the commands and immediately runs LoadItemsCommand. That command
 * fetches today's absensi data for the Settings pegawai_id and refills TimesheetItems and
 * LogFPrintItems in place. currentdate carries the heading date, and IsBusy keeps a reload from
 * starting while one is running. FingerCommand opens the detail page with the ScanningTypeModel
 * for the tapped enum value.
 */
using Newtonsoft.Json;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public class FingerPageViewModel : BasePageViewModel, IFingerPageViewModel
    {
        private FingerProcessingEnum selectedFingerProcessingEnum;
        public readonly IAbsensiService _absensiService;

        public IEnumerable<ScanningTypeModel> ScanningTypes { get; set; }

        public IEnumerable<FingerProcessingEnum> FingerProcessing { get; set; }

        public FingerProcessingEnum SelectedFingerProcessing
        {
            get { return selectedFingerProcessingEnum; }
            set { selectedFingerProcessingEnum = value; OnPropertyChanged(nameof(SelectedFingerProcessing)); }
        }

        /// <summary>
        /// _filterdate holds DateTime.MinValue until the first load sets it to now.
        /// </summary>
        private DateTime _filterdate = default(DateTime);
        private string _currentdate = default(string);

        private ObservableCollection<LogFPrintModel> _logFPrintItems;
        private ObservableCollection<TimesheetModel> _timesheetItems;

        public ICommand FingerCommand { get; private set; }
        public ICommand FingerProcessingSelectedCommand { get; private set; }

        public ICommand LoadItemsCommand { get; set; }

        public FingerPageViewModel(INavigationService navigationService, 
            IScanningTypesService scanningTypesService,
            IAbsensiService absensiService
            ) : base(navigationService)
        {
            ScanningTypes = scanningTypesService.GetScanningTypes();
            _absensiService = absensiService;

            // Created once here and afterwards only cleared and refilled, so bound lists keep
            // observing the same instances.
            LogFPrintItems = new ObservableCollection<LogFPrintModel>();
            TimesheetItems = new ObservableCollection<TimesheetModel>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            // Lists every FingerProcessingEnum value for the view; a choice comes back through
            // FingerProcessingSelectedCommand.
            FingerProcessing = Enum.GetValues(typeof(FingerProcessingEnum)).Cast<FingerProcessingEnum>();
            // The parameter must be a ScanningTypeEnum value; a parameter of another type, such as
            // a string, fails the cast.
            FingerCommand = new RelayCommand((parameter) => navigationService.Push(PageEnum.FingerDetailPage, scanningTypesService.GetScanningType((ScanningTypeEnum)parameter)));
            FingerProcessingSelectedCommand = new RelayCommand((parameter) => SelectedFingerProcessing = (FingerProcessingEnum)parameter);

            // Command.Execute does not await the async lambda, so construction returns before the
            // data arrives.
            LoadItemsCommand.Execute(null);
        }

        /// <summary>
        /// filterdate and currentdate raise PropertyChanged only when the value actually changes.
        /// </summary>
        public DateTime filterdate
        {
            get
            {
                return _filterdate;
            }
            set
            {
                if (_filterdate != value)
                {
                    _filterdate = value;
                    OnPropertyChanged("filterdate");
                }
            }
        }

        public String currentdate
        {
            get
            {
                return _currentdate;
            }
            set
            {
                if (_currentdate != value)
                {
                    _currentdate = value;
                    OnPropertyChanged("currentdate");
                }
            }
        }

        public ObservableCollection<LogFPrintModel> LogFPrintItems
        {
            get => _logFPrintItems;
            set
            {
                _logFPrintItems = value;
                OnPropertyChanged(nameof(LogFPrintItems));
            }
        }

        public ObservableCollection<TimesheetModel> TimesheetItems
        {
            get => _timesheetItems;
            set
            {
                _timesheetItems = value;
                OnPropertyChanged(nameof(TimesheetItems));
            }
        }

        async Task ExecuteLoadItemsCommand()
        {
            // A call made while a load is running returns at once, so two loads do not interleave
            // their Clear and Add calls.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                TimesheetItems.Clear();
                LogFPrintItems.Clear();
                // The default heading is today formatted with the id-ID culture: two-digit day,
                // full month name, four-digit year.
                currentdate = DateTime.Now.ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("id-ID"));
                string username = Settings.username;
                // Reset to now on every load, so the query always asks for the current day.
                filterdate = DateTime.Now;
                var data = await _absensiService.GetAbsensiAsync(filterdate, Settings.pegawai_id);

                foreach (var iAbsensi in data.timesheet.ToObservableCollection())
                {
                    TimesheetItems.Add(iAbsensi);
                    // Each timesheet row with a tanggal overwrites currentdate, so the heading
                    // ends on the last such row's date; Convert.ToDateTime parses it with the
                    // current culture.
                    if (iAbsensi.tanggal != null)
                    {
                        currentdate = Convert.ToDateTime(iAbsensi.tanggal).ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("id-ID"));
                    }
                }

                foreach (var iabsenlog in data.logfprint.ToObservableCollection())
                {
                        LogFPrintItems.Add(iabsenlog);
                }

            }
            catch (Exception ex)
            {
                // A failure shows an alert and leaves the lists in whatever cleared or partly
                // filled state they reached.
                await _navigationService.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                GlobalHelper.forceRefresh = false;
            }
        }
    }
}
