// Stand-in for the flags of Android's InputMethodManager.hideSoftInputFromWindow.
namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }
}
