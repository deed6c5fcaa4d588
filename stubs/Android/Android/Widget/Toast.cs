// Stand-in for Android's android.widget.Toast: a short message; Show() puts it on the device
// screen, where it is listed once, on the next screen printed.
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            if (!global::Android.OS.Looper.Main.IsCurrentThread)
                throw new Java.Lang.Exception("Can't toast on a thread that has not called Looper.prepare()");
            Host.Device.Current.Screen.AddToast(text);
        }
    }
}
