/*
 * Shows one month of attendance history loaded from IAbsensiService for the employee id stored in
 * Settings. It also offers commands to open a finger-scan detail page and to pick a
 * finger-processing mode. The date picker text MYPickerDate drives loading: setting it parses the
 * text into filterdate and runs LoadItemsCommand, which fetches the whole month containing that
 * date. IsBusy stops loads from overlapping.
 */
using BradaLio.Interfaces;
using BradaLio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;



using BradaLio.Helpers;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BradaLio.ViewModels
{
    public class AbsensiPageViewModel : BasePageViewModel, IAbsensiPageViewModel
    {
        public IEnumerable<ScanningTypeModel> ScanningTypes { get; set; }
        public IEnumerable<FingerProcessingEnum> FingerProcessing { get; set; }
        public readonly IAbsensiService _absensiService;

        private FingerProcessingEnum selectedFingerProcessingEnum;
        public FingerProcessingEnum SelectedFingerProcessing
        {
            get { return selectedFingerProcessingEnum; }
            set
            {
                selectedFingerProcessingEnum = value;
                OnPropertyChanged("SelectedFingerProcessing");
            }
        }

        public ICommand FingerCommand { get; private set; }
        public ICommand FingerProcessingSelectedCommand { get; private set; }


        public AbsensiPageViewModel(INavigationService navigationService, IScanningTypesService scanningTypesService, IAbsensiService absensiService) : base(navigationService)
        {

            // Scanning types are read once, at construction.
            ScanningTypes = scanningTypesService.GetScanningTypes();
            _absensiService = absensiService;
            TimesheetItems = new ObservableCollection<HistoryAbsensiModel>();

            // This must be assigned before MYPickerDate is set below, because that setter executes
            // LoadItemsCommand.
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            // Lists every value of the enum as a choice.
            FingerProcessing = Enum.GetValues(typeof(FingerProcessingEnum)).Cast<FingerProcessingEnum>();


            FingerCommand = new RelayCommand(parameter =>
            {

                // The parameter is cast to ScanningTypeEnum, so anything else throws; the matching
                // scanning type is passed to the pushed page.
                navigationService.Push(PageEnum.FingerDetailPage, scanningTypesService.GetScanningType((ScanningTypeEnum)parameter));

            });

            FingerProcessingSelectedCommand = new RelayCommand(parameter =>
            {
                SelectedFingerProcessing = (FingerProcessingEnum)parameter;
  
            });


            // The setter parses this text back in this month-first order, whatever the culture.
            // Setting it also sets filterdate and starts a load.
            MYPickerDate = DateTime.Now.ToString("MM.dd.yyyy");
            MaxDate = DateTime.Now.ToString("MM.dd.yyyy");
            // This overwrites the midnight value parsed by the setter with the current time; the
            // month, which is all the load uses, stays the same.
            filterdate = DateTime.Now;

            // If the load started by the setter is still awaiting the service, IsBusy is set and
            // this call returns at once.
            LoadItemsCommand.Execute(null);

        }

        DateTime _filterdate;
        public DateTime filterdate

        {
            get { return _filterdate; }
            set
            {
                if (_filterdate != value)
                {
                    _filterdate = value;
                    OnPropertyChanged("filterdate");
                }
            }
        }
        string _maxdate;
        public string MaxDate

        {
            get { return _maxdate; }
            set
            {
                if (_maxdate != value)
                {
                    _maxdate = value;
                    OnPropertyChanged("MaxDate");
                }
            }
        }
        string _mypickerDate;
        public string MYPickerDate
        {
            get { return _mypickerDate; }
            set
            {
                // Assigning the same text again neither reparses nor reloads.
                if (_mypickerDate != value)
                {
                    _mypickerDate = value;
                    OnPropertyChanged("MYPickerDate");
                    // ParseExact throws FormatException for text not in this exact form, and the
                    // setter does not catch it.
                    filterdate = DateTime.ParseExact(MYPickerDate, "MM.dd.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    LoadItemsCommand.Execute(null);
                }
            }
        }

        private ObservableCollection<HistoryAbsensiModel> _timesheetItems;
        public ICommand LoadItemsCommand { get; set; }

        public ObservableCollection<HistoryAbsensiModel> TimesheetItems
        {
            get { return _timesheetItems; }
            set
            {
                _timesheetItems = value;
                OnPropertyChanged("TimesheetItems");
            }
        }


        async Task ExecuteLoadItemsCommand()
        {
            // Requests made during a load are dropped, not queued: changing the date mid-load
            // updates filterdate but does not fetch the new month.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {


                // The bound list empties while the fetch runs; the result then replaces the
                // collection rather than filling it.
                TimesheetItems.Clear();
                string username = Settings.username;
                // The service always receives the first of the month: a filterdate on the 17th
                // becomes the 1st of that same month.
                var date = new DateTime(filterdate.Year, filterdate.Month, 1);
                var items = await _absensiService.GetHistoryAbsensiAsync(date, Settings.pegawai_id);

                TimesheetItems =items.ToObservableCollection<HistoryAbsensiModel>();

            }
            catch (Exception ex)
            {
                // Errors are shown to the user as an alert with the exception message instead of
                // being rethrown.
                await _navigationService.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {

                IsBusy = false;
                // The refresh flag is cleared after every attempt, whether it succeeded or failed.
                GlobalHelper.forceRefresh = false;
            }
        }
    }
}
