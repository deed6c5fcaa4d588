// Stand-in for Android's android.os.IBinder: the handle of a window, which is all the app passes
// around (to hide the soft keyboard).
namespace Android.OS
{
    public interface IBinder
    {
    }

    internal sealed class WindowBinder : Java.Lang.Object, IBinder
    {
        internal static readonly WindowBinder Instance = new WindowBinder();
    }
}
