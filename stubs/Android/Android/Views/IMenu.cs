// Stand-in for Android's android.view.Menu: an activity's options menu, filled by
// MenuInflater.Inflate in OnCreateOptionsMenu.
namespace Android.Views
{
    public interface IMenu
    {
    }
}
