using System;

namespace Mobile.Android
{
    /// <summary>
    /// Arguments of ParticipantClickedEventHandler: a participant in a list has been clicked.
    /// </summary>
    public class ParticipantClickedEventArgs : EventArgs
    {
    }
}
