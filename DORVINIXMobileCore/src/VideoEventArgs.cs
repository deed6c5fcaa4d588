/*
 * Defines the payloads passed with video session events: small value holders for remote party
 * identity, connection info, dimensions, stats and signals, plus EventArgs subclasses that carry
 * them to handlers. Each class stores its constructor arguments in readonly fields exposed through
 * get-only properties, with no validation, so null strings and any numeric values pass through
 * unchanged. Every event about a specific remote party that derives from RemoteUserEventArgs lets
 * a handler read RemotePartyVideoData before the event-specific fields. RemotePartyVideoData is
 * the one mutable type here.
 */
using System;
using Mobile.DOL.Common;
using Mobile.Util.Common;
using Xamarin.Vonage;

namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// Serializable, with settable properties and a public parameterless constructor, unlike the
    /// immutable classes below, so it can be filled in after creation.
    /// </summary>
    [Serializable]
    public class RemotePartyVideoData
    {
        /// <summary>
        /// The lower-case property names are kept as they stand; renaming them changes the member
        /// names every caller uses.
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// Marks a remote party reached over SIP; false when never set.
        /// </summary>
        public bool isSIP { get; set; }

        public RemotePartyVideoData()
        {
        }
    }

    public class RemotePartyVideoConnectionInfo
    {
        private readonly string _streamId;
        private readonly string _connectionId;
        private readonly bool _hasVideo;
        private readonly bool _hasAudio;

        /// <summary>
        /// The second argument is named sinkId but is stored and exposed as ConnectionId, so
        /// callers pass that identifier in this slot.
        /// </summary>
        public RemotePartyVideoConnectionInfo(string streamId, string sinkId, bool hasVideo, bool hasAudio)
        {
            _streamId = streamId;
            _connectionId = sinkId;
            _hasVideo = hasVideo;
            _hasAudio = hasAudio;
        }

        public string StreamId => _streamId;

        public string ConnectionId => _connectionId;

        public bool HasVideo => _hasVideo;

        public bool HasAudio => _hasAudio;
    }

    /// <summary>
    /// Plain ints with no range check; zero or negative sizes are kept as given.
    /// </summary>
    public class VideoDimensions
    {
        private readonly int _width;
        private readonly int _height;

        public VideoDimensions(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public int Width => _width;

        public int Height => _height;
    }

    /// <summary>
    /// Holds three received-audio counters exactly as supplied; nothing here computes loss rates or
    /// differences between samples.
    /// </summary>
    public class RemotePartyAudioStats
    {
        private readonly long _audioBytesReceived;
        private readonly long _audioPacketsLost;
        private readonly long _audioPacketsReceived;

        public RemotePartyAudioStats(
            long audioBytesReceived,
            long audioPacketsLost,
            long audioPacketsReceived)
        {
            _audioBytesReceived = audioBytesReceived;
            _audioPacketsLost = audioPacketsLost;
            _audioPacketsReceived = audioPacketsReceived;
        }

        public long AudioBytesReceived => _audioBytesReceived;

        public long AudioPacketsLost => _audioPacketsLost;

        public long AudioPacketsReceived => _audioPacketsReceived;
    }

    /// <summary>
    /// Video counterpart of RemotePartyAudioStats, with the same three counters and the same
    /// pass-through behavior.
    /// </summary>
    public class RemotePartyVideoStats
    {
        private readonly long _videoBytesReceived;
        private readonly long _videoPacketsLost;
        private readonly long _videoPacketsReceived;

        public RemotePartyVideoStats(
            long videoBytesReceived,
            long videoPacketsLost,
            long videoPacketsReceived)
        {
            _videoBytesReceived = videoBytesReceived;
            _videoPacketsLost = videoPacketsLost;
            _videoPacketsReceived = videoPacketsReceived;
        }

        public long VideoBytesReceived => _videoBytesReceived;

        public long VideoPacketsLost => _videoPacketsLost;

        public long VideoPacketsReceived => _videoPacketsReceived;
    }

    /// <summary>
    /// Pairs a signal type with its data string; neither is parsed or checked here.
    /// </summary>
    public class SignalInfo
    {
        private readonly string _type;
        private readonly string _data;

        public SignalInfo(string type, string data)
        {
            _type = type;
            _data = data;
        }

        public string Type => _type;

        public string Data => _data;
    }

    /// <summary>
    /// Carries an error code together with a message text; the message is null if the caller passes
    /// none.
    /// </summary>
    public class VideoPlatformErrorEventArgs : EventArgs
    {
        private readonly ErrorCode _errorCode;
        private readonly string _errorMessage;

        public VideoPlatformErrorEventArgs(ErrorCode errorCode, string errorMessage)
        {
            _errorCode = errorCode;
            _errorMessage = errorMessage;
        }

        public ErrorCode ErrorCode => _errorCode;
        public string ErrorMessage => _errorMessage;
    }

    /// <summary>
    /// Carries RemotePartyVideoData but derives directly from EventArgs, so it cannot be treated as
    /// a RemoteUserEventArgs.
    /// </summary>
    public class RemoteUserConnectedEventArgs : EventArgs
    {
        private readonly RemotePartyVideoData _remotePartyVideoData;
        private readonly bool _multipleConnections;
        private readonly bool _publishingVideo;
        private readonly bool _publishingAudio;

        /// <summary>
        /// Takes publishingVideo before publishingAudio; swapping the two arguments at a call site
        /// compiles and inverts the flags.
        /// </summary>
        public RemoteUserConnectedEventArgs(RemotePartyVideoData remotePartyVideoData, bool publishingVideo, bool publishingAudio, bool multipleConnections)
        {
            _remotePartyVideoData = remotePartyVideoData;
            _publishingVideo = publishingVideo;
            _publishingAudio = publishingAudio;
            _multipleConnections = multipleConnections;
        }

        public RemotePartyVideoData RemotePartyVideoData => _remotePartyVideoData;

        public bool MultipleConnections => _multipleConnections;

        public bool IsPublishingAudio => _publishingAudio;

        public bool IsPublishingVideo => _publishingVideo;
    }

    public class UserEventArgs : EventArgs
    {
        private readonly string _userId;

        public UserEventArgs(string userId)
        {
            _userId = userId;
        }

        public string UserId => _userId;
    }

    /// <summary>
    /// Base for the remote-party events below, holding only the party data. The reference is stored
    /// as given, so later changes made through that object's setters show through the event.
    /// </summary>
    public class RemoteUserEventArgs : EventArgs
    {
        private readonly RemotePartyVideoData _remotePartyVideoData;

        public RemoteUserEventArgs(RemotePartyVideoData remotePartyVideoData)
        {
            _remotePartyVideoData = remotePartyVideoData;
        }

        public RemotePartyVideoData RemotePartyVideoData => _remotePartyVideoData;
    }

    /// <summary>
    /// Carries the disconnect's reconnect flag as reported by the code that raises the event.
    /// </summary>
    public class SessionDisconnectedEventArgs : EventArgs
    {
        private readonly bool _willReconnect;

        public SessionDisconnectedEventArgs(bool willReconnect)
        {
            _willReconnect = willReconnect;
        }

        public bool WillReconnect => _willReconnect;
    }

    /// <summary>
    /// Gives width and height as two ints, whereas RemoteVideoDimensionsChangedEventArgs wraps them
    /// in a VideoDimensions object.
    /// </summary>
    public class RemoteVideoSizeChangedEventArgs : RemoteUserEventArgs
    {
        private readonly int _width;
        private readonly int _height;

        public RemoteVideoSizeChangedEventArgs(RemotePartyVideoData remotePartyVideoData, int width, int height) :
            base(remotePartyVideoData)
        {
            _width = width;
            _height = height;
        }

        public int Width => _width;

        public int Height => _height;
    }

    /// <summary>
    /// All three values are free-form strings, so their allowed contents are set by the code that
    /// raises the event.
    /// </summary>
    public class MediaConnTypeChangedEventArgs : EventArgs
    {
        private readonly string _scopeId;
        private readonly string _mediaType;
        private readonly string _connectionType;

        public MediaConnTypeChangedEventArgs(string scopeId, string mediaType, string connectionType)
        {
            _scopeId = scopeId;
            _mediaType = mediaType;
            _connectionType = connectionType;
        }

        public string ScopeId => _scopeId;
        public string MediaType => _mediaType;
        public string ConnectionType => _connectionType;
    }

    /// <summary>
    /// The constructor takes the media type before the start flag; IssueStarted is stored exactly
    /// as passed.
    /// </summary>
    public class MediaIssueEventArgs : RemoteUserEventArgs
    {
        private readonly bool _issueStarted;
        private readonly MediaIssueType _mediaType;

        public MediaIssueEventArgs(RemotePartyVideoData remotePartyVideoData, MediaIssueType mediaType, bool issueStarted) :
            base(remotePartyVideoData)
        {
            _issueStarted = issueStarted;
            _mediaType = mediaType;
        }

        public bool IssueStarted => _issueStarted;
        public MediaIssueType MediaType => _mediaType;
    }

    /// <summary>
    /// Identifies the local sink only by its string id; no remote party data is attached.
    /// </summary>
    public class GenericLocalVideoEventArgs : EventArgs
    {
        private readonly string _sinkId;

        public GenericLocalVideoEventArgs(string sinkId)
        {
            _sinkId = sinkId;
        }
        public string SinkId => _sinkId;
    }

    public class SignalReceivedEventArgs : RemoteUserEventArgs
    {
        private readonly SignalInfo _signalInfo;
        public SignalReceivedEventArgs(RemotePartyVideoData remotePartyData, SignalInfo signalInfo) : base(remotePartyData)
        {
            _signalInfo = signalInfo;
        }

        public SignalInfo SignalInfo => _signalInfo;
    }

    /// <summary>
    /// The stream type is exposed as VideoType, matching the property name on
    /// RemoteVideoTypeChangedEventArgs.
    /// </summary>
    public class LocalVideoTypeChangedEventArgs : EventArgs
    {
        private readonly VideoStreamType _videoStreamType;

        public LocalVideoTypeChangedEventArgs(VideoStreamType videoStreamType)
        {
            _videoStreamType = videoStreamType;
        }

        public VideoStreamType VideoType => _videoStreamType;
    }

    public class LocalVideoDimensionsChangedEventArgs : EventArgs
    {
        private readonly VideoDimensions _videoDimensions;

        public LocalVideoDimensionsChangedEventArgs(VideoDimensions videoDimensions)
        {
            _videoDimensions = videoDimensions;
        }

        public VideoDimensions Dimensions => _videoDimensions;
    }

    /// <summary>
    /// The level is a float stored without clamping, so its range is whatever the raising code
    /// uses.
    /// </summary>
    public class LocalAudioLevelUpdatedEventArgs : EventArgs
    {
        private readonly float _audioLevel;
        public LocalAudioLevelUpdatedEventArgs(float audioLevel)
        {
            _audioLevel = audioLevel;
        }

        public float AudioLevel => _audioLevel;
    }

    public class RemoteVideoConnectionEventArgs : RemoteUserEventArgs
    {
        private readonly string _connectionId;
        private readonly bool _multipleConnections;
        /// <summary>
        /// Unlike most classes here, the connection id and flag come before the party data in the
        /// constructor.
        /// </summary>
        public RemoteVideoConnectionEventArgs(string connectionId, bool multipleConnections, RemotePartyVideoData remotePartyData) : base(remotePartyData)
        {
            _connectionId = connectionId;
            _multipleConnections = multipleConnections;
        }

        public string ConnectionId => _connectionId;

        public bool MultipleConnections => _multipleConnections;
    }

    /// <summary>
    /// Wraps a RemotePartyVideoConnectionInfo so a handler gets stream id, connection id and which
    /// media the stream carries.
    /// </summary>
    public class RemoteVideoStreamReceivedEventArgs : RemoteUserEventArgs
    {
        private readonly RemotePartyVideoConnectionInfo _remotePartyConnectionInfo;

        public RemoteVideoStreamReceivedEventArgs(RemotePartyVideoData remotePartyData, RemotePartyVideoConnectionInfo remotePartyConnectionInfo) : base(remotePartyData)
        {
            _remotePartyConnectionInfo = remotePartyConnectionInfo;
        }

        public RemotePartyVideoConnectionInfo RemotePartyConnectionInfo => _remotePartyConnectionInfo;
    }

    public class RemoteVideoTypeChangedEventArgs : RemoteUserEventArgs
    {
        private readonly VideoStreamType _videoStreamType;

        public RemoteVideoTypeChangedEventArgs(RemotePartyVideoData remotePartyData, VideoStreamType videoStreamType) : base(remotePartyData)
        {
            _videoStreamType = videoStreamType;
        }

        public VideoStreamType VideoType => _videoStreamType;
    }

    public class RemoteVideoDimensionsChangedEventArgs : RemoteUserEventArgs
    {
        private readonly VideoDimensions _videoDimensions;

        public RemoteVideoDimensionsChangedEventArgs(RemotePartyVideoData remotePartyData, VideoDimensions videoDimensions) : base(remotePartyData)
        {
            _videoDimensions = videoDimensions;
        }

        public VideoDimensions Dimensions => _videoDimensions;
    }

    /// <summary>
    /// Reason holds the VideoReasonType reported with this remote party connection event.
    /// </summary>
    public class RemotePartyVideoConnectionEventArgs : RemoteUserEventArgs
    {
        private readonly VideoReasonType _reason;

        public RemotePartyVideoConnectionEventArgs(RemotePartyVideoData remotePartyData, VideoReasonType reason) : base(remotePartyData)
        {
            _reason = reason;
        }

        public VideoReasonType Reason => _reason;
    }

    /// <summary>
    /// Remote version of LocalAudioLevelUpdatedEventArgs, with the same unclamped float level tied
    /// to a party.
    /// </summary>
    public class RemotePartyAudioLevelEventArgs : RemoteUserEventArgs
    {
        private readonly float _audioLevel;

        public RemotePartyAudioLevelEventArgs(RemotePartyVideoData remotePartyData, float audioLevel) : base(remotePartyData)
        {
            _audioLevel = audioLevel;
        }

        public float AudioLevel => _audioLevel;
    }

    /// <summary>
    /// Wraps the audio counters for one remote party; the stats object reference is kept as passed.
    /// </summary>
    public class RemotePartyAudioStatsEventArgs : RemoteUserEventArgs
    {
        private readonly RemotePartyAudioStats _remotePartyAudioStats;

        public RemotePartyAudioStatsEventArgs(RemotePartyVideoData remotePartyData, RemotePartyAudioStats remotePartyAudioStats) : base(remotePartyData)
        {
            _remotePartyAudioStats = remotePartyAudioStats;
        }

        public RemotePartyAudioStats RemotePartyAudioStats => _remotePartyAudioStats;
    }

    public class RemotePartyVideoStatsEventArgs : RemoteUserEventArgs
    {
        private readonly RemotePartyVideoStats _remotePartyVideoStats;

        public RemotePartyVideoStatsEventArgs(RemotePartyVideoData remotePartyData, RemotePartyVideoStats remotePartyVideoStats) : base(remotePartyData)
        {
            _remotePartyVideoStats = remotePartyVideoStats;
        }

        public RemotePartyVideoStats RemotePartyVideoStats => _remotePartyVideoStats;
    }

    /// <summary>
    /// Supplies stream and connection ids as loose strings rather than a
    /// RemotePartyVideoConnectionInfo, and without the audio or video flags.
    /// </summary>
    public class GenericRemotePartyVideoInfoEventArgs : RemoteUserEventArgs
    {
        private readonly string _streamId;
        private readonly string _connectionId;

        public GenericRemotePartyVideoInfoEventArgs(RemotePartyVideoData remotePartyData, string streamId, string connectionId) : base(remotePartyData)
        {
            _streamId = streamId;
            _connectionId = connectionId;
        }

        public string StreamId => _streamId;

        public string ConnectionId => _connectionId;
    }
    /// <summary>
    /// Bundles one log entry for forwarding; the timestamp comes from the caller rather than being
    /// taken at construction.
    /// </summary>
    public class VideoLoggingInfoEventArgs : EventArgs
    {
        private readonly string _messageType;
        private readonly string _message;
        private readonly string _messageData;
        private readonly string _token;
        private readonly bool _isError;
        private readonly DateTime _timestamp;

        /// <summary>
        /// Abbreviated parameters map one to one onto MessageType, Message, MessageData, Token,
        /// IsError and Timestamp.
        /// </summary>
        public VideoLoggingInfoEventArgs(string msgType, string msg, string msgData, string token, bool isError, DateTime ts)
        {
            _messageType = msgType;
            _message = msg;
            _messageData = msgData;
            _token = token;
            _isError = isError;
            _timestamp = ts;
        }

        public string MessageType => _messageType;

        public string Message => _message;

        public string MessageData => _messageData;

        public string Token => _token;

        public bool IsError => _isError;

        public DateTime Timestamp => _timestamp;
    }
}
