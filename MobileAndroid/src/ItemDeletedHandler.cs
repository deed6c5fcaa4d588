/*
 * Callback signature that passes the raising adapter and the id of the deleted item.
 */
namespace Mobile.Android
{
    public delegate void ItemDeletedHandler(ParticipantListAdapter sender, long id);
}
