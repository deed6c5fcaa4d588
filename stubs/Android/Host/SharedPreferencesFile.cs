// Part of the Android stand-in's host (the phone): one SharedPreferences file, kept as
// <data folder>/shared_prefs/<name>.json with each value tagged by its type, so it survives a
// restart of the device as it survives one of the app on a phone.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Android.Content;

namespace Android.Host
{
    internal sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        private readonly string path;
        private readonly object gate = new object();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal SharedPreferencesFile(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (var entry in JsonNode.Parse(File.ReadAllText(path)).AsObject())
            {
                // Only string and boolean entries are read back; Android preferences also hold
                // int, long, float and string-set values.
                var typed = entry.Value.AsObject().Single();
                switch (typed.Key)
                {
                    case "string":
                        values[entry.Key] = (string)typed.Value;
                        break;
                    case "boolean":
                        values[entry.Key] = (bool)typed.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// A value stored under another type returns defValue here, whereas Android's getters throw
        /// ClassCastException for it.
        /// </summary>
        private T Get<T>(string key, T defValue)
        {
            lock (gate)
                return values.TryGetValue(key, out object v) && v is T t ? t : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return Get(key, defValue);
        }

        public string GetString(string key, string defValue)
        {
            return Get(key, defValue);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        /// <summary>
        /// A failed disk write throws from File.WriteAllText here instead of making Commit return
        /// false, as Android's commit does.
        /// </summary>
        private bool Write(Dictionary<string, object> changes)
        {
            lock (gate)
            {
                foreach (var change in changes)
                    values[change.Key] = change.Value;
                var json = new JsonObject();
                foreach (var entry in values)
                {
                    json[entry.Key] = entry.Value switch
                    {
                        bool b => new JsonObject { ["boolean"] = b },
                        _ => new JsonObject { ["string"] = (string)entry.Value },
                    };
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
                return true;
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferencesFile file;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            internal Editor(SharedPreferencesFile file)
            {
                this.file = file;
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                return Put(key, value);
            }

            public bool Commit()
            {
                return file.Write(changes);
            }
        }
    }
}
