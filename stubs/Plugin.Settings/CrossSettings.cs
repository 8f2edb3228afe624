// Stand-in for the Plugin.Settings plug-in, which no registry serves: string settings kept in a
// small file (one "key=value" a line) so that they outlast the program. The file is
// VELROMEX_SETTINGS when set, else velromex.settings in the user's home folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings(Environment.GetEnvironmentVariable("VELROMEX_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "velromex.settings"));
    }

    class FileSettings : ISettings
    {
        readonly string path;
        public FileSettings(string path) { this.path = path; }

        Dictionary<string, string> Read()
        {
            if (!File.Exists(path)) return new Dictionary<string, string>();
            return File.ReadAllLines(path).Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => Uri.UnescapeDataString(l.Substring(l.IndexOf('=') + 1)));
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (this) return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (this)
            {
                var all = Read();
                all[key] = value ?? "";
                File.WriteAllLines(path, all.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
                return true;
            }
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}
