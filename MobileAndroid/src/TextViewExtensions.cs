using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Widget;

namespace Mobile.Android
{
    public static class TextViewExtensions
    {
        /// <summary>
        /// Sets the text colour from a colour resource.
        /// </summary>
        public static void SetTextColor(this TextView view, Context context, int colorResId)
        {
            view.SetTextColor(new Color(ContextCompat.GetColor(context, colorResId)));
        }
    }
}
