/*
 * Contract for checking the installed app against a latest version, optionally by app name.
 */
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface ICheckUpdate
    {
        Task<bool> IsUsingLatestVersion();
        Task<string> GetLatestVersionNumber();
        Task<string> GetLatestVersionNumber(string appName);
    }
}
