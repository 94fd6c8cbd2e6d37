/*
 * Exposes the installed version, package name and device id, and asynchronous store-opening and
 * topic-subscription actions.
 */
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface ILatestVersion
    {
        string GetInstalledVersionNumber { get; }
        string GetPackageName { get; }
        Task OpenAppInStore();
        Task OpenAppInStore(string appName);
        Task SubscribeToTopic();
        string GetDeviceId { get; }
    }
}
