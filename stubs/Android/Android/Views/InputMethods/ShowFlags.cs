// Stand-in for the flags of Android's InputMethodManager.showSoftInput / toggleSoftInput.
namespace Android.Views.InputMethods
{
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }
}
