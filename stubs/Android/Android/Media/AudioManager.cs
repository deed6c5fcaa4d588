// Stand-in for Android's android.media package, which BaseVideoService imports though it calls
// nothing in it: the package's AudioManager type, so that the namespace exists.
namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
    }
}
