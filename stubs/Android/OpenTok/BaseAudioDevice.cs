// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.BaseAudioDevice: the
// phone's call audio, played on the earpiece (handset) or the loudspeaker, which the device does
// not tell apart.
namespace Com.Opentok.Android
{
    public class BaseAudioDevice : Java.Lang.Object
    {
        internal BaseAudioDevice()
        {
        }

        public void SetOutputMode(OutputMode mode)
        {
        }

        public enum OutputMode
        {
            SpeakerPhone,
            Handset,
        }
    }
}
