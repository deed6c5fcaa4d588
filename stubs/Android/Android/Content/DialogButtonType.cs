// Stand-in for Android's DialogInterface.BUTTON_* values (Xamarin's Android.Content.DialogButtonType).
namespace Android.Content
{
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1,
    }
}
