/*
 * Event signature in sender-and-arguments form, with ParticipantClickedEventArgs as its payload.
 */
namespace Mobile.Android
{
    public delegate void ParticipantClickedEventHandler(object sender, ParticipantClickedEventArgs args);
}
