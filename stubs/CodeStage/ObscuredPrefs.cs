// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs. It obscures nothing: values are kept as
// plain "key=value" lines in ObscuredPrefs.txt in the working directory, so they survive a restart
// as a device keeps them. A byte array is read anew on each Get, so callers always get a copy.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string FileName = "ObscuredPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static string Get(string key) => Read().TryGetValue(key, out string v) ? v : null;

        static void Set(string key, string value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value;
            File.WriteAllLines(FileName, all.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Get(key) != null;
        public static bool GetBool(string key, bool defaultValue = false) => Get(key) is string v ? bool.Parse(v) : defaultValue;
        public static void SetBool(string key, bool value) => Set(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string v ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());

        // Unsaved, it gives defaultLength bytes of defaultValue.
        public static byte[] GetByteArray(string key, byte defaultValue = 0, int defaultLength = 0) => Get(key) is string v
            ? v.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(byte.Parse).ToArray()
            : Enumerable.Repeat(defaultValue, defaultLength).ToArray();

        public static void SetByteArray(string key, byte[] value) => Set(key, string.Join(",", value));
        public static void DeleteAll() => File.Delete(FileName);
    }
}
