// Stand-in for the anti-cheat obscured prefs and types (CodeStage.AntiCheat.ObscuredTypes):
// a store of its own, apart from PlayerPrefs, kept in memory. Values are kept plainly: no
// encoding and no decoder.
using System.Linq;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredPrefs : PrefsStore<ObscuredPrefs>
    {
        /// <summary>A copy of the stored bytes, or defaultLength bytes of defaultValue when the key is missing.</summary>
        public static byte[] GetByteArray(string key, byte defaultValue, int defaultLength)
        {
            var stored = Get<byte[]>(key, null);
            return stored != null ? (byte[])stored.Clone() : Enumerable.Repeat(defaultValue, defaultLength).ToArray();
        }

        public static void SetByteArray(string key, byte[] value)
        {
            Set(key, value.Clone());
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
