// Stand-in for Android's Toast.LENGTH_* values (Xamarin's Android.Widget.ToastLength).
namespace Android.Widget
{
    public enum ToastLength
    {
        Long = 1,
    }
}
