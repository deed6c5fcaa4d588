// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.Publisher: a
// PublisherKit fed by the phone's cameras, the front one first (Android's camera 1; the back one
// is 0). Cycling the camera is told to the camera listener, posted as the SDK does.
using Android.Content;
using Android.OS;

namespace Com.Opentok.Android
{
    public class Publisher : PublisherKit
    {
        private int cameraId = 1;
        private ICameraListener cameraListener;

        public Publisher(Context context, string name, CameraCaptureResolution resolution, CameraCaptureFrameRate frameRate) : base(context)
        {
        }

        public void SetCameraListener(ICameraListener listener)
        {
            cameraListener = listener;
        }

        public void CycleCamera()
        {
            cameraId = 1 - cameraId;
            int now = cameraId;
            Looper.Main.Post(() => cameraListener?.OnCameraChanged(this, now));
        }

        internal override string Describe()
        {
            return base.Describe().Insert(1, (cameraId == 1 ? "front" : "back") + " camera, ");
        }

        public interface ICameraListener
        {
            void OnCameraChanged(Publisher publisher, int cameraId);
        }

        public enum CameraCaptureResolution
        {
            Medium,
        }

        public enum CameraCaptureFrameRate
        {
            Fps30,
        }
    }
}
