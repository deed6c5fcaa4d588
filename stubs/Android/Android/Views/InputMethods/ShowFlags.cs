// Stand-in for the flags of Android's InputMethodManager.showSoftInput / toggleSoftInput.
namespace Android.Views.InputMethods
{
    public enum ShowFlags
    {
        Forced = 2
    }
}
