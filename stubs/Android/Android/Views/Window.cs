// Stand-in for Android's android.view.Window: the window of a dialog, with its layout attributes.
namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window()
        {
        }

        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
    }
}
