// Stand-in for the anti-cheat obscured prefs and types (CodeStage.AntiCheat.ObscuredTypes):
// a store of its own, apart from PlayerPrefs, kept in memory. Values are kept plainly: no
// encoding and no decoder.
using System.Linq;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private static readonly PrefsStore Store = new PrefsStore();

        public static int GetInt(string key, int defaultValue = 0) { return Store.Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Store.Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Store.Get(key, defaultValue); }
        public static void SetString(string key, string value) { Store.Set(key, value); }
        public static bool HasKey(string key) { return Store.HasKey(key); }
        public static void DeleteKey(string key) { Store.DeleteKey(key); }
        public static void DeleteAll() { Store.DeleteAll(); }
        public static void Save() { }

        /// <summary>A copy of the stored bytes, or defaultLength bytes of defaultValue when the key is missing.</summary>
        public static byte[] GetByteArray(string key, byte defaultValue, int defaultLength)
        {
            var stored = Store.Get<byte[]>(key, null);
            return stored != null ? (byte[])stored.Clone() : Enumerable.Repeat(defaultValue, defaultLength).ToArray();
        }

        public static void SetByteArray(string key, byte[] value)
        {
            Store.Set(key, value.Clone());
        }
    }

    public struct ObscuredString
    {
        private string _value;

        public static implicit operator ObscuredString(string value) { return new ObscuredString { _value = value }; }
        public static implicit operator string(ObscuredString value) { return value._value; }
    }

    public struct ObscuredLong
    {
        private long _value;

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong { _value = value }; }
        public static implicit operator long(ObscuredLong value) { return value._value; }
    }
}
