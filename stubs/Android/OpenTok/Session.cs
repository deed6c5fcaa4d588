// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.Session: a client's
// connection to one video session. The session lives in this process (the device's VideoCloud);
// every listener is called back on the main thread, posted after the call that caused it, as the
// SDK does: connect, then the remote connections and streams already there; publish, subscribe,
// signals and stream changes likewise. The token is the one the backend issued, in the stand-ins'
// own form: the api key and session it is for and the connection data the other clients see,
// separated by spaces. An empty or foreign token fails with AuthorizationFailure.
using System;
using Android.Content;
using Android.Host;
using Android.OS;
using Xamarin.Vonage;

namespace Com.Opentok.Android
{
    public class Session : Java.Lang.Object
    {
        private readonly VideoCloud cloud;
        private readonly string apiKey;
        private ISessionListener sessionListener;
        private IConnectionListener connectionListener;
        private ISignalListener signalListener;
        private IStreamPropertiesListener streamPropertiesListener;
        private bool connecting;

        private Session(VideoCloud cloud, string apiKey, string sessionId)
        {
            this.cloud = cloud;
            this.apiKey = apiKey;
            SessionId = sessionId;
        }

        public string SessionId { get; }

        internal VideoCloud Cloud => cloud;

        /// <summary>This client's connection; null until connected.</summary>
        public Connection Connection { get; private set; }

        /// <summary>Set by OnPause until OnResume: video is neither sent nor shown.</summary>
        internal bool Paused { get; private set; }

        public void SetSessionListener(ISessionListener listener)
        {
            sessionListener = listener;
        }

        /// <summary>Connections in this process never drop, so the listener is never called.</summary>
        public void SetReconnectionListener(IReconnectionListener listener)
        {
        }

        public void SetConnectionListener(IConnectionListener listener)
        {
            connectionListener = listener;
        }

        public void SetSignalListener(ISignalListener listener)
        {
            signalListener = listener;
        }

        public void SetStreamPropertiesListener(IStreamPropertiesListener listener)
        {
            streamPropertiesListener = listener;
        }

        /// <summary>Nothing records the session, so the listener is never called.</summary>
        public void SetArchiveListener(IArchiveListener listener)
        {
        }

        public void Connect(string token)
        {
            connecting = true;
            Looper.Main.Post(() =>
            {
                if (!connecting)
                    return;
                connecting = false;
                string[] fields = (token ?? "").Split(' ', 3);
                if (fields.Length < 3 || fields[0] != apiKey || fields[1] != SessionId)
                {
                    string message = string.IsNullOrEmpty(token) ? "No token was given." : "The token is not valid for this session.";
                    sessionListener?.OnError(this, new OpentokError(OpentokError.Domain.SessionErrorDomain, OpentokError.ErrorCode.AuthorizationFailure, message));
                    return;
                }
                Connection = new Connection(fields[2]);
                sessionListener?.OnConnected(this);
                // Joined after OnConnected, so the publisher made there is announced before the
                // clients already in the session.
                cloud.Join(this);
            });
        }

        public void Disconnect()
        {
            connecting = false;
            cloud.Leave(this);
            Looper.Main.Post(() =>
            {
                Connection = null;
                sessionListener?.OnDisconnected(this);
            });
        }

        public void Publish(PublisherKit publisher)
        {
            Post(() =>
            {
                publisher.Session = this;
                publisher.Stream = new Stream(Connection, publisher.PublishAudio, publisher.PublishVideo);
                publisher.Listener?.OnStreamCreated(publisher, publisher.Stream);
            });
        }

        /// <summary>The stream ends; no other client of this process can subscribe to it.</summary>
        public void Unpublish(PublisherKit publisher)
        {
            publisher.Session = null;
            publisher.Stream = null;
        }

        public void Subscribe(SubscriberKit subscriber)
        {
            subscriber.Session = this;
            Post(() =>
            {
                subscriber.Receiving = true;
                subscriber.Listener?.OnConnected(subscriber);
            });
        }

        public void Unsubscribe(SubscriberKit subscriber)
        {
            subscriber.Receiving = false;
        }

        /// <summary>To every client in the session, this one included.</summary>
        public void SendSignal(string type, string data)
        {
            cloud.Signal(SessionId, type, data, Connection, null);
        }

        /// <summary>To the client on the given connection only.</summary>
        public void SendSignal(string type, string data, Connection connection)
        {
            cloud.Signal(SessionId, type, data, Connection, connection);
        }

        public void OnPause()
        {
            Paused = true;
        }

        public void OnResume()
        {
            Paused = false;
        }

        // The cloud's news for this client, each posted and dropped once the client has left.

        internal void RemoteJoined(Stream stream)
        {
            Post(() => connectionListener?.OnConnectionCreated(this, stream.Connection));
            Post(() => sessionListener?.OnStreamReceived(this, stream));
        }

        internal void RemoteLeft(Stream stream)
        {
            Post(() => sessionListener?.OnStreamDropped(this, stream));
            Post(() => connectionListener?.OnConnectionDestroyed(this, stream.Connection));
        }

        internal void StreamChanged(Stream stream, bool audio, bool value)
        {
            if (audio)
                Post(() => streamPropertiesListener?.OnStreamHasAudioChanged(this, stream, value));
            else
                Post(() => streamPropertiesListener?.OnStreamHasVideoChanged(this, stream, value));
        }

        internal void SignalReceived(string type, string data, Connection from)
        {
            Post(() => signalListener?.OnSignalReceived(this, type, data, from));
        }

        private void Post(Action action)
        {
            Looper.Main.Post(() =>
            {
                if (cloud.IsIn(this))
                    action();
            });
        }

        public class Builder : Java.Lang.Object
        {
            private readonly string apiKey;
            private readonly string sessionId;

            public Builder(Context context, string apiKey, string sessionId)
            {
                this.apiKey = apiKey;
                this.sessionId = sessionId;
            }

            public Session Build()
            {
                return new Session(Device.Current.VideoCloud, apiKey, sessionId);
            }
        }

        public interface ISessionListener
        {
            void OnConnected(Session session);

            void OnDisconnected(Session session);

            void OnError(Session session, OpentokError error);

            void OnStreamReceived(Session session, Stream stream);

            void OnStreamDropped(Session session, Stream stream);
        }

        public interface IReconnectionListener
        {
        }

        public interface IConnectionListener
        {
            void OnConnectionCreated(Session session, Connection connection);

            void OnConnectionDestroyed(Session session, Connection connection);
        }

        public interface ISignalListener
        {
            void OnSignalReceived(Session session, string type, string data, Connection connection);
        }

        public interface IStreamPropertiesListener
        {
            void OnStreamHasAudioChanged(Session session, Stream stream, bool hasAudio);

            void OnStreamHasVideoChanged(Session session, Stream stream, bool hasVideo);
        }

        public interface IArchiveListener
        {
        }
    }
}
