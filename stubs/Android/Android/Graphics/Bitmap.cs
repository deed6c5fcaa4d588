// Stand-in for Android's android.graphics.Bitmap: an image, here only the type of a parameter
// (a page's favicon, which the WebView stand-in never has).
namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        private Bitmap()
        {
        }
    }
}
