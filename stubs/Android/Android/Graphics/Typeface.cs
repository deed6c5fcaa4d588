// Stand-in for Android's android.graphics.Typeface: a font family. The app only passes null (the
// view's own family) with a style, so the stand-in has no families.
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        private Typeface()
        {
        }
    }
}
