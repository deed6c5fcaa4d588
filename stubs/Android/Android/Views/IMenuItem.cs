// Stand-in for Android's android.view.MenuItem: one options-menu entry (or the up arrow, whose
// ItemId is Android.Resource.Id.Home), handed to OnOptionsItemSelected.
namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
    }
}
