using System.Threading.Tasks;
using Android.Content;
using BradaLio.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(BradaLio.Droid.LatestVersion))]
namespace BradaLio.Droid
{
    public class LatestVersion : ILatestVersion
    {
        public string GetInstalledVersionNumber => typeof(App).Assembly.GetName().Version.ToString(2);

        public string GetPackageName => Android.App.Application.Context.PackageName;

        public string GetDeviceId => Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);

        public Task OpenAppInStore() => OpenAppInStore(GetPackageName);

        public Task OpenAppInStore(string appName)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + appName));
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public Task SubscribeToTopic() => Task.CompletedTask;
    }
}
