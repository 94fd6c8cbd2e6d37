/*
 * Asynchronous routing contract: go back, close a modal, or navigate to a string route.
 */
using System.Threading.Tasks;

namespace BradaLio.Services
{
    public interface IRoutingService
    {
        Task GoBack();
        Task GoBackModal();
        Task NavigateTo(string route);
    }
}
