using System.Linq;
using Android.Text;
using Java.Lang;

namespace Mobile.Android.HelperUtilities
{
    /// <summary>
    /// Formats a US phone number while it is typed: "555" stays, "555201" becomes "(555) 201",
    /// "5552013344" becomes "(555) 201-3344", "15552013344" becomes "1 (555) 201-3344". Text with
    /// anything but digits and the formatting characters, a leading + (an international number)
    /// or too many digits is left as typed, for the validator to judge.
    /// </summary>
    public class PhoneNumberTextWatcher : Java.Lang.Object, ITextWatcher
    {
        private bool _formatting;

        public void AfterTextChanged(IEditable s)
        {
            // Replacing the text calls this watcher again; that call has nothing to do.
            if (_formatting)
            {
                return;
            }
            var text = s.ToString();
            var formatted = Format(text);
            if (formatted != text)
            {
                _formatting = true;
                s.Replace(0, s.Length(), formatted);
                _formatting = false;
            }
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }

        private static string Format(string text)
        {
            if (text.StartsWith("+") || text.Any(c => !char.IsDigit(c) && " ()-.".IndexOf(c) < 0))
            {
                return text;
            }
            var digits = new string(text.Where(char.IsDigit).ToArray());
            var prefix = "";
            if (digits.Length == 11 && digits[0] == '1')
            {
                prefix = "1 ";
                digits = digits.Substring(1);
            }
            if (digits.Length > 10)
            {
                return digits;
            }
            if (digits.Length <= 3)
            {
                return prefix + digits;
            }
            if (digits.Length <= 6)
            {
                return prefix + "(" + digits.Substring(0, 3) + ") " + digits.Substring(3);
            }
            return prefix + "(" + digits.Substring(0, 3) + ") " + digits.Substring(3, 3) + "-" + digits.Substring(6);
        }
    }
}
