/*
 * Exposes Android location state to shared code through the Xamarin.Forms dependency service. It
 * reports whether the GPS provider is on, opens the location settings screen, and requests the
 * runtime location permission. The LocationManager is fetched from the application context on
 * every call, so no state is kept between calls.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BradaLio.Interfaces;
using System;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(BradaLio.Droid.SettingsService))]
namespace BradaLio.Droid
{
    public  class SettingsService : BradaLio.Interfaces.ISettingsService
    {
      
        public  SettingsService()
        {

        }

        public  bool IsGpsAvailable()
        {
            bool result = false;
            var location = (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);
         
            
            // Only the GPS provider counts, so network-based location being on still yields false.
            if(!location.IsProviderEnabled(LocationManager.GpsProvider))
            {
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }

        public  void OpenSettings()
        {
            var location = (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);

            // The settings screen opens only while GPS is off, so calling this with GPS on does
            // nothing.
            if (!location.IsProviderEnabled(LocationManager.GpsProvider))
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                // Starting an activity from the application context, rather than from an activity,
                // requires the new-task flag.
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.MultipleTask);

                Android.App.Application.Context.StartActivity(intent);
            }
        }

        public  async Task<bool> RequestLocationPermissionAsync()
        {
            bool granted = false;

            try
            {
                // The permission dialog is requested only when the current status is not already
                // granted.
                var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationPermission>();

                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // If there's no permission, we ask. 
                    if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Location))
                    {}
                    status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.LocationPermission>();
                }

                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // Permission Now Granted
                    granted = true;
                }
            }
            catch (Exception)
            {
               
            }
            
            // Any exception during the check or the request leaves this false, the same result as
            // a denial.
            return granted;
        }
    }
}
