// Stand-in for Xamarin's Java.Lang.IllegalStateException: what the framework throws when a call
// comes in the wrong state (a view added to a second parent, a context attached twice).
namespace Java.Lang
{
    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}
