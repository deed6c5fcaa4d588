// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.AudioDeviceManager: the
// one audio device the SDK plays and records calls with.
namespace Com.Opentok.Android
{
    public class AudioDeviceManager : Java.Lang.Object
    {
        public static BaseAudioDevice AudioDevice { get; } = new BaseAudioDevice();
    }
}
