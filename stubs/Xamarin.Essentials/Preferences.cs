// Stand-in for the Xamarin.Essentials package (its device calls throw here): preferences kept in a file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Key and value settings in preferences.json in the app data folder, read on each Get and
    /// written on each Set, so they survive restarts.
    /// </summary>
    public static class Preferences
    {
        private static readonly object sync = new object();

        public static int Get(string key, int defaultValue)
        {
            string text = Get(key, (string)null);
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static string Get(string key, string defaultValue)
        {
            lock (sync)
            {
                return Load().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        public static void Set(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            lock (sync)
            {
                Dictionary<string, string> values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                string path = FilePath();
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(values));
                File.Move(path + ".tmp", path, true);
            }
        }

        private static Dictionary<string, string> Load()
        {
            string path = FilePath();
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        private static string FilePath()
        {
            return Path.Combine(FileSystem.AppDataDirectory, "preferences.json");
        }
    }
}
