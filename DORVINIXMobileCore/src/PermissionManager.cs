using Android;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.Content;

namespace Mobile.Util.Android.Cloned
{
    /// <summary>
    /// Whether the app may use the microphone and the camera a video visit needs.
    /// </summary>
    public static class PermissionManager
    {
        public static bool CheckMicPermissionAccess(Context context)
        {
            return ContextCompat.CheckSelfPermission(context, Manifest.Permission.RecordAudio) == Permission.Granted;
        }

        public static bool CheckCameraPermissionAccess(Context context)
        {
            return ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera) == Permission.Granted;
        }
    }
}
