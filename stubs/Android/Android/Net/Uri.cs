// Stand-in for Android's android.net.Uri: an immutable URI reference parsed from a string.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        private sealed class StringUri : Uri
        {
            private readonly string text;

            public StringUri(string text)
            {
                // A null string throws ArgumentNullException in this stub, where Android throws
                // NullPointerException.
                this.text = text ?? throw new System.ArgumentNullException(nameof(text));
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
