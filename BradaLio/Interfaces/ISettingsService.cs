/*
 * Contract for opening settings, requesting location permission and checking GPS availability.
 */
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface ISettingsService
    {
        void OpenSettings();
        Task<bool> RequestLocationPermissionAsync();
        bool IsGpsAvailable();
    }
}
