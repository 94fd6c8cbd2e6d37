// Stand-in for Android.OS, Runtime, Manifest, Provider, Net, Locations, Util and the Java namespaces the head uses.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public enum BuildVersionCodes { M = 23, O = 26, S = 31 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Phone.SdkLevel;
        }
    }

    public class Bundle
    {
        readonly Dictionary<string, string> values;

        public Bundle() { values = new Dictionary<string, string>(); }
        public Bundle(Bundle o) { values = new Dictionary<string, string>(o.values); }

        public int Size() => values.Count;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public ICollection<string> KeySet() => values.Keys;
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v : null;
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
        ScreenDim = 6,
        Full = 26,
        AcquireCausesWakeup = 0x10000000
    }

    public class PowerManager
    {
        public bool IsInteractive => Phone.Interactive;

        /// <summary>
        /// Answers true only for this app's own package, whereas Android reports the setting for
        /// any package name.
        /// </summary>
        public bool IsIgnoringBatteryOptimizations(string packageName) =>
            packageName == Phone.PackageName && Phone.IgnoringBatteryOptimizations;

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(levelAndFlags);

        public class WakeLock
        {
            readonly WakeLockFlags flags;

            internal WakeLock(WakeLockFlags flags) { this.flags = flags; }

            /// <summary>
            /// The timeout is ignored here, while Android releases the lock once it passes. As on
            /// Android, AcquireCausesWakeup turns the screen on only with a screen level and not
            /// with Partial.
            /// </summary>
            public void Acquire(long timeout)
            {
                if (flags.HasFlag(WakeLockFlags.AcquireCausesWakeup) && ((int)flags & 0xffff) != (int)WakeLockFlags.Partial)
                    Phone.Interactive = true;
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public class Manifest
    {
        public static class Permission
        {
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";
        public const string ActionIgnoreBatteryOptimizationSettings = "android.settings.IGNORE_BATTERY_OPTIMIZATION_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// The resolver is ignored, and any name other than android_id gives null, while
            /// Android returns whatever that secure setting holds.
            /// </summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name) =>
                name == AndroidId ? Phone.AndroidId : null;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Locations
{
    public class LocationManager
    {
        public const string GpsProvider = "gps";

        public bool IsProviderEnabled(string provider) => provider == GpsProvider && Phone.GpsEnabled;
    }
}

namespace Android.Util
{
    public static class Log { }
}

namespace Java.Lang
{
    public class String
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
    }
}

namespace Java.Util
{
    public class Locale { }
}

namespace Java.Net
{
    public class URL { }
}
