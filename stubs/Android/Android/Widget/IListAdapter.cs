// Stand-in for Android's android.widget.ListAdapter: an Adapter a ListView takes.
namespace Android.Widget
{
    public interface IListAdapter : IAdapter
    {
    }
}
