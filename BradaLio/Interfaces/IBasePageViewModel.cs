/*
 * Base contract for page view models: property-change notification, a back command, and an entry
 * hook that accepts arbitrary parameters.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace BradaLio.Interfaces
{
    public interface IBasePageViewModel : INotifyPropertyChanged
    {
        void OnPagePushing(params object[] parameters);
        ICommand GoBackCommand { get; }
        void OnPropertyChanged(string property);
    }
}
