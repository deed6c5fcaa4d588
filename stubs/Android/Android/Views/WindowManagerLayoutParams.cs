// Stand-in for Android's android.view.WindowManager.LayoutParams (Xamarin's
// WindowManagerLayoutParams): a window's placement, kept as set (placement plays no part on the
// text screen).
namespace Android.Views
{
    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        /// <summary>The margin each side, as a fraction of the screen's width.</summary>
        public float HorizontalMargin { get; set; }
    }
}
