// Stand-in for Firebase Cloud Messaging's RemoteMessage: a data message, its id (given by the
// push service as it arrives) and its key/value data.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public sealed class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(IDictionary<string, string> data)
        {
            MessageId = "0:" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Data = data;
        }

        public string MessageId { get; }

        public IDictionary<string, string> Data { get; }
    }
}
