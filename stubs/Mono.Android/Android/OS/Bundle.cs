// Stand-in for the Android platform API (Mono.Android): Bundle, a key/value holder.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map;

        public Bundle() { Map = new Dictionary<string, object>(); }

        public Bundle(Bundle b) { Map = new Dictionary<string, object>(b.Map); }

        internal T Get<T>(string key, T defaultValue) => key != null && Map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public bool ContainsKey(string key) => Map.ContainsKey(key);

        public string GetString(string key) => Get<string>(key, null);

        public string[] GetStringArray(string key) => Get<string[]>(key, null);

        public int GetInt(string key) => Get(key, 0);

        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);

        public long GetLong(string key) => Get(key, 0L);

        public bool GetBoolean(string key) => Get(key, false);

        /// <summary>
        /// A null key throws here; Android's Bundle accepts null keys.
        /// </summary>
        public void PutString(string key, string value) => Map[key] = value;

        public override string ToString() => "{" + string.Join(",", Map.Select(e => e.Key + "=" + (e.Value is string[] a ? "[" + string.Join(",", a) + "]" : e.Value is bool b ? (b ? "true" : "false") : e.Value))) + "}";
    }
}
