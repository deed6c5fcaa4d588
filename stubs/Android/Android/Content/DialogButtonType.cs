// Stand-in for Android's DialogInterface.BUTTON_* values (Xamarin's Android.Content.DialogButtonType).
namespace Android.Content
{
    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1,
    }
}
