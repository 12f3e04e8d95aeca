// Working replacement for Plugin.Settings (Xam.Plugins.Settings 3.x API): CrossSettings.Current keeps
// key/value pairs in a JSON file in the app's data folder (CrossSettings.FilePath, default
// AndroidHost.DataFolder/settings.json; a fileName argument selects a sibling file NAME.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;
using Xamarin.Forms.Platform.Android;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Keeps settings as strings in a JSON file that every call reads again and every change
    /// rewrites through a temporary file, where the real plugin on Android uses SharedPreferences.
    /// Only string, bool, int, long and double overloads exist, without the library's float,
    /// decimal, DateTime and Guid ones. Numbers are stored as invariant-culture text, so a key read
    /// through another type's overload falls back to the default when its text does not parse.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        long GetValueOrDefault(string key, long defaultValue, string fileName = null);
        double GetValueOrDefault(string key, double defaultValue, string fileName = null);

        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, long value, string fileName = null);
        bool AddOrUpdateValue(string key, double value, string fileName = null);

        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static string s_filePath;
        static readonly ISettings s_current = new FileSettings();

        /// <summary>The settings file; default AndroidHost.DataFolder/settings.json. The device sets it from its command line.</summary>
        public static string FilePath
        {
            get => s_filePath ?? Path.Combine(AndroidHost.DataFolder, "settings.json");
            set => s_filePath = value;
        }

        public static bool IsSupported => true;
        public static ISettings Current => s_current;
    }

    /// <summary>Reads the file on every call and rewrites it (atomically) on every change.</summary>
    sealed class FileSettings : ISettings
    {
        static readonly object s_lock = new object();

        static string PathFor(string fileName)
        {
            string main = CrossSettings.FilePath;
            // A fileName selects a separate NAME.json beside the main file rather than a separate
            // preferences store.
            return fileName == null ? main : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(main)), fileName + ".json");
        }

        static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path)) return new Dictionary<string, string>();
            string json = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(json)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
        }

        static void Save(string path, Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, path, true);
        }

        static string Get(string key, string fileName)
        {
            lock (s_lock)
                return Load(PathFor(fileName)).TryGetValue(key, out var v) ? v : null;
        }

        static bool Set(string key, string value, string fileName)
        {
            lock (s_lock)
            {
                string path = PathFor(fileName);
                var values = Load(path);
                values[key] = value;
                Save(path, values);
                return true;
            }
        }

        static string Inv(IFormattable v) => v.ToString(null, CultureInfo.InvariantCulture);

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Get(key, fileName) ?? defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => bool.TryParse(Get(key, fileName), out var v) ? v : defaultValue;
        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => int.TryParse(Get(key, fileName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public long GetValueOrDefault(string key, long defaultValue, string fileName = null) => long.TryParse(Get(key, fileName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public double GetValueOrDefault(string key, double defaultValue, string fileName = null) => double.TryParse(Get(key, fileName), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            if (value == null) { Remove(key, fileName); return true; }
            return Set(key, value, fileName);
        }
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Set(key, value ? "True" : "False", fileName);
        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Set(key, Inv(value), fileName);
        public bool AddOrUpdateValue(string key, long value, string fileName = null) => Set(key, Inv(value), fileName);
        public bool AddOrUpdateValue(string key, double value, string fileName = null) => Set(key, value.ToString("R", CultureInfo.InvariantCulture), fileName);

        public void Remove(string key, string fileName = null)
        {
            lock (s_lock)
            {
                string path = PathFor(fileName);
                var values = Load(path);
                if (values.Remove(key)) Save(path, values);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (s_lock) Save(PathFor(fileName), new Dictionary<string, string>());
        }

        public bool Contains(string key, string fileName = null) => Get(key, fileName) != null;
    }
}
