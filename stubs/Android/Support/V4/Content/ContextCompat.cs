// Stand-in for the support library's android.support.v4.content.ContextCompat: the context
// helpers that work on every API level.
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>A color resource as an ARGB int.</summary>
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }

        public static Drawable GetDrawable(Context context, int id)
        {
            return context.GetDrawable(id);
        }

        /// <summary>Granted when the app's manifest asks for the permission: this phone's user has
        /// allowed all the app asks for.</summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Host.Device.Current.Manifest.Permissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }
}
