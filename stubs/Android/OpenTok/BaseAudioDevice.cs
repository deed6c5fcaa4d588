// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.BaseAudioDevice: the
// phone's call audio, played on the earpiece (handset) or the loudspeaker.
namespace Com.Opentok.Android
{
    public class BaseAudioDevice : Java.Lang.Object
    {
        internal BaseAudioDevice()
        {
        }

        internal OutputMode Output { get; private set; } = OutputMode.Handset;

        public void SetOutputMode(OutputMode mode)
        {
            Output = mode;
        }

        public enum OutputMode
        {
            SpeakerPhone,
            Handset,
        }
    }
}
