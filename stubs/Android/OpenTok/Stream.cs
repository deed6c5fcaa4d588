// Stand-in for the OpenTok (Vonage Video) Android SDK's com.opentok.android.Stream: the audio and
// video one connection publishes, with what it currently carries. A camera stream, VGA-sized.
using System;

namespace Com.Opentok.Android
{
    public class Stream : Java.Lang.Object
    {
        internal Stream(Connection connection, bool hasAudio, bool hasVideo)
        {
            StreamId = Guid.NewGuid().ToString();
            Connection = connection;
            HasAudio = hasAudio;
            HasVideo = hasVideo;
        }

        public string StreamId { get; }

        public Connection Connection { get; }

        public bool HasAudio { get; internal set; }

        public bool HasVideo { get; internal set; }

        public int VideoWidth => 640;

        public int VideoHeight => 480;

        public StreamVideoType GetStreamVideoType()
        {
            return StreamVideoType.StreamVideoTypeCamera;
        }

        public enum StreamVideoType
        {
            StreamVideoTypeCamera = 1,
            StreamVideoTypeScreen = 2,
        }
    }
}
