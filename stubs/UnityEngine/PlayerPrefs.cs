// Stand-in for the engine (see README.md): PlayerPrefs, kept in PlayerPrefs.txt under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Small settings kept between runs. The file holds one entry a line: the type ("int" or
    /// "float"), a tab, the value, a tab, then the key. It is read on first use and written on every
    /// Set. A key that is unset, or set as the other type, reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static readonly object gate = new object();
        private static Dictionary<string, object> entries;

        public static int GetInt(string key)
        {
            lock (gate)
            {
                object value;
                if (Entries.TryGetValue(key, out value) && value is int)
                    return (int)value;
                return 0;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Entries[key] = value;
                Write();
            }
        }

        public static float GetFloat(string key)
        {
            lock (gate)
            {
                object value;
                if (Entries.TryGetValue(key, out value) && value is float)
                    return (float)value;
                return 0f;
            }
        }

        public static void SetFloat(string key, float value)
        {
            lock (gate)
            {
                Entries[key] = value;
                Write();
            }
        }

        /// <summary>
        /// Stand-in only: forgets what was read, so the next call reads the file again (for a test
        /// that points persistentDataPath elsewhere).
        /// </summary>
        internal static void Reset()
        {
            lock (gate)
                entries = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, object> Entries
        {
            get
            {
                if (entries == null)
                    entries = Read();
                return entries;
            }
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
                return result;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t', 3);
                if (parts.Length < 3)
                    continue;
                if (parts[0] == "int")
                {
                    int i;
                    if (int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        result[parts[2]] = i;
                }
                else if (parts[0] == "float")
                {
                    float f;
                    if (float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                        result[parts[2]] = f;
                }
            }
            return result;
        }

        private static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in entries)
            {
                string type = entry.Value is int ? "int" : "float";
                string value = entry.Value is int
                    ? ((int)entry.Value).ToString(CultureInfo.InvariantCulture)
                    : ((float)entry.Value).ToString("R", CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(value).Append('\t').Append(entry.Key).Append('\n');
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }
    }
}
