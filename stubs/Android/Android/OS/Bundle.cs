// Stand-in for Android's android.os.Bundle: a map of typed values. A getter asked for another type
// than the value has returns its default, as Android does (it only logs the ClassCastException).
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values;

        public Bundle()
        {
            values = new Dictionary<string, object>();
        }

        public Bundle(Bundle b)
        {
            values = new Dictionary<string, object>(b.values);
        }

        internal IEnumerable<KeyValuePair<string, object>> Entries => values;

        internal void Put(string key, object value)
        {
            values[key] = value;
        }

        internal T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public ICollection<string> KeySet()
        {
            return values.Keys;
        }

        /// <summary>The value as a Java object, whose ToString is the value's text as Java prints it.</summary>
        public Java.Lang.Object Get(string key)
        {
            return values.TryGetValue(key, out object v) && v != null ? new BoxedValue(v) : null;
        }

        private sealed class BoxedValue : Java.Lang.Object
        {
            private readonly object value;

            internal BoxedValue(object value)
            {
                this.value = value;
            }

            public override string ToString()
            {
                return value is bool b ? (b ? "true" : "false") : value.ToString();
            }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public void Remove(string key)
        {
            values.Remove(key);
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public int GetInt(string key)
        {
            return Get(key, 0);
        }
    }
}
