// Stand-in for Xamarin's Java.Lang.IllegalArgumentException: what the framework throws for a bad
// argument (a fragment's container id that is not in the activity's views).
namespace Java.Lang
{
    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
