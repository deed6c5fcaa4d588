/*
 * Event signature in sender-and-arguments form, with ParticipantCapturedEventArgs as its payload.
 */
namespace Mobile.Android
{
    public delegate void ParticipantCapturedEventHandler(object sender, ParticipantCapturedEventArgs args);
}
