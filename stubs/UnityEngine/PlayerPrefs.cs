// Stand-in for the engine (see README.md): PlayerPrefs, kept in PlayerPrefs.txt under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Small settings kept between runs. The file holds one entry a line: the type ("int" or
    /// "float"), a tab, the value, a tab, then the key. It is read on first use and written on every
    /// Set. A key that is unset, or set as the other type, reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> entries;

        public static int GetInt(string key)
        {
            return Entries.TryGetValue(key, out object value) && value is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Entries.TryGetValue(key, out object value) && value is float f ? f : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Entries
        {
            get
            {
                if (entries != null) return entries;
                entries = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return entries;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t', 3);
                    if (parts.Length < 3) continue;
                    if (parts[0] == "int") entries[parts[2]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
                    else entries[parts[2]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                }
                return entries;
            }
        }

        private static void Set(string key, object value)
        {
            Entries[key] = value;
            File.WriteAllLines(FilePath, entries.Select(e => e.Value is int i
                ? "int\t" + i.ToString(CultureInfo.InvariantCulture) + "\t" + e.Key
                : "float\t" + ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) + "\t" + e.Key));
        }
    }
}
