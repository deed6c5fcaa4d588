// Stand-in for Android's View visibility values (Xamarin's Android.Views.ViewStates).
namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }
}
