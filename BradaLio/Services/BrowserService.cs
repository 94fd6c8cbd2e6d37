using System.Threading.Tasks;
using BradaLio.Interfaces;

namespace BradaLio.Services
{
    public class BrowserService : IBrowser
    {
        public Task OpenAsync(string uri)
        {
            return Xamarin.Essentials.Browser.OpenAsync(uri);
        }
    }
}
