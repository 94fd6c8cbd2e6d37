/*
 * Base for page view models. It keeps the navigation service for subclasses and offers a
 * GoBackCommand that pops the current page. It also provides a busy flag and change notification
 * by explicit property name. OnPagePushing is an empty virtual hook that receives navigation
 * parameters.
 */
using BradaLio.Interfaces;
 
using System.ComponentModel;
using System.Windows.Input;

namespace BradaLio.ViewModels
{
    public class BasePageViewModel : INotifyPropertyChanged, IBasePageViewModel
    {
        public ICommand GoBackCommand { get; protected set; }
        private bool _isBusy;
        protected readonly INavigationService _navigationService;

        public BasePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            GoBackCommand = new RelayCommand(() => { navigationService.Pop(); });
        }

        public virtual void OnPagePushing(params object[] parameters)
        {

        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Unlike BaseViewModel, this raises PropertyChanged on every set, even when the
                // value is unchanged.
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        public void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
