// Stand-in for Xamarin's Android.Content.PM.Permission: PackageManager's PERMISSION_GRANTED and
// PERMISSION_DENIED, the answers a permission request gets.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}
