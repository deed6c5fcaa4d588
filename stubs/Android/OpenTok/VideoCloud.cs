// Stands in for the OpenTok (Vonage Video) cloud, which can't be had: the video sessions of the
// phone's process (one cloud per device). It knows which clients are connected to which session
// and the remote parties the device's peer commands play, each a connection whose data names the
// user ({"userId":NAME,"isSIP":false}) with one stream of audio and video, and tells every client
// of a session what happens in it. Everything here runs on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Com.Opentok.Android;

namespace Xamarin.Vonage
{
    internal sealed class VideoCloud
    {
        private const string Usage = "peer join NAME | leave NAME | signal NAME DATA | video NAME on|off";

        private readonly List<Session> clients = new List<Session>();
        private readonly List<(string SessionId, string Name, Stream Stream)> peers = new List<(string, string, Stream)>();

        internal bool IsIn(Session client)
        {
            return clients.Contains(client);
        }

        /// <summary>The client is told of the remote parties already there.</summary>
        internal void Join(Session client)
        {
            clients.Add(client);
            foreach (var peer in peers.Where(p => p.SessionId == client.SessionId))
                client.RemoteJoined(peer.Stream);
        }

        internal void Leave(Session client)
        {
            clients.Remove(client);
        }

        internal void StreamChanged(string sessionId, Stream stream, bool audio, bool value)
        {
            foreach (Session client in In(sessionId))
                client.StreamChanged(stream, audio, value);
        }

        /// <summary>To the client on the connection <paramref name="to"/>, or to all when it is null.</summary>
        internal void Signal(string sessionId, string type, string data, Connection from, Connection to)
        {
            foreach (Session client in In(sessionId).Where(c => to == null || c.Connection == to))
                client.SignalReceived(type, data, from);
        }

        /// <summary>The device's peer command: a remote party in the session the app connected to
        /// last joins, leaves, signals DATA or turns its video on or off.</summary>
        internal void Peer(string verb, string name, string rest, Action<string> note)
        {
            Session current = clients.LastOrDefault();
            if (current == null)
            {
                note("no video session is connected");
                return;
            }
            if (string.IsNullOrEmpty(name))
            {
                note(Usage);
                return;
            }
            var peer = peers.FirstOrDefault(p => p.SessionId == current.SessionId && p.Name == name);
            if (verb == "join")
            {
                if (peer.Stream != null)
                {
                    note(name + " is already in the session");
                    return;
                }
                string data = JsonSerializer.Serialize(new { userId = name, isSIP = false });
                peer = (current.SessionId, name, new Stream(new Connection(data), true, true));
                peers.Add(peer);
                foreach (Session client in In(current.SessionId))
                    client.RemoteJoined(peer.Stream);
                return;
            }
            if (peer.Stream == null)
            {
                note(name + " is not in the session");
                return;
            }
            switch (verb)
            {
                case "leave":
                    peers.Remove(peer);
                    foreach (Session client in In(current.SessionId))
                        client.RemoteLeft(peer.Stream);
                    break;
                case "signal" when rest.Length > 0:
                    Signal(current.SessionId, "", rest, peer.Stream.Connection, null);
                    break;
                case "video" when rest == "on" || rest == "off":
                    if (peer.Stream.HasVideo != (rest == "on"))
                    {
                        peer.Stream.HasVideo = rest == "on";
                        StreamChanged(current.SessionId, peer.Stream, false, peer.Stream.HasVideo);
                    }
                    break;
                default:
                    note(Usage);
                    break;
            }
        }

        private List<Session> In(string sessionId)
        {
            return clients.Where(c => c.SessionId == sessionId).ToList();
        }
    }
}
