// Stand-in for Android's android.content.res.Resources: the app's values looked up by id in the
// resource table read from its Resources/ folder. Format strings take Java's %s / %1$s / %d forms;
// colors are Android's hex forms.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;

namespace Android.Content.Res
{
    /// <summary>
    /// Looks up each value by id and type in the ResourceTable and converts its text into strings,
    /// resolved string arrays, booleans, integers, hex colors or Java-style formatted strings.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        private static readonly Regex FormatSpec = new Regex(@"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sSdfbBxXn%])");

        internal Resources(ResourceTable table)
        {
            Table = table;
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        internal ResourceTable Table { get; }

        public string GetString(int id)
        {
            return (string)Table.Value(id, "string");
        }

        public string GetString(int id, params object[] formatArgs)
        {
            return JavaFormat(GetString(id), formatArgs);
        }

        public string[] GetStringArray(int id)
        {
            return ((string[])Table.Value(id, "array")).Select(item => (string)Table.Resolve(item, "string")).ToArray();
        }

        public bool GetBoolean(int id)
        {
            return bool.Parse(((string)Table.Value(id, "bool")).Trim());
        }

        public int GetInteger(int id)
        {
            return int.Parse(((string)Table.Value(id, "integer")).Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>A color resource (#RGB, #ARGB, #RRGGBB or #AARRGGBB; no alpha is opaque).</summary>
        public Color GetColor(int id)
        {
            string value = ((string)Table.Value(id, "color")).Trim();
            string hex = value.StartsWith("#", StringComparison.Ordinal) ? value.Substring(1) : "";
            if ((hex.Length == 3 || hex.Length == 4) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
                throw new NotFoundException("color resource ID #0x" + id.ToString("x") + " is not a color: " + value);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | argb : argb));
        }

        /// <summary>The id of the named resource, or 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored in this stub, unlike Android, which searches the named
            // package.
            return Table.Find(defType, name);
        }

        /// <summary>Java's String.format for the conversions resource strings use.</summary>
        internal static string JavaFormat(string format, object[] args)
        {
            int next = 0;
            return FormatSpec.Replace(format, m =>
            {
                char conv = m.Groups[5].Value[0];
                if (conv == '%')
                    return "%";
                if (conv == 'n')
                    return "\n";
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                object arg = args[index];
                string text;
                switch (char.ToLowerInvariant(conv))
                {
                    case 'd':
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'f':
                        int precision = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 6;
                        text = Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + precision, CultureInfo.InvariantCulture);
                        break;
                    case 'x':
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x");
                        break;
                    case 'b':
                        text = arg == null ? "false" : arg is bool b ? (b ? "true" : "false") : "true";
                        break;
                    default:
                        text = arg == null ? "null" : arg is bool bb ? (bb ? "true" : "false") : Convert.ToString(arg, CultureInfo.InvariantCulture);
                        break;
                }
                if (char.IsUpper(conv))
                    text = text.ToUpperInvariant();
                // Of the flags, only '-' and '0' take effect here; Java's ',', '+', ' ' and '('
                // are matched but ignored.
                if (m.Groups[3].Success)
                {
                    int width = int.Parse(m.Groups[3].Value);
                    text = m.Groups[2].Value.Contains('-') ? text.PadRight(width) : text.PadLeft(width, m.Groups[2].Value.Contains('0') ? '0' : ' ');
                }
                return text;
            });
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }
    }
}
