using Android.Widget;

namespace Mobile.Android
{
    /// <summary>
    /// Lists a visit's participants; an ItemDeletedHandler is told when one is removed. No screen
    /// lists participants through it yet.
    /// </summary>
    public abstract class ParticipantListAdapter : BaseAdapter
    {
    }
}
