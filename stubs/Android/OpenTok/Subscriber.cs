// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.Subscriber: the
// SubscriberKit that renders a stream into its view.
using Android.Content;

namespace Com.Opentok.Android
{
    public class Subscriber : SubscriberKit
    {
        public Subscriber(Context context, Stream stream) : base(context, stream)
        {
        }
    }
}
