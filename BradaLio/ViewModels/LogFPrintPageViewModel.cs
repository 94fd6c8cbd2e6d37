/*
 * Backs the monthly fingerprint-log history page. A date picker bound to MYPickerDate, held as
 * "MM.dd.yyyy" text, drives loading: each change is parsed into filterdate and reruns
 * LoadItemsCommand. The load fetches the log for the whole month of filterdate and groups the
 * entries into one GrpHistoryLogFPrintModel per day for a grouped list. MaxDate holds today's date
 * in the same text format. FingerCommand and the FingerProcessing selection work as on the finger
 * page.
 */
using Newtonsoft.Json;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    public class LogFPrintPageViewModel : BasePageViewModel, ILogFPrintPageViewModel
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
        /// MYPickerDate's setter parses its text with the exact pattern "MM.dd.yyyy" and the
        /// invariant culture, so a value in any other shape throws FormatException.
        /// </summary>
        private DateTime _filterdate = default(DateTime);
        private String _maxdate = default(String);
        private String _mypickerDate = default(String);

        private System.Collections.ObjectModel.ObservableCollection<GrpHistoryLogFPrintModel> _timesheetItems;

        public ICommand FingerCommand { get; private set; }
        public ICommand FingerProcessingSelectedCommand { get; private set; }

        public ICommand LoadItemsCommand { get; set; }

        public LogFPrintPageViewModel(INavigationService navigationService, IScanningTypesService scanningTypesService, IAbsensiService absensiService) : base(navigationService)
        {
            ScanningTypes = scanningTypesService.GetScanningTypes();
            _absensiService = absensiService;

            // TimesheetItems must exist before MYPickerDate is set below, because that setter
            // starts a load that clears it.
            TimesheetItems = new System.Collections.ObjectModel.ObservableCollection<GrpHistoryLogFPrintModel>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            FingerProcessing = Enum.GetValues(typeof(FingerProcessingEnum)).Cast<FingerProcessingEnum>();
            FingerCommand = new RelayCommand((parameter) => navigationService.Push(PageEnum.FingerDetailPage, scanningTypesService.GetScanningType((ScanningTypeEnum)parameter)));
            FingerProcessingSelectedCommand = new RelayCommand((parameter) => SelectedFingerProcessing = (FingerProcessingEnum)parameter);

            // This assignment parses into filterdate and starts a load; while that load is still
            // awaiting the service, the Execute call below returns at once because IsBusy is set.
            MYPickerDate = DateTime.Now.ToString("MM.dd.yyyy");
            MaxDate = DateTime.Now.ToString("MM.dd.yyyy");
            filterdate = DateTime.Now;

            LoadItemsCommand.Execute(null);
        }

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

        public String MaxDate
        {
            get
            {
                return _maxdate;
            }
            set
            {
                if (_maxdate != value)
                {
                    _maxdate = value;
                    OnPropertyChanged("MaxDate");
                }
            }
        }

        public String MYPickerDate
        {
            get
            {
                return _mypickerDate;
            }
            set
            {
                // Only a changed value reloads; selecting the same date again does nothing.
                if (_mypickerDate != value)
                {
                    _mypickerDate = value;
                    OnPropertyChanged("MYPickerDate");
                    // filterdate is updated before the load starts, so the query uses the picked
                    // month.
                    filterdate = DateTime.ParseExact(MYPickerDate, "MM.dd.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    LoadItemsCommand.Execute(null);
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<GrpHistoryLogFPrintModel> TimesheetItems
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
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                TimesheetItems.Clear();
                string username = Settings.username;
                // Any day maps to the first of its month, e.g. day 17 becomes day 1 of the same
                // month and year, and the service is asked for that month.
                DateTime firstOfMonth = new DateTime(filterdate.Year, filterdate.Month, 1);
                var data = await _absensiService.GetHistoryLogFPrintAsync(firstOfMonth, Settings.pegawai_id);

                GrpHistoryLogFPrintModel child = new GrpHistoryLogFPrintModel();
                // Groups the entries by the tgl, tgl_str and nama_hari triple in first-seen order;
                // each group's key fields are copied into a fresh model, which is then filled with
                // every entry whose tgl_str matches, so the matching uses tgl_str alone.
                foreach (var grpitem in data.GroupBy(x => new { x.tgl, x.tgl_str, x.nama_hari }).Select(x => new GrpHistoryLogFPrintModel() { tgl= x.Key.tgl, tgl_str= x.Key.tgl_str, nama_hari= x.Key.nama_hari}).ToList())
                {
                    child = new GrpHistoryLogFPrintModel();
                    child.tgl_str = grpitem.tgl_str;
                    child.nama_hari=  grpitem.nama_hari;
                    child.tgl= grpitem.tgl;

                    foreach (var iAbsensi in data.Where(p=>p.tgl_str == grpitem.tgl_str))
                    {
                        child.Add(iAbsensi);
                    }
                    TimesheetItems.Add(child);
                }
            }
            catch (Exception ex)
            {
                // A failure shows an alert and leaves the day groups added so far in the list.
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
