// Stand-in for Android's android.view.SurfaceView: a view drawn on a surface of its own, which a
// video can be set to draw above the window's other surfaces (media overlay) or not; the text
// screen draws no surfaces.
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class SurfaceView : View
    {
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetZOrderMediaOverlay(bool isMediaOverlay)
        {
        }
    }
}
