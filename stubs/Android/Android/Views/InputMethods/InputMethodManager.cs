// Stand-in for Android's android.view.inputmethod.InputMethodManager. The device types through its
// console, not a soft keyboard, so there is never a keyboard window to hide.
using Android.OS;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }

        /// <summary>Shows or hides the soft keyboard: there is none to show.</summary>
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
