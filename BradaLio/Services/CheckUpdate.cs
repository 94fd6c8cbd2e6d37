using System;
using System.Threading.Tasks;
using BradaLio.Interfaces;
using Xamarin.Forms;

namespace BradaLio.Services
{
    public class CheckUpdate : ICheckUpdate
    {
        public async Task<bool> IsUsingLatestVersion()
        {
            var latest = await GetLatestVersionNumber();
            return new Version(DependencyService.Get<ILatestVersion>().GetInstalledVersionNumber) >= new Version(latest);
        }

        public Task<string> GetLatestVersionNumber() => Api.GetAsync<string>("version");

        public Task<string> GetLatestVersionNumber(string appName) => GetLatestVersionNumber();
    }
}
