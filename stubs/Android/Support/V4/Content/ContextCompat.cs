// Stand-in for the support library's android.support.v4.content.ContextCompat: the context
// helpers that work on every API level.
using Android.Content;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>A color resource as an ARGB int.</summary>
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }
    }
}
