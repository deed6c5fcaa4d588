using System;

namespace Mobile.Android
{
    /// <summary>
    /// Arguments of ParticipantCapturedEventHandler: a participant has been entered.
    /// </summary>
    public class ParticipantCapturedEventArgs : EventArgs
    {
    }
}
