/*
 * A view model for a loading screen whose constructor sets no state.
 */
using BradaLio.Interfaces;
using Xamarin.Forms;

namespace BradaLio.ViewModels
{
    class LoadingViewModel : BaseViewModel
    {
        private readonly IAccountService _apiServices;

        public LoadingViewModel()
        {
        }
    }
}
