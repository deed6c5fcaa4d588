// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.SubscriberKit: what this
// client receives of another's stream once the session has subscribed it (its listener's
// OnConnected, posted). Its view is a plain view showing what arrives; the text screen has no
// scaling, and streams here never degrade nor reconnect, so those listeners are never called.
using Android.Content;
using Android.Views;
using Xamarin.Vonage.Android;

namespace Com.Opentok.Android
{
    public class SubscriberKit : Java.Lang.Object
    {
        protected SubscriberKit(Context context, Stream stream)
        {
            Stream = stream;
            View = new RenderView(context, Describe);
        }

        public Stream Stream { get; }

        public View View { get; }

        public bool SubscribeToVideo { get; set; } = true;

        internal Session Session { get; set; }

        /// <summary>Subscribed and not yet unsubscribed or destroyed.</summary>
        internal bool Receiving { get; set; }

        internal ISubscriberListener Listener { get; private set; }

        public void SetStyle(string key, string value)
        {
        }

        public void SetVideoListener(IVideoListener listener)
        {
        }

        public void SetSubscriberListener(ISubscriberListener listener)
        {
            Listener = listener;
        }

        public void SetStreamListener(IStreamListener listener)
        {
        }

        /// <summary>Stops receiving and releases the view: it leaves the layout it was shown in.</summary>
        public void Destroy()
        {
            Receiving = false;
            (View.Parent as ViewGroup)?.RemoveView(View);
        }

        private string Describe()
        {
            if (!Receiving)
                return "[not receiving]";
            if (Session.Paused)
                return "[paused]";
            return "[audio " + (Stream.HasAudio ? "on" : "off") + ", video " + (Stream.HasVideo && SubscribeToVideo ? "on" : "off") + "]";
        }

        public interface ISubscriberListener
        {
            void OnConnected(SubscriberKit subscriber);
        }

        public interface IVideoListener
        {
        }

        public interface IStreamListener
        {
        }
    }
}
