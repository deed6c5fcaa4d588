// Stand-in for Xamarin's Android.Media.RingtoneType (RingtoneManager.TYPE_*), with the framework's values.
namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2,
    }
}
