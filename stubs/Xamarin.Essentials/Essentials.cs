// Stand-in for the Xamarin.Essentials package: position, browser, permission and secure storage come from the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy { Default, Low, Medium, High, Best }

    public enum DistanceUnits { Kilometers }

    public enum PermissionStatus { Unknown, Denied, Granted }

    public class GeolocationRequest
    {
        /// <summary>
        /// Both arguments are dropped here; the real request keeps them as DesiredAccuracy and
        /// Timeout.
        /// </summary>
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

        /// <summary>
        /// Ignores the request and returns the stored device location, unlike the real call, which
        /// waits for a fresh fix.
        /// </summary>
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
        /// <summary>
        /// Always yields no locations here; the real call asks the platform geocoder.
        /// </summary>
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address) => Task.FromResult(Enumerable.Empty<Location>());
    }

    // On Android the values are encrypted with a Keystore key, apart from the app's preferences; the device here keeps
    // them in its own file, apart from the settings file.
    public static class SecureStorage
    {
        public static string FilePath { get; set; } = "securestorage.json";

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Change(Action<Dictionary<string, string>> change)
        {
            lock (typeof(SecureStorage))
            {
                var values = Load();
                change(values);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        public static Task<string> GetAsync(string key)
        {
            lock (typeof(SecureStorage))
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            Change(values => values[key] = value ?? throw new ArgumentNullException(nameof(value)));
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var removed = false;
            Change(values => removed = values.Remove(key));
            return removed;
        }
    }

    public static class Browser
    {
        public static event Action<string> Opened;

        /// <summary>
        /// Only raises Opened with the URI; the real call launches a browser.
        /// </summary>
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

        /// <summary>
        /// Gives DeviceAnswer with no prompt, unlike the real call, which may ask the user.
        /// </summary>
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
