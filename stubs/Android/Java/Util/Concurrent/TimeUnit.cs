// Stand-in for Java's java.util.concurrent package, which BaseVideoService imports though it calls
// nothing in it: the package's TimeUnit type, so that the namespace exists.
namespace Java.Util.Concurrent
{
    public class TimeUnit : Java.Lang.Object
    {
    }
}
