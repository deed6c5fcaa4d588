// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.PublisherKit: what this
// client sends into a session. Turning audio or video on or off changes its stream, and every
// client in the session hears of it (this one included) through its stream properties listener.
// Its view is a plain view showing what is sent.
using Android.Content;
using Android.Views;
using Xamarin.Vonage.Android;

namespace Com.Opentok.Android
{
    public class PublisherKit : Java.Lang.Object
    {
        private bool publishAudio = true;
        private bool publishVideo = true;

        protected PublisherKit(Context context)
        {
            View = new RenderView(context, Describe);
        }

        public View View { get; }

        public bool PublishAudio
        {
            get
            {
                return publishAudio;
            }
            set
            {
                publishAudio = value;
                Changed(true, value);
            }
        }

        public bool PublishVideo
        {
            get
            {
                return publishVideo;
            }
            set
            {
                publishVideo = value;
                Changed(false, value);
            }
        }

        /// <summary>The session it is published in, and its stream there; null until published.</summary>
        internal Session Session { get; set; }

        internal Stream Stream { get; set; }

        internal IPublisherListener Listener { get; private set; }

        public void SetPublisherListener(IPublisherListener listener)
        {
            Listener = listener;
        }

        /// <summary>Releases the view: it leaves the layout it was shown in.</summary>
        public void Destroy()
        {
            (View.Parent as ViewGroup)?.RemoveView(View);
        }

        private void Changed(bool audio, bool value)
        {
            if (Stream == null || (audio ? Stream.HasAudio : Stream.HasVideo) == value)
                return;
            if (audio)
                Stream.HasAudio = value;
            else
                Stream.HasVideo = value;
            Session.Cloud.StreamChanged(Session.SessionId, Stream, audio, value);
        }

        internal virtual string Describe()
        {
            if (Stream == null)
                return "[not published]";
            if (Session.Paused)
                return "[paused]";
            return "[audio " + (Stream.HasAudio ? "on" : "off") + ", video " + (Stream.HasVideo ? "on" : "off") + "]";
        }

        public interface IPublisherListener
        {
            void OnStreamCreated(PublisherKit publisher, Stream stream);
        }
    }
}
