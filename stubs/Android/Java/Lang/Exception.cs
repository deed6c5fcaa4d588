// Stand-in for Xamarin's Java.Lang.Exception: Java exceptions surface in .NET as
// System.Exception subclasses, so app code can catch and log them as such.
namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}
