// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.Connection: one
// client's presence in a session, with the data its token carried (the app's is JSON naming the
// user).
using System;

namespace Com.Opentok.Android
{
    public class Connection : Java.Lang.Object
    {
        internal Connection(string data)
        {
            ConnectionId = Guid.NewGuid().ToString();
            Data = data;
        }

        public string ConnectionId { get; }

        public string Data { get; }
    }
}
