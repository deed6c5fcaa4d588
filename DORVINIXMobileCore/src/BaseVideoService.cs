/*
 * Turns the callbacks of a video-call platform into public .NET events and structured log entries,
 * for subclasses to build on. A subclass implements the abstract public operations such as
 * connecting, publishing and subscribing, and calls the protected Fire helpers from its platform
 * callbacks. Most helpers build one event-args object, raise the matching event with it, and then
 * pass the same object to LogVideoEvent. LogVideoEvent serializes that object to JSON and raises
 * OnLoggingEvent with a code string, a session-prefixed message and the logging token. A few
 * helpers only raise an event, such as those for audio levels, stats and video data. Others only
 * log, such as those for session connected, archives, publisher errors and subscriber disconnects.
 */
using DORVINIX.Mobile.Util.Android;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using Java.Lang;
using Com.Opentok.Android;
using Android.Util;
using Newtonsoft.Json;

using System;
using Android.Views;
using Java.Util.Concurrent;
using Exception = Java.Lang.Exception;

namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// The Fire helpers raise their event before they log, so a handler that throws ends that
    /// helper before its log entry is written. Nothing here checks remoteParty for null. Each
    /// helper that takes a remoteParty reads remoteParty.userId while building its log message, and
    /// that read comes after the event has already been raised.
    /// </summary>
    public abstract class BaseVideoService
    {
        /// <summary>
        /// These code strings are the first value of every log entry. They are public static, so
        /// one value is shared by all instances and subclasses. GENERIC_LOG_EVENT tags entries that
        /// have no dedicated code, such as signals, camera changes, audio and video toggles, and
        /// dimension or type changes.
        /// </summary>
        public static string GENERIC_LOG_EVENT = "OTHER";
        public static string SESSION_ARCHIVE_STARTED = "SESSION_ARCHIVE_STARTED";
        public static string SESSION_ARCHIVE_STOPPED = "SESSION_ARCHIVE_STOPPED";
        public static string SESSION_CONNECTION_CREATED = "SESSION_CONNECTION_CREATED";
        public static string SESSION_CONNECTION_DESTROYED = "SESSION_CONNECTION_DESTROYED";
        /// <summary>
        /// The values of these four codes differ from their field names by a doubled SESSION_
        /// prefix. Log consumers receive the value, for example SESSION_SESSION_CONNECTED, not the
        /// field name.
        /// </summary>
        public static string SESSION_CONNECTED = "SESSION_SESSION_CONNECTED";
        public static string SESSION_DISCONNECTED = "SESSION_SESSION_DISCONNECTED";
        public static string SESSION_RECONNECTED = "SESSION_SESSION_RECONNECTED";
        public static string SESSION_RECONNECTING = "SESSION_SESSION_RECONNECTING";
        public static string SESSION_STREAM_CREATED = "SESSION_STREAM_CREATED";
        public static string SESSION_STREAM_DESTROYED = "SESSION_STREAM_DESTROYED";
        public static string SESSION_ERROR = "SESSION_ERROR";

        /// <summary>
        /// Of these three publisher codes, only PUBLISHER_ERROR entries are written with the error
        /// flag set.
        /// </summary>
        public static string PUBLISHER_STREAM_CREATED = "PUBLISHER_STREAM_CREATED";
        public static string PUBLISHER_STREAM_DESTROYED = "PUBLISHER_STREAM_DESTROYED";
        public static string PUBLISHER_ERROR = "PUBLISHER_ERROR";

        /// <summary>
        /// Of the subscriber codes, only SUBSCRIBER_ERROR entries carry the error flag.
        /// SUBSCRIBER_DISCONNECTED entries carry the remote party itself as payload, not an args
        /// object.
        /// </summary>
        public static string SUBSCRIBER_CONNECTED = "SUBSCRIBER_CONNECTED";
        public static string SUBSCRIBER_DISCONNECTED = "SUBSCRIBER_DISCONNECTED";
        public static string SUBSCRIBER_RECONNECTED = "SUBSCRIBER_RECONNECTED";
        public static string SUBSCRIBER_VIDEO_DISABLED = "SUBSCRIBER_VIDEO_DISABLED";
        public static string SUBSCRIBER_VIDEO_DISABLE_WARNING = "SUBSCRIBER_VIDEO_DISABLE_WARNING";
        public static string SUBSCRIBER_VIDEO_DISABLE_WARNING_LIFTED = "SUBSCRIBER_VIDEO_DISABLE_WARNING_LIFTED";
        public static string SUBSCRIBER_VIDEO_ENABLED = "SUBSCRIBER_VIDEO_ENABLED";
        public static string SUBSCRIBER_ERROR = "SUBSCRIBER_ERROR";

        //Session Events
        public event EventHandler<VideoLoggingInfoEventArgs> OnLoggingEvent;
        /// <summary>
        /// Raised only by FireOnVideoPlatformReady, which writes no log entry.
        /// </summary>
        public event EventHandler OnVideoPlatformReady;
        /// <summary>
        /// Raised from FirePublisherOnStreamCreated, not from FireSessionOnConnected. Handlers
        /// therefore hear of a connection only when a subclass reports a created publisher stream.
        /// </summary>
        public event EventHandler OnConnected;
        /// <summary>
        /// Raised only for the session error codes selected in FireSessionOnError. Camera failures
        /// go to OnLocalCameraChangeFailed and subscriber errors to OnRemoteStreamConnectFailed.
        /// </summary>
        public event EventHandler<VideoPlatformErrorEventArgs> OnConnectionFailed;
        public event EventHandler OnDisconnected;
        public event EventHandler OnReconnecting;
        public event EventHandler OnReconnected;
        public event EventHandler<SignalReceivedEventArgs> OnSessionSignalReceived;
        public event EventHandler<RemoteVideoConnectionEventArgs> OnRemoteConnectionReceived;
        public event EventHandler<RemoteVideoConnectionEventArgs> OnRemoteConnectionDropped;
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamReceived;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamDropped;

        //Local Video Publisher Events
        public event EventHandler<GenericLocalVideoEventArgs> OnLocalVideoStarted;
        /// <summary>
        /// Raised both when the publisher stream is destroyed and when local video turns off, each
        /// time with EventArgs.Empty. Handlers cannot tell the two causes apart from the arguments.
        /// </summary>
        public event EventHandler OnLocalVideoStopped;
        public event EventHandler OnLocalAudioStarted;
        public event EventHandler OnLocalAudioStopped;
        public event EventHandler<LocalVideoDimensionsChangedEventArgs> OnLocalVideoDimensionsChanged;
        public event EventHandler<LocalVideoTypeChangedEventArgs> OnLocalVideoTypeChanged;
        public event EventHandler OnLocalCameraChanged;
        public event EventHandler<VideoPlatformErrorEventArgs> OnLocalCameraChangeFailed;
        public event EventHandler<LocalAudioLevelUpdatedEventArgs> OnLocalAudioLevelUpdated;

        //Remote Video Subscriber Events
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamConnected;
        public event EventHandler<VideoPlatformErrorEventArgs> OnRemoteStreamConnectFailed;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamVideoDataReceived;
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteStreamVideoDisabled;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamVideoDisableWarning;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamVideoDisableWarningLifted;
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteStreamVideoEnabled;
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamReconnected;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamDisconnected;
        /// <summary>
        /// The audio-level event and the two stats events are raised without any log entry, so they
        /// never reach OnLoggingEvent.
        /// </summary>
        public event EventHandler<RemotePartyAudioLevelEventArgs> OnRemoteStreamAudioLevelUpdated;
        public event EventHandler<RemotePartyAudioStatsEventArgs> OnRemoteStreamAudioStats;
        public event EventHandler<RemotePartyVideoStatsEventArgs> OnRemoteStreamVideoStats;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteAudioStarted;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteAudioStopped;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteVideoStarted;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteVideoStopped;
        public event EventHandler<RemoteVideoDimensionsChangedEventArgs> OnRemoteVideoDimensionsChanged;
        public event EventHandler<RemoteVideoTypeChangedEventArgs> OnRemoteVideoTypeChanged;

        #region Not meant to be overriden by subclasses

        /// <summary>
        /// Numeric values follow declaration order: DISCONNECTED is 0, CONNECTING is 1 and
        /// CONNECTED is 2. An ordered comparison such as status &gt;= CONNECTING therefore covers
        /// both connecting and connected.
        /// </summary>
        protected enum SessionStatus { DISCONNECTED, CONNECTING, CONNECTED };

        /// <summary>
        /// Immutable once constructed, because the three flags have private setters that are
        /// assigned only in the constructor.
        /// </summary>
        protected class MergedPartyResources
        {
            public bool HasAudio { get; private set; }
            public bool HasVideo { get; private set; }
            public bool IsSIP { get; private set; }
            public MergedPartyResources(bool hasAudio, bool hasVideo, bool isSip)
            {
                HasAudio = hasAudio;
                HasVideo = hasVideo;
                IsSIP = isSip;
            }
        }

        /// <summary>
        /// The constructor sets _apiKey and _loggingToken. Nothing in this class assigns
        /// _sessionId, yet every log prefix reads it at log time, so a subclass has to set it for
        /// entries to show a session id.
        /// </summary>
        protected string _apiKey;
        protected string _sessionId;
        protected string _loggingToken;

        // subclasses are not allowed to override
        public BaseVideoService(string apiKey, string loggingToken)
        {
            // Only stores the two values and does no platform work. _sessionId keeps its default
            // until something else assigns it.
            this._apiKey = apiKey;
            this._loggingToken = loggingToken;
        }

        #region Video Platform Events

        protected void FireOnVideoPlatformReady()
        {
            OnVideoPlatformReady?.Invoke(this, EventArgs.Empty);
        }

        #region Session Callbacks

        /// <summary>
        /// Writes a SESSION_SESSION_CONNECTED entry and raises no event. For example, with
        /// _sessionId "abc" the message becomes "[abc] - Session Connected." with no payload and
        /// the error flag clear.
        /// </summary>
        protected void FireSessionOnConnected()
        {
            LogVideoEvent(SESSION_CONNECTED, "Session Connected.", null, _loggingToken, false);
        }

        protected void FireSessionOnDisconnected()
        {
            // The event comes first and the log second, so handlers run before the disconnect
            // entry exists.
            OnDisconnected?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(SESSION_DISCONNECTED, "Session Disconnected.", null, _loggingToken, false);
        }

        protected void FireSessionOnError(ErrorCode errorCode, string errorMessage)
        {
            // Only these error codes raise OnConnectionFailed: AUTHORIZATION_FAILURE,
            // CONNECTION_DROPPED to INVALID_SESSION_ID and SESSION_CONNECTION_TIMEOUT to
            // SESSION_INTERNAL_ERROR, all ranges inclusive. Any other code, such as CAMERA_FAILED,
            // NO_MESSAGING_SERVER or SESSION_INVALID_SIGNAL_TYPE, is only logged as a session
            // error. The ranges follow the declaration order of the ErrorCode enum.
            if (errorCode == ErrorCode.AUTHORIZATION_FAILURE ||
                (errorCode >= ErrorCode.CONNECTION_DROPPED && errorCode <= ErrorCode.INVALID_SESSION_ID) ||
                (errorCode >= ErrorCode.SESSION_CONNECTION_TIMEOUT && errorCode <= ErrorCode.SESSION_INTERNAL_ERROR))
            {
                // Handlers receive the raw error code and message as passed in, with no mapping or
                // wrapping.
                OnConnectionFailed?.Invoke(this, new VideoPlatformErrorEventArgs(errorCode, errorMessage));
            }
            // This entry is written for every code, after OnConnectionFailed whenever that fires.
            // For example, AUTHORIZATION_FAILURE with message "x" in session "abc" gives code
            // SESSION_ERROR, message "[abc] - Session Error Code [AUTHORIZATION_FAILURE] Error
            // Message[x].", a null payload and the error flag set. The enum is printed by its
            // name.
            LogVideoEvent(SESSION_ERROR, $"Session Error Code [{errorCode}] Error Message[{errorMessage}].", null, _loggingToken, true);
        }

        protected void FireSessionOnReconnecting()
        {
            OnReconnecting?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(SESSION_RECONNECTING, "Session Reconnecting.", null, _loggingToken, false);
        }

        protected void FireSessionOnReconnected()
        {
            OnReconnected?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(SESSION_RECONNECTED, "Session Reconnected.", null, _loggingToken, false);
        }

        protected void FireSessionOnStreamReceived(string streamId, string connectionId, bool hasVideo, bool hasAudio, RemotePartyVideoData remoteParty)
        {
            // Builds one args object that wraps the party and a connection-info record holding
            // stream id, connection id, hasVideo and hasAudio, in that order. The same instance
            // goes to handlers and to the JSON log payload.
            var data = new RemoteVideoStreamReceivedEventArgs(remoteParty, new RemotePartyVideoConnectionInfo(streamId, connectionId, hasVideo, hasAudio));
            OnRemoteStreamReceived?.Invoke(this, data);
            LogVideoEvent(SESSION_STREAM_CREATED, $"Session Stream Created for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        /// <summary>
        /// The party comes first in this signature, but last in FireSessionOnStreamReceived. Both
        /// methods take strings for the ids, so swapping streamId and connectionId would still
        /// compile.
        /// </summary>
        protected void FireSessionOnStreamDropped(RemotePartyVideoData remoteParty, string streamId, string connectionId)
        {
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            OnRemoteStreamDropped?.Invoke(this, data);
            LogVideoEvent(SESSION_STREAM_DESTROYED, $"Session Stream Destroyed for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSessionOnSignalReceived(RemotePartyVideoData remoteParty, SignalInfo signalInfo)
        {
            var data = new SignalReceivedEventArgs(remoteParty, signalInfo);
            // Signals are logged under the generic code, so in the log they can be told apart only
            // by their message text and payload.
            OnSessionSignalReceived?.Invoke(this, data);
            LogVideoEvent(GENERIC_LOG_EVENT, $"Session Signal Received from Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireConnectionOnConnectionCreated(string connectionId, bool multipleConnections, RemotePartyVideoData remoteParty)
        {
            // multipleConnections is passed through unchanged, because this class does not track
            // connections itself.
            var data = new RemoteVideoConnectionEventArgs(connectionId, multipleConnections, remoteParty);
            OnRemoteConnectionReceived?.Invoke(this, data);
            LogVideoEvent(SESSION_CONNECTION_CREATED, $"Session Connection Created for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireConnectionOnConnectionDestroyed(string connectionId, bool multipleConnections, RemotePartyVideoData remoteParty)
        {
            var data = new RemoteVideoConnectionEventArgs(connectionId, multipleConnections, remoteParty);
            OnRemoteConnectionDropped?.Invoke(this, data);
            LogVideoEvent(SESSION_CONNECTION_DESTROYED, $"Session Connection Destroyed for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSessionOnArchiveStarted(string id, string name)
        {
            // Archive start and stop only log. No event exposes them, so callers see archives only
            // through OnLoggingEvent.
            LogVideoEvent(SESSION_ARCHIVE_STARTED, $"Archive Started for Archive ID[{id}] Name[{name}].", null, _loggingToken, false);
        }

        protected void FireSessionOnArchiveStopped(string id)
        {
            LogVideoEvent(SESSION_ARCHIVE_STOPPED, $"Archive Stopped for Archive ID[{id}].", null, _loggingToken, false);
        }

        #endregion

        #region Local Publisher Callbacks

        protected void FirePublisherOnStreamCreated()
        {
            // This is the only place OnConnected is raised. It ties the connected signal to
            // creation of the local publisher stream.
            OnConnected?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(PUBLISHER_STREAM_CREATED, "Publisher Stream Created.", null, _loggingToken, false);
        }

        protected void FirePublisherOnStreamDestroyed()
        {
            // Shares OnLocalVideoStopped with the video-off branch of
            // FirePublisherOnStreamHasVideoChanged.
            OnLocalVideoStopped?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(PUBLISHER_STREAM_DESTROYED, "Publisher Stream Destroyed.", null, _loggingToken, false);
        }

        protected void FirePublisherOnError(ErrorCode errorCode, string errorMessage)
        {
            // Publisher errors raise no event, so callers learn of them only from an error-flagged
            // OnLoggingEvent entry with no payload.
            LogVideoEvent(PUBLISHER_ERROR, $"Publisher Error Code [{errorCode}] Error Message [{errorMessage}].", null, _loggingToken, true);
        }

        protected void FireOnCameraChanged()
        {
            OnLocalCameraChanged?.Invoke(this, EventArgs.Empty);
            LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Camera Changed Position.", null, _loggingToken, false);
        }

        protected void FireOnCameraChangeFailed(ErrorCode errorCode, string errorMessage)
        {
            // Logged under the generic code but with the error flag set. No other generic entry in
            // this class sets that flag.
            OnLocalCameraChangeFailed?.Invoke(this, new VideoPlatformErrorEventArgs(errorCode, errorMessage));
            LogVideoEvent(GENERIC_LOG_EVENT, $"Publisher Camera Change Failed with Error Code [{errorCode}] Error Message [{errorMessage}].", null, _loggingToken, true);
        }

        protected void FireOnAudioLevelUpdated(float audioLevel)
        {
            // No log entry is written, and audioLevel is handed on unscaled.
            OnLocalAudioLevelUpdated?.Invoke(this, new LocalAudioLevelUpdatedEventArgs(audioLevel));
        }

        protected void FirePublisherOnStreamHasAudioChanged(bool hasAudio)
        {
            // One boolean selects between two events: true raises OnLocalAudioStarted and false
            // raises OnLocalAudioStopped. Both branches log under the generic code with no
            // payload.
            if (hasAudio)
            {
                OnLocalAudioStarted?.Invoke(this, EventArgs.Empty);
                LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Audio Started.", null, _loggingToken, false);
            }
            else
            {
                OnLocalAudioStopped?.Invoke(this, EventArgs.Empty);
                LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Audio Stopped.", null, _loggingToken, false);
            }
        }

        protected void FirePublisherOnStreamHasVideoChanged(string connectionId, bool hasVideo)
        {
            // Only the started branch passes the connection id to handlers. The stopped branch
            // raises OnLocalVideoStopped with EventArgs.Empty, so handlers never get an id for
            // video stopping.
            if (hasVideo)
            {
                OnLocalVideoStarted?.Invoke(this, new GenericLocalVideoEventArgs(connectionId));
                LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Video Started.", null, _loggingToken, false);
            }
            else
            {
                OnLocalVideoStopped?.Invoke(this, EventArgs.Empty);
                LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Video Stopped.", null, _loggingToken, false);
            }
        }

        protected void FirePublisherOnStreamVideoDimensionsChanged(int width, int height)
        {
            // Width and height are wrapped in VideoDimensions unchanged. Nothing here checks for
            // zero or negative sizes, so for example 640 and 480 reach both the handlers and the
            // log payload as that exact pair.
            var data = new LocalVideoDimensionsChangedEventArgs(new VideoDimensions(width, height));
            OnLocalVideoDimensionsChanged?.Invoke(this, data);
            LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Video Dimensions Changed.", data, _loggingToken, false);
        }

        protected void FirePublisherOnStreamVideoTypeChanged(VideoStreamType videoStreamType)
        {
            var data = new LocalVideoTypeChangedEventArgs(videoStreamType);
            OnLocalVideoTypeChanged?.Invoke(this, data);
            LogVideoEvent(GENERIC_LOG_EVENT, "Publisher Video Type Changed.", data, _loggingToken, false);
        }

        #endregion

        #region Remote Subscriber Callbacks

        protected void FireSubscriberOnConnected(string streamId, string connectionId, bool hasVideo, bool hasAudio, RemotePartyVideoData remoteParty)
        {
            // Builds the same shape of args as FireSessionOnStreamReceived, but raises
            // OnRemoteStreamConnected and logs under SUBSCRIBER_CONNECTED.
            var data = new RemoteVideoStreamReceivedEventArgs(remoteParty, new RemotePartyVideoConnectionInfo(streamId, connectionId, hasVideo, hasAudio));
            OnRemoteStreamConnected?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_CONNECTED, $"Subscriber Connected for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberSubscriberDisconnected(RemotePartyVideoData remoteParty)
        {
            // Raises no event and serializes the remote party itself as the payload.
            // FireSubscriberStreamDisconnected is the helper that raises
            // OnRemoteStreamDisconnected.
            LogVideoEvent(SUBSCRIBER_DISCONNECTED, $"Subscriber Disconnected for Remote Party [{remoteParty.userId}].", remoteParty, _loggingToken, false);
        }

        protected void FireSubscriberOnError(ErrorCode errorCode, string errorMessage)
        {
            var data = new VideoPlatformErrorEventArgs(errorCode, errorMessage);
            // Unlike session errors, every subscriber error code raises
            // OnRemoteStreamConnectFailed. The same args object also becomes the error-flagged log
            // payload.
            OnRemoteStreamConnectFailed?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_ERROR, $"Subscriber Error Code [{errorCode}] Error Message [{errorMessage}].", data, _loggingToken, true);
        }

        protected void FireSubscriberOnVideoDataReceived(RemotePartyVideoData remoteParty, string streamId, string connectionId)
        {
            // Raises the event and writes no log entry.
            OnRemoteStreamVideoDataReceived?.Invoke(this, new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId));
        }

        protected void FireSubscriberOnVideoDisabled(RemotePartyVideoData remoteParty, VideoReasonType reason)
        {
            // Handlers and the log each receive an args object built from the same party and
            // reason.
            var data = new RemotePartyVideoConnectionEventArgs(remoteParty, reason);
            OnRemoteStreamVideoDisabled?.Invoke(this, new RemotePartyVideoConnectionEventArgs(remoteParty, reason));
            LogVideoEvent(SUBSCRIBER_VIDEO_DISABLED, $"Subscriber Video Disabled for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnVideoDisableWarning(RemotePartyVideoData remoteParty, string streamId, string connectionId)
        {
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            OnRemoteStreamVideoDisableWarning?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_VIDEO_DISABLE_WARNING, $"Subscriber Video Disable Warning for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnVideoDisableWarningLifted(RemotePartyVideoData remoteParty, string streamId, string connectionId)
        {
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            OnRemoteStreamVideoDisableWarningLifted?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_VIDEO_DISABLE_WARNING_LIFTED, $"Subscriber Video Disable Warning Lifted for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnVideoEnabled(RemotePartyVideoData remoteParty, VideoReasonType reason)
        {
            var data = new RemotePartyVideoConnectionEventArgs(remoteParty, reason);
            OnRemoteStreamVideoEnabled?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_VIDEO_ENABLED, $"Subscriber Video Enabled for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnReconnected(string streamId, string connectionId, bool hasVideo, bool hasAudio, RemotePartyVideoData remoteParty)
        {
            var data = new RemoteVideoStreamReceivedEventArgs(remoteParty, new RemotePartyVideoConnectionInfo(streamId, connectionId, hasVideo, hasAudio));
            // Builds the same args as on connect, so handlers can treat a reconnect like a fresh
            // connection carrying the same stream and connection ids.
            OnRemoteStreamReconnected?.Invoke(this, data);
            LogVideoEvent(SUBSCRIBER_RECONNECTED, $"Subscriber Reconnected for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }


        protected void FireSubscriberStreamDisconnected(RemotePartyVideoData remoteParty, string streamId, string connectionId)
        {
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            OnRemoteStreamDisconnected?.Invoke(this, data);
            // Logged under the generic code, not SUBSCRIBER_DISCONNECTED, so a log filter keyed on
            // that code misses these entries.
            LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Disconnected for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnAudioLevelUpdated(RemotePartyVideoData remoteParty, float audioLevel)
        {
            // This helper and the two stats helpers below raise their events with the values
            // unchanged and write no log entry.
            OnRemoteStreamAudioLevelUpdated?.Invoke(this, new RemotePartyAudioLevelEventArgs(remoteParty, audioLevel));
        }

        protected void FireSubscriberOnAudioStats(RemotePartyVideoData remoteParty, RemotePartyAudioStats audioStats)
        {
            OnRemoteStreamAudioStats?.Invoke(this, new RemotePartyAudioStatsEventArgs(remoteParty, audioStats));
        }

        protected void FireSubscriberOnVideoStats(RemotePartyVideoData remoteParty, RemotePartyVideoStats videoStats)
        {
            OnRemoteStreamVideoStats?.Invoke(this, new RemotePartyVideoStatsEventArgs(remoteParty, videoStats));
        }

        protected void FireSubscriberOnStreamHasAudioChanged(RemotePartyVideoData remoteParty, string streamId, string connectionId, bool hasAudio)
        {
            // One args object serves both branches. hasAudio only chooses the event and the
            // message text, so started and stopped payloads have the same shape.
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            if (hasAudio)
            {
                OnRemoteAudioStarted?.Invoke(this, data);
                LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Audio Started for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
            }
            else
            {
                OnRemoteAudioStopped?.Invoke(this, data);
                LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Audio Stopped for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
            }
        }

        protected void FireSubscriberOnStreamHasVideoChanged(RemotePartyVideoData remoteParty, string streamId, string connectionId, bool hasVideo)
        {
            // Same pattern as the audio helper above: hasVideo picks OnRemoteVideoStarted or
            // OnRemoteVideoStopped, and both log under the generic code with the shared payload.
            var data = new GenericRemotePartyVideoInfoEventArgs(remoteParty, streamId, connectionId);
            if (hasVideo)
            {
                OnRemoteVideoStarted?.Invoke(this, data);
                LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Video Started for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
            }
            else
            {
                OnRemoteVideoStopped?.Invoke(this, data);
                LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Video Stopped for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
            }
        }

        protected void FireSubscriberOnStreamVideoDimensionsChanged(RemotePartyVideoData remoteParty, int width, int height)
        {
            // Width and height reach VideoDimensions unchanged, paired with the party so handlers
            // can tell which remote view changed.
            var data = new RemoteVideoDimensionsChangedEventArgs(remoteParty, new VideoDimensions(width, height));
            OnRemoteVideoDimensionsChanged?.Invoke(this, data);
            LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Video Dimensions Changed for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        protected void FireSubscriberOnStreamVideoTypeChanged(RemotePartyVideoData remoteParty, VideoStreamType videoStreamType)
        {
            // Logged under the generic code with the args as payload, matching the local
            // type-change helper.
            var data = new RemoteVideoTypeChangedEventArgs(remoteParty, videoStreamType);
            OnRemoteVideoTypeChanged?.Invoke(this, data);
            LogVideoEvent(GENERIC_LOG_EVENT, $"Subscriber Stream Video Type Changed for Remote Party [{remoteParty.userId}].", data, _loggingToken, false);
        }

        #endregion

        #endregion

        /// <summary>
        /// Because Invoke is called through ?., none of its arguments are evaluated when
        /// OnLoggingEvent has no handler. That skips the JSON serialization, the message prefix and
        /// the DateTime.UtcNow timestamp. A null msg_event gives a null payload rather than the
        /// JSON text null. The entry always carries _loggingToken and the isError flag as given.
        /// For example, session "abc" and "Session Reconnected." become "[abc] - Session
        /// Reconnected.".
        /// </summary>
        private void LogVideoEvent(string code, string msg, object msg_event, string token, bool isError)
        {
            OnLoggingEvent?.Invoke(this, new VideoLoggingInfoEventArgs(code, $"[{_sessionId}] - {msg}", msg_event == null ? null : JsonConvert.SerializeObject(msg_event), _loggingToken, isError, DateTime.UtcNow));
        }

        #endregion

        #region To be overridden by subclasses

        // stat video
        public abstract VideoDimensions GetRemotePartyVideoDimensions(RemotePartyVideoData remoteParty);

        // session
        public abstract void SessionOnResume();
        /// <summary>
        /// Pause and resume are left to implementations. This class keeps no SessionStatus field to
        /// track them.
        /// </summary>
        public abstract void SessionOnPause();

        // init platform
        public abstract void InitPlatform(string sessionId);

        // connect/disconnect
        public abstract void Connect(string sessionId, string userId, string sessionToken);
        /// <summary>
        /// Nothing in this class calls the abstract members. The order of InitPlatform, Connect and
        /// the publish calls is set by implementations and their callers, and implementations
        /// report outcomes through the protected Fire helpers.
        /// </summary>
        public abstract void Disconnect(string sessionId);

        // local video/audio
        public abstract void StartLocalVideo(string sessionId, BaseVideoView container);
        /// <summary>
        /// StartLocalVideo takes the view container but StopLocalVideo takes only the session id.
        /// This class does not store the container.
        /// </summary>
        public abstract void StopLocalVideo(string sessionId);
        /// <summary>
        /// Publish and unpublish come in video and audio pairs.
        /// FirePublisherOnStreamHasVideoChanged and FirePublisherOnStreamHasAudioChanged are the
        /// helpers that turn such state changes into events.
        /// </summary>
        public abstract void PublishVideo(string sessionId);
        public abstract void UnpublishVideo(string sessionId);
        public abstract void PublishAudio(string sessionId);
        public abstract void UnpublishAudio(string sessionId);
        public abstract void SwitchCamera(string sessionId);

        // audio output handling
        public abstract void EnableSpeakerphone();
        /// <summary>
        /// The audio routing calls take no session id, unlike every other operation here.
        /// </summary>
        public abstract void EnableHandset();

        // remote video/audio
        public abstract void StartRemotePartySIPAudio(string sessionId, string remoteUserId, string connectionId);
        public abstract void StopRemotePartySIPAudio(string sessionId, string remoteUserId, string connectionId);
        /// <summary>
        /// Remote parties are addressed by remoteUserId. The start and stop calls add a
        /// connectionId, while subscribe, unsubscribe and force-disconnect take the user id alone.
        /// </summary>
        public abstract void StartRemotePartyVideo(string sessionId, string remoteUserId, string connectionId, BaseVideoView container);
        public abstract void StopRemotePartyVideo(string sessionId, string remoteUserId, string connectionId);
        public abstract void SubscribeRemotePartyVideo(string sessionId, string remoteUserId);
        public abstract void UnsubscribeRemotePartyVideo(string sessionId, string remoteUserId);
        public abstract void ForceDisconnectRemoteParty(string sessionId, string remoteUserId);

        // session signals
        public abstract void MuteRemoteParty(string sessionId, string remoteUserId);
        /// <summary>
        /// An outgoing signal carries a type and a data string. Incoming signals reach callers
        /// through FireSessionOnSignalReceived and OnSessionSignalReceived.
        /// </summary>
        public abstract void SessionSignal(string sessionId, string remoteUserId, string type, string data);

        #endregion
    }
}
