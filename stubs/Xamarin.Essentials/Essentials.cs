// Stand-in for the Xamarin.Essentials package: position, browser and permission come from the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy { Default, Low, Medium, High, Best }

    public enum DistanceUnits { Kilometers }

    public enum PermissionStatus { Unknown, Denied, Granted }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout = default) { }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public bool IsFromMockProvider { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            double Rad(double degrees) => degrees * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(locationEnd.Latitude - locationStart.Latitude) / 2), 2)
                + Math.Cos(Rad(locationStart.Latitude)) * Math.Cos(Rad(locationEnd.Latitude)) * Math.Pow(Math.Sin(Rad(locationEnd.Longitude - locationStart.Longitude) / 2), 2);
            return 2 * 6371.0 * Math.Asin(Math.Sqrt(h));
        }
    }

    public static class Geolocation
    {
        public static Location DeviceLocation { get; set; }
        public static bool IsEnabled { get; set; } = true;

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => GetLastKnownLocationAsync();

        public static Task<Location> GetLastKnownLocationAsync()
        {
            if (!IsEnabled)
                throw new FeatureNotEnabledException("Location services are not enabled on the device.");
            var d = DeviceLocation;
            return Task.FromResult(d == null ? null : new Location(d.Latitude, d.Longitude) { Altitude = d.Altitude, IsFromMockProvider = d.IsFromMockProvider });
        }
    }

    public static class Geocoding
    {
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address) => Task.FromResult(Enumerable.Empty<Location>());
    }

    public static class Browser
    {
        public static event Action<string> Opened;

        public static Task OpenAsync(string uri)
        {
            Opened?.Invoke(uri);
            return Task.CompletedTask;
        }
    }

    public static class Permissions
    {
        public static PermissionStatus DeviceAnswer = PermissionStatus.Granted;

        public class LocationWhenInUse { }

        public static Task<PermissionStatus> RequestAsync<T>() where T : LocationWhenInUse => Task.FromResult(DeviceAnswer);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
