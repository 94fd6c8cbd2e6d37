// Stand-in for the Plugin.Settings package: settings kept in one JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, DateTime value);
        void AddOrUpdateValue(string key, double value);
        void Remove(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly FileSettings settings = new FileSettings();
        static string filePath = "bradalio.settings.json";

        public static ISettings Current => settings;

        public static string FilePath
        {
            get { return filePath; }
            set { lock (settings) { filePath = value; settings.Values = null; } }
        }
    }

    class FileSettings : ISettings
    {
        internal Dictionary<string, string> Values;

        Dictionary<string, string> Loaded()
        {
            // Values are read once from the JSON file at FilePath and cached until FilePath
            // changes, whereas the package keeps them in the platform's own preference store.
            if (Values == null)
                Values = File.Exists(CrossSettings.FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(CrossSettings.FilePath)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            return Values;
        }

        T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (this)
                return Loaded().TryGetValue(key, out var s) ? parse(s) : defaultValue;
        }

        void Set(string key, string value)
        {
            lock (this)
            {
                if (value == null) Loaded().Remove(key); else Loaded()[key] = value;
                File.WriteAllText(CrossSettings.FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, s => s);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, s => DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));
        public void AddOrUpdateValue(string key, string value) => Set(key, value);
        public void AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
        public void AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));
        public void AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>
        /// fileName is ignored here because every key lives in the one file at
        /// CrossSettings.FilePath, while the package uses it to pick a named preference store.
        /// </summary>
        public void Remove(string key, string fileName = null) => Set(key, null);
    }
}
