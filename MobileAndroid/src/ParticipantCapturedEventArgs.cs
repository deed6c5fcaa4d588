using System;

namespace Mobile.Android
{
    /// <summary>
    /// Arguments of ParticipantCapturedEventHandler: a participant has been entered.
    /// </summary>
    public class ParticipantCapturedEventArgs : EventArgs
    {
        public string ParticipantName { get; set; }
        public string ParticipantEmail { get; set; }
    }
}
