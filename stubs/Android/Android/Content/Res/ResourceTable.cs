// Stand-in for the compiled resource table of an Android package (what aapt builds into the APK):
// read at boot from the app's Resources/ folder. Values come from values/*.xml; layouts, menus and
// drawables are files named after the resource. A resource's id is the const the app's
// Resource class declares for it (kind = nested class name: Id -> id, String -> string,
// Boolean -> bool, ...); a resource the class doesn't name gets an id of its own, as every
// resource has one on Android. A device setting (--set NAME=VALUE) replaces a values resource.
// The framework's resources (android.R) are the stand-in's own Resources files, embedded in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal sealed class ResourceTable
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        private readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, string> files = new Dictionary<string, string>();
        private readonly Dictionary<string, XElement> documents = new Dictionary<string, XElement>();
        /// <summary>
        /// Ids given to resources the Resource class doesn't name count up from 0x7e000000. That is
        /// below the 0x7f000000 range in which aapt numbers an app's own resources.
        /// </summary>
        private int nextId = 0x7e000000;

        internal ResourceTable(string resourcesDir, Type resourceClass, IEnumerable<KeyValuePair<string, string>> settings)
        {
            foreach (Type kind in resourceClass.GetNestedTypes())
            {
                string k = KindOf(kind.Name);
                if (k == "styleable" || k == "attr")
                    continue;
                foreach (FieldInfo f in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (f.FieldType == typeof(int))
                        Register(k, f.Name, (int)f.GetValue(null));
                }
            }
            foreach (string dir in Directory.GetDirectories(resourcesDir).OrderBy(d => d, StringComparer.Ordinal))
            {
                string folder = Path.GetFileName(dir);
                string kind = folder.Split('-')[0];
                if (kind == "values")
                {
                    // Only the unqualified values folder is read. Folders such as values-xx are
                    // skipped whatever the device's configuration, while Android picks the
                    // best-matching qualified value.
                    if (folder == "values")
                        foreach (string file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                            LoadValues(file);
                    continue;
                }
                foreach (string file in Directory.GetFiles(dir))
                {
                    string key = kind + "/" + Path.GetFileNameWithoutExtension(file).Split('.')[0];
                    // For files, the unqualified folder wins over qualified ones, for example
                    // drawable over drawable-hdpi. With only qualified folders, the first in
                    // ordinal order is kept, while Android chooses by screen density and the rest
                    // of the configuration.
                    if (!files.ContainsKey(key) || folder == kind)
                        files[key] = file;
                    IdOf(kind, key.Substring(kind.Length + 1));
                }
            }
            foreach (var setting in settings)
                Override(setting.Key, setting.Value);
        }

        private static string KindOf(string nestedClassName)
        {
            switch (nestedClassName)
            {
                case "Boolean":
                    return "bool";
                case "Attribute":
                    return "attr";
                case "Dimension":
                    return "dimen";
                default:
                    return nestedClassName.ToLowerInvariant();
            }
        }

        private void Register(string kind, string name, int id)
        {
            string key = kind + "/" + name;
            ids[key] = id;
            names.TryAdd(id, key);
        }

        /// <summary>The id of kind/name, given one now if the Resource class has none.</summary>
        internal int IdOf(string kind, string name)
        {
            string key = kind + "/" + name;
            if (!ids.TryGetValue(key, out int id))
            {
                id = nextId++;
                Register(kind, name, id);
            }
            return id;
        }

        /// <summary>The id of kind/name if it exists, else 0 (Resources.GetIdentifier's answer).</summary>
        internal int Find(string kind, string name)
        {
            string key = kind + "/" + name;
            if (ids.TryGetValue(key, out int id) && (values.ContainsKey(key) || files.ContainsKey(key) || kind == "id"))
                return id;
            return 0;
        }

        /// <summary>"kind/name" of an id, or null.</summary>
        internal string NameOf(int id)
        {
            if (names.TryGetValue(id, out string key))
                return key;
            return FrameworkName(id);
        }

        private static string FrameworkName(int id)
        {
            foreach (Type kind in typeof(global::Android.Resource).GetNestedTypes())
                foreach (FieldInfo f in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if ((int)f.GetValue(null) == id)
                        return "android:" + KindOf(kind.Name) + "/" + f.Name.ToLowerInvariant();
            return null;
        }

        private string Key(int id, string kind)
        {
            string key = NameOf(id);
            if (key == null || !(key.StartsWith(kind + "/", StringComparison.Ordinal) || key.StartsWith("android:" + kind + "/", StringComparison.Ordinal)))
                throw new Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x"));
            return key;
        }

        internal object Value(int id, string kind)
        {
            string key = Key(id, kind);
            if (!values.TryGetValue(key, out object v))
                throw new Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x") + " (" + key + ") is not in Resources/values");
            return v is string s ? Resolve(s, kind) : v;
        }

        internal XElement Xml(int id, string kind)
        {
            string key = Key(id, kind);
            if (!documents.TryGetValue(key, out XElement root))
            {
                if (key.StartsWith("android:", StringComparison.Ordinal))
                {
                    root = FrameworkXml(key) ?? throw new Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x") + " (" + key + ") is not in the framework");
                    documents[key] = root;
                    return root;
                }
                if (!files.TryGetValue(key, out string file))
                    throw new Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x") + " (" + key + ") has no file in Resources/" + kind);
                root = XDocument.Load(file).Root;
                documents[key] = root;
            }
            return root;
        }

        /// <summary>The framework file for "android:kind/name" (name as FrameworkName gives it: the
        /// file name without underscores, lower case), or null.</summary>
        private static XElement FrameworkXml(string key)
        {
            Assembly framework = typeof(global::Android.Resource).Assembly;
            foreach (string resource in framework.GetManifestResourceNames())
            {
                string[] parts = resource.Split('/');
                if (parts.Length != 3 || parts[0] != "framework")
                    continue;
                string name = Path.GetFileNameWithoutExtension(parts[2]).Replace("_", "").ToLowerInvariant();
                if (key == "android:" + parts[1] + "/" + name)
                {
                    using (Stream stream = framework.GetManifestResourceStream(resource))
                        return XDocument.Load(stream).Root;
                }
            }
            return null;
        }

        /// <summary>The file of a file resource (a drawable), by the "kind/name" key it is known by.</summary>
        internal string FileKey(int id, string kind)
        {
            string key = Key(id, kind);
            if (!files.ContainsKey(key))
                throw new Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x") + " (" + key + ") has no file in Resources/" + kind);
            return key;
        }

        /// <summary>A "@kind/name" reference's value, else the text itself.</summary>
        internal object Resolve(string raw, string kind)
        {
            if (raw != null && raw.StartsWith("@", StringComparison.Ordinal) && raw.Contains('/'))
            {
                string[] parts = raw.Substring(1).TrimStart('+').Split('/');
                return Value(IdOf(parts[0], parts[1]), parts[0]);
            }
            return raw;
        }

        /// <summary>The id an android:id style attribute names (@+id/x, @id/x, @android:id/x).</summary>
        internal int ResolveId(string raw)
        {
            string[] parts = raw.Substring(1).TrimStart('+').Split('/');
            if (parts[0].StartsWith("android:", StringComparison.Ordinal))
            {
                Type kind = typeof(global::Android.Resource).GetNestedTypes().First(t => KindOf(t.Name) == parts[0].Substring(8));
                FieldInfo f = kind.GetFields().First(x => string.Equals(x.Name, parts[1], StringComparison.OrdinalIgnoreCase));
                return (int)f.GetValue(null);
            }
            return IdOf(parts[0], parts[1]);
        }

        private void Override(string name, string value)
        {
            var keys = values.Keys.Where(k => k.Substring(k.IndexOf('/') + 1) == name).ToList();
            if (keys.Count == 0)
                throw new ArgumentException("No values resource named '" + name + "' to set.");
            foreach (string key in keys)
                values[key] = value;
        }

        private void LoadValues(string file)
        {
            foreach (XElement e in XDocument.Load(file).Root.Elements())
            {
                string name = (string)e.Attribute("name");
                if (name == null)
                    continue;
                string kind = e.Name.LocalName;
                object value;
                switch (kind)
                {
                    case "string":
                        value = AndroidString(e);
                        break;
                    case "string-array":
                    case "array":
                        kind = "array";
                        value = e.Elements("item").Select(AndroidString).ToArray();
                        break;
                    case "bool":
                    case "integer":
                    case "color":
                    case "dimen":
                        // Bool, integer, color and dimen values stay as trimmed text here, while
                        // aapt compiles them to typed values.
                        value = e.Value.Trim();
                        break;
                    case "item" when e.Attribute("type") != null:
                        kind = (string)e.Attribute("type");
                        value = e.Value.Trim();
                        break;
                    // Other elements, such as plurals or style, get no value in this table.
                    default:
                        continue;
                }
                values[kind + "/" + name] = value;
                IdOf(kind, name);
            }
        }

        /// <summary>A string's text as aapt compiles it: escapes resolved, whitespace collapsed
        /// outside double quotes, markup dropped.</summary>
        private static string AndroidString(XElement e)
        {
            // Markup such as <b> is dropped from every string here, while Android keeps it as
            // styled text for getText.
            string raw = string.Concat(e.DescendantNodes().OfType<XText>().Select(t => t.Value));
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    char n = raw[++i];
                    if (n == 'n')
                        sb.Append('\n');
                    else if (n == 't')
                        sb.Append('\t');
                    else if (n == 'u' && i + 4 < raw.Length)
                    {
                        sb.Append((char)int.Parse(raw.Substring(i + 1, 4), NumberStyles.HexNumber));
                        i += 4;
                    }
                    else
                        sb.Append(n);
                }
                else if (c == '"')
                    quoted = !quoted;
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                        sb.Append(' ');
                }
                else
                    sb.Append(c);
            }
            return sb.ToString().Trim(' ');
        }
    }
}
