/*
 * Exposes a command that opens its parameter, converted to text, as a link through the injected
 * IBrowser; a null parameter throws.
 */
using BradaLio.Interfaces;
using BradaLio.Models;
using System.Windows.Input;

namespace BradaLio.ViewModels
{
    public class AgendaPageViewModel : BasePageViewModel, IAgendaPageViewModel
    {
        public ICommand LinkCommand { get; private set; }

        public AgendaPageViewModel(INavigationService navigationService,IBrowser browser) : base(navigationService)
        {

            LinkCommand = new RelayCommand(async (parameter) => await browser.OpenAsync(parameter.ToString()));
        }
    }
}
