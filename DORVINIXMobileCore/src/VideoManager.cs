/*
 * Wraps one video-session service in a process-wide singleton. It tracks which participant's
 * stream is drawn in which view and re-raises the service's callbacks as its own events.
 * InitPlatform creates the service and wires every callback; when the platform reports ready, the
 * manager connects with the local user id. Connection, stream and signal callbacks then keep a
 * list of participant entries current, each holding a user id, a platform connection id, a SIP
 * connection id and a view. A remote stream that arrives before its view exists is held per user
 * until InitializeRemoteUser supplies one. Public calls such as StartVideo, MuteAudio, SwapVideo,
 * Pause and Disconnect drive the service and send media signals that peers turn back into remote
 * audio and video events, while DestroyPlatform drops all subscribers and unwires the service.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Mobile.Util.Common.Logging;
using System.Linq;
using Xamarin.Vonage.Android;
using DORVINIX.Mobile.DataObjects;
using Mobile.Util.Android.Cloned;

namespace DORVINIX.Mobile.Core
{
	/// <summary>
	/// The constructor is private, so Instance is the only way to get this object, and all call
	/// state below is shared by every caller; it holds a single SessionID at a time.
	/// </summary>
	public sealed class VideoManager
	{
        public static readonly string VideoPlatformVersion = "2.20.1";

        private const string SIGNAL_TYPE_MODERATOR = "";
		/// <summary>
		/// Signal type attached to every media message this class sends (start/stop video,
		/// mute/unmute audio); incoming signals are dispatched on their data only, not on this
		/// type.
		/// </summary>
		public const string SIGNAL_TYPE_MEDIA = "Media";
		/// <summary>
		/// Control messages expected from a moderator; SignalReceivedHandler matches them exactly
		/// against the received signal data, so the text must match what the sender uses.
		/// </summary>
		private const string CONTROL_MSG_MODERATOR_MUTE = "<<ModeratorMute>>";
		private const string CONTROL_MSG_MODERATOR_UNMUTE = "<<ModeratorUnmute>>";
		private const string CONTROL_MSG_MODERATOR_DISCONNECT = "<<ModeratorDisconnect>>";
		private const string CONTROL_MSG_IGNORE_PROVIDER_DISCONNECT = "<<IgnoreProviderDisconnect>>";
		/// <summary>
		/// Media messages are both sent by this class when local audio or video changes and
		/// recognised on receipt, where they become remote audio or video events for the sender.
		/// </summary>
		public const string MEDIA_MSG_UNMUTE_AUDIO = "<<UnmuteAudio>>";
		public const string MEDIA_MSG_MUTE_AUDIO = "<<MuteAudio>>";
		private const string MEDIA_MSG_START_VIDEO = "<<StartVideo>>";
		private const string MEDIA_MSG_STOP_VIDEO = "<<StopVideo>>";
		/// <summary>
		/// On receipt of this message the manager asks the service for the sender's current
		/// dimensions and forwards them to size listeners.
		/// </summary>
		public const string MEDIA_MSG_VIDEO_DIMENSIONS_CHANGED = "<<VideoDimensionsChanged>>";

		/// <summary>
		/// Volatile so that the unlocked first check in Instance sees a fully built object written
		/// by another thread.
		/// </summary>
		private static volatile VideoManager _instance;
		/// <summary>
		/// Guards lazy creation in Instance and also serialises the whole of DestroyPlatform.
		/// </summary>
		private static readonly object SyncRoot = new object();

		/// <summary>
		/// Created in InitPlatform and set to null in DestroyPlatform; most public methods call it
		/// directly, so they expect InitPlatform to have run first.
		/// </summary>
		private BaseVideoService _service;
		/// <summary>
		/// Starts at INIT; InitPlatform acts only in INIT, Connect moves to CONNECTING,
		/// ConnectHandler and remote connections move to CONNECTED, Pause and Resume toggle PAUSED,
		/// and failures or disconnects move to DISCONNECTED unless still INIT.
		/// </summary>
		private VideoState _videoState;

		/// <summary>
		/// Local sink id set by StartLocalVideoHandler and cleared by StopLocalVideoHandler and
		/// DestroyPlatform; PublishingVideo is true exactly while it is non-empty.
		/// </summary>
		private string _localVideoConnectionId;

		/// <summary>
		/// One entry per participant, matched by UserId with List.Find, so the first match wins.
		/// The local entry comes from SetLocalVideoView, remote ones from
		/// RemoteConnectionReceivedHandler. An entry holds platform and SIP connection ids
		/// independently and is removed only when both are null after a dropped connection.
		/// </summary>
		private List<ParticipantVideo> _videoViews = new List<ParticipantVideo>();

		/// <summary>
		/// Holds the latest stream-received event for a remote user whose entry has no view yet.
		/// InitializeRemoteUser replays and removes it, a non-SIP stream drop removes it, and
		/// InitPlatform and DestroyPlatform clear it.
		/// </summary>
		private Dictionary<string, RemoteVideoStreamReceivedEventArgs> _remoteParticipantStreamReceivedDictionary = new Dictionary<string, RemoteVideoStreamReceivedEventArgs>();

		/// <summary>
		/// Set by SetLocalVideoView; it separates the local entry from remote ones and is passed to
		/// Connect when the platform becomes ready.
		/// </summary>
		private string _localUserId;

		/// <summary>
		/// Follows the service's audio publish and unpublish callbacks, not the MuteAudio and
		/// UnmuteAudio calls themselves, so it changes only once the service confirms.
		/// </summary>
		private bool _publishingAudio;

		#region Constructor
		/// <summary>
		/// Starts in INIT with audio not published; the list and queue are already created by their
		/// field initialisers.
		/// </summary>
		private VideoManager()
		{
			this._videoState = VideoState.INIT;
			this._publishingAudio = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Double-checked lock: the outer test avoids locking once the instance exists, and the
		/// inner test stops two threads that both saw null from creating two instances.
		/// </summary>
		public static VideoManager Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (SyncRoot)
					{
						if (_instance == null)
						{
							_instance = new VideoManager();
						}
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// The public setter writes the state directly, and Connect, Pause, Resume and InitPlatform
		/// then act on whatever value it holds.
		/// </summary>
		public VideoState VideoState
		{
			get
			{
				return this._videoState;
			}
			set
			{
				this._videoState = value;
			}
		}

		/// <summary>
		/// Set by InitPlatform and cleared by DestroyPlatform; while it is empty, MuteAudio,
		/// UnmuteAudio and Connect do nothing, and Disconnect only raises the disconnected event.
		/// </summary>
		public string SessionID { get; set; }

		public string SessionToken { get; set;}

		/// <summary>
		/// Derived on each read from the local user's entry; null before SetLocalVideoView or after
		/// DestroyPlatform empties the list. StartVideo, StopLocalVideo, Pause and Resume all key
		/// off it.
		/// </summary>
		public BaseVideoView LocalVideoView {
			get { 
				BaseVideoView bvv = null;

				if (_videoViews != null) {
					ParticipantVideo pv = _videoViews.Find (v => v.UserId == _localUserId);
					if (pv != null) {
						bvv = pv.VideoView;
					}
				}

				return bvv;
			}
		}

		/// <summary>
		/// Example: after StartLocalVideoHandler receives sink id "s1" this returns true;
		/// StopLocalVideoHandler then resets it to false.
		/// </summary>
		public bool PublishingVideo { get { return !string.IsNullOrEmpty(_localVideoConnectionId); } }

		public bool PublishingAudio { get { return _publishingAudio; } }
		#endregion

		#region Events
		/// <summary>
		/// Events re-raised from service callbacks and from received signals; DestroyPlatform sets
		/// every one to null, so subscribers must attach again after each destroy.
		/// </summary>
		public event EventHandler<VideoLoggingInfoEventArgs> OnLoggingEvent;
		public event EventHandler OnPlatformReady;
		public event EventHandler<UserEventArgs> OnSessionConnected;
		public event EventHandler<VideoPlatformErrorEventArgs> OnSessionConnectionFailed;
		public event EventHandler<SessionDisconnectedEventArgs> OnSessionDisconnected;
		public event EventHandler OnSessionReconnecting;
		public event EventHandler OnSessionReconnected;
		public event EventHandler<RemoteUserConnectedEventArgs> OnRemoteUserConnected;
		public event EventHandler<RemoteUserEventArgs> OnRemoteUserDisconnected;
		public event EventHandler<UserEventArgs> OnRemoteUserSIPDisconnected;
		public event EventHandler OnLocalVideoStarted;
		public event EventHandler OnLocalVideoStopped;
		public event EventHandler OnLocalAudioStarted;
		public event EventHandler OnLocalAudioStopped;
		public event EventHandler OnModeratorMute;
		public event EventHandler OnModeratorUnmute;
		public event EventHandler OnModeratorDrop;
		public event EventHandler OnIgnoreProviderDisconnect;
		public event EventHandler<RemoteUserEventArgs> OnRemoteVideoStarted;
		public event EventHandler<RemoteUserEventArgs> OnRemoteVideoStopped;
		public event EventHandler<RemoteUserEventArgs> OnRemoteAudioStarted;
		public event EventHandler<RemoteUserEventArgs> OnRemoteAudioStopped;
		public event EventHandler<RemoteVideoSizeChangedEventArgs> OnRemoteVideoSizeChanged;
		public event EventHandler<RemoteUserEventArgs> OnVideoSwapComplete;
		public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteVideoEnabled;
		public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteVideoDisabled;
		public event EventHandler<MediaIssueEventArgs> OnMediaIssueNetworkProblem;
		public event EventHandler OnStartedMeasuringStats;
		public event EventHandler OnStoppedMeasuringStats;
		#endregion

		#region Event Invokers
		/// <summary>
		/// Reads the invocation list only to log how many subscribers will be told; with none the
		/// count is 0 and nothing is raised.
		/// </summary>
		private void FireOnPlatformReady()
		{
			var invList = OnPlatformReady != null ? OnPlatformReady.GetInvocationList() : new Delegate[0];
			Logger.Instance.Debug("platform ready invocation list count = {0}", invList.Length);

			if (OnPlatformReady != null)
			{
				OnPlatformReady(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each invoker checks for subscribers first, because raising a null event delegate would
		/// throw.
		/// </summary>
		private void FireOnSessionConnected(string userId)
		{
			if (OnSessionConnected != null)
			{
				OnSessionConnected(this, new UserEventArgs(userId));
			}
		}

		private void FireOnSessionConnectionFailed(VideoPlatformErrorEventArgs error)
		{
			if (OnSessionConnectionFailed != null)
			{
				OnSessionConnectionFailed(this, error);
			}
		}

		private void FireOnSessionDisconnected(bool willReconnect)
		{
			if (OnSessionDisconnected != null)
			{
				OnSessionDisconnected(this, new SessionDisconnectedEventArgs(willReconnect));
			}
		}

		private void FireOnSessionReconnecting()
		{
			if (OnSessionReconnecting != null)
			{
				OnSessionReconnecting(this, EventArgs.Empty);
			}
		}

		private void FireOnSessionReconnected()
		{
			if (OnSessionReconnected != null)
			{
				OnSessionReconnected(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the connection event, then the video and audio started events only for flags that
		/// are true. RemoteConnectionReceivedHandler passes false for both, so from that path only
		/// the connection event fires.
		/// </summary>
		private void FireOnRemoteUserConnected(RemotePartyVideoData remotePartyVideoData, bool publishingVideo, bool publishingAudio, bool multipleConnections)
		{
			if (OnRemoteUserConnected != null)
			{
				OnRemoteUserConnected(this, new RemoteUserConnectedEventArgs(remotePartyVideoData, publishingVideo, publishingAudio, multipleConnections));
			}

			if (OnRemoteVideoStarted != null && publishingVideo)
			{
				OnRemoteVideoStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
			}

			if (OnRemoteAudioStarted != null && publishingAudio)
			{
				OnRemoteAudioStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}

		private void FireOnRemoteUserDisconnected(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnRemoteUserDisconnected != null)
			{
				OnRemoteUserDisconnected(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}

		private void FireOnRemoteUserSIPDisconnected(string userId)
		{
			if (OnRemoteUserSIPDisconnected != null)
			{
				OnRemoteUserSIPDisconnected(this, new UserEventArgs(userId));
			}
		}

		private void FireOnLocalVideoStarted()
		{
			if (OnLocalVideoStarted != null)
			{
				OnLocalVideoStarted(this, EventArgs.Empty);
			}
		}

		private void FireOnLocalVideoStopped()
		{
			if (OnLocalVideoStopped != null)
			{
				OnLocalVideoStopped(this, EventArgs.Empty);
			}
		}

		private void FireOnLocalAudioStarted()
		{
			if (OnLocalAudioStarted != null)
			{
				OnLocalAudioStarted(this, EventArgs.Empty);
			}
		}

		private void FireOnLocalAudioStopped()
		{
			if (OnLocalAudioStopped != null)
			{
				OnLocalAudioStopped(this, EventArgs.Empty);
			}
		}

		private void FireOnRemoteVideoStarted(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnRemoteVideoStarted != null)
			{
				OnRemoteVideoStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}

		private void FireOnRemoteVideoStopped(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnRemoteVideoStopped != null)
			{
				OnRemoteVideoStopped(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}

		private void FireOnRemoteAudioStarted(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnRemoteAudioStarted != null)
			{
				OnRemoteAudioStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}

		private void FireOnRemoteAudioStopped(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnRemoteAudioStopped != null)
			{
				OnRemoteAudioStopped(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}
		
		private void FireOnModeratorMute()
		{
			if (OnModeratorMute != null)
			{
				OnModeratorMute(this, EventArgs.Empty);
			}
		}

		private void FireOnModeratorUnmute()
		{
			if (OnModeratorUnmute != null)
			{
				OnModeratorUnmute(this, EventArgs.Empty);
			}
		}

		private void FireOnModeratorDrop()
		{
			if (OnModeratorDrop != null)
			{
				OnModeratorDrop(this, EventArgs.Empty);
			}
		}

		private void FireOnIgnoreProviderDisconnect()
		{
			if (OnIgnoreProviderDisconnect != null)
			{
				OnIgnoreProviderDisconnect(this, EventArgs.Empty);
			}
		}

		private void FireOnRemoteVideoSizeChanged(RemotePartyVideoData remotePartyVideoData, int width, int height)
		{
			if (OnRemoteVideoSizeChanged != null)
			{
				OnRemoteVideoSizeChanged(this, new RemoteVideoSizeChangedEventArgs(remotePartyVideoData, width, height));
			}
		}

		/// <summary>
		/// Skips the event when the user id is null, which happens when SwapVideo is given a null
		/// source or target id.
		/// </summary>
		private void FireOnVideoSwapComplete(RemotePartyVideoData remotePartyVideoData)
		{
			if (OnVideoSwapComplete != null && remotePartyVideoData.userId != null)
			{
				OnVideoSwapComplete(this, new RemoteUserEventArgs(remotePartyVideoData));
			}
		}



		private void FireOnRemoteVideoEnabled(RemotePartyVideoConnectionEventArgs remotePartyVideoConnectionData)
		{
			if (OnRemoteVideoEnabled != null)
			{
				OnRemoteVideoEnabled(this, remotePartyVideoConnectionData);
			}
		}

		private void FireOnRemoteVideoDisabled(RemotePartyVideoConnectionEventArgs remotePartyVideoConnectionData)
		{
			if (OnRemoteVideoDisabled != null)
			{
				OnRemoteVideoDisabled(this, remotePartyVideoConnectionData);
			}
		}

		/// <summary>
		/// issueStarted true marks the start of a problem and false its end, so subscribers can
		/// pair the two calls for the same user and issue type.
		/// </summary>
		private void FireOnMediaIssueNetworkProblem(RemotePartyVideoData remotePartyVideoData, MediaIssueType mediaType, bool issueStarted)
		{
			if (OnMediaIssueNetworkProblem != null)
			{
				OnMediaIssueNetworkProblem(this, new MediaIssueEventArgs(remotePartyVideoData, mediaType, issueStarted));
			}
		}

		private void FireOnStartedMeasuringStats()
		{
			if (OnStartedMeasuringStats != null)
			{
				OnStartedMeasuringStats(this, EventArgs.Empty);
			}
		}

		private void FireOnStoppedMeasuringStats()
		{
			if (OnStoppedMeasuringStats != null)
			{
				OnStoppedMeasuringStats(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Callback Handlers
		/// <summary>
		/// Records the SIP connection id on the entry and on its view if one exists, then starts
		/// SIP audio. Unlike video, this path needs no view, so SIP audio can start before
		/// InitializeRemoteUser runs.
		/// </summary>
		private void SetupRemoteSIPAudio(ParticipantVideo rpv, RemoteVideoStreamReceivedEventArgs args)
		{
			Logger.Instance.Info("VideoManager: SetupRemoteSIPAudio - UserId[{0}].", args.RemotePartyVideoData.userId);

            rpv.SIPConnectionId = args.RemotePartyConnectionInfo.ConnectionId;

            if (rpv.VideoView != null)
            {
                rpv.VideoView.SIPConnectionId = rpv.SIPConnectionId;
            }

			_service.StartRemotePartySIPAudio(this.SessionID, args.RemotePartyVideoData.userId, args.RemotePartyConnectionInfo.ConnectionId);
		}

		/// <summary>
		/// Stops SIP audio first, then clears the SIP id on the entry and its view; the platform
		/// video connection id is left as it is.
		/// </summary>
		private void CleanupRemoteSIPAudio(string userId, string connectionId)
		{
			Logger.Instance.Info("VideoManager: CleanupRemoteSIPAudio - UserId[{0}].", userId);

			_service.StopRemotePartySIPAudio(this.SessionID, userId, connectionId);

			ParticipantVideo pv = _videoViews.Find(x => x.UserId == userId);

			if (pv != null)
			{
				if (pv.VideoView != null)
				{
					pv.VideoView.SIPConnectionId = null;
				}

				pv.SIPConnectionId = null;
			}
		}

		/// <summary>
		/// Stops local video and signals the stop only when a local view exists and a service is
		/// set; the completion handler runs in every case, straight after the stop request.
		/// </summary>
		private void StopLocalVideo(Action completionHandler = null)
		{
			if (this.LocalVideoView != null)
			{
				Logger.Instance.Info("VideoManager: StopLocalVideo - Stopping local video.");

				if (_service != null)
				{
					_service.StopLocalVideo(this.SessionID);
					// Tells peers the local video stopped; their SignalReceivedHandler turns the
					// message into a remote video stopped event.
					_service.SessionSignal(this.SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_STOP_VIDEO);
				}
			}

			if (completionHandler != null)
			{
				completionHandler();
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Rebinds a remote user's rendering to a new view, but only while that user is rendering
		/// into an existing view; otherwise the new view is not stored and nothing changes.
		/// </summary>
		public void ChangeRemoteVideoView(string userId, BaseVideoView view)
		{
			ParticipantVideo pv = _videoViews.Find(p => p.UserId == userId);
			if (pv != null)
			{
				if (pv.IsValidConnectionId && pv.VideoView != null)
				{
					Logger.Instance.Info("Stopping existing rendering to sink id {0} before rendering to new view.", pv.ConnectionId);
					// Rendering into the old view is stopped before the new view is attached, so
					// the same connection is not drawn into two views.
					_service.StopRemotePartyVideo(this.SessionID, pv.UserId, pv.ConnectionId);
				
					pv.VideoView = view;
					// Both ids are copied onto the new view so it carries the same platform and
					// SIP connection state as the entry.
					pv.VideoView.ConnectionId = pv.ConnectionId;
	                pv.VideoView.SIPConnectionId = pv.SIPConnectionId;
					_service.StartRemotePartyVideo(this.SessionID, pv.UserId, pv.ConnectionId, pv.VideoView);
				}
			}
			else
			{
				Logger.Instance.Warn("ChangeRemoteVideoView: Can't find user with id = {0}", userId);
			}
		}

		/// <summary>
		/// Starts rendering a remote stream into the entry's view, using the stream's connection id
		/// as the sink; without a sink id or a view only a log line is written.
		/// </summary>
		private void SetupRemoteVideo(ParticipantVideo rpv, RemoteVideoStreamReceivedEventArgs args)
		{
			Logger.Instance.Info("VideoManager: SetupRemoteVideo - UserId[{0}].", rpv.UserId);

			string sinkId = args.RemotePartyConnectionInfo.ConnectionId;

			if (!String.IsNullOrEmpty(sinkId) && rpv != null && rpv.VideoView != null)
			{
				// Example: an entry rendering sink "a" receives a stream with sink "b", so "a" is
				// stopped first and then "b" starts. If the sink is already "a", no stop is issued
				// and StartRemotePartyVideo is called again for "a".
				if (!String.IsNullOrEmpty(rpv.ConnectionId) && !rpv.ConnectionId.Equals(sinkId))
				{
					Logger.Instance.Info("Stopping existing rendering to sink id {0} before starting rendering to sink id {1}", rpv.ConnectionId, sinkId);
					_service.StopRemotePartyVideo(this.SessionID, rpv.UserId, rpv.ConnectionId);
				}

				rpv.ConnectionId = sinkId;
				rpv.VideoView.ConnectionId = rpv.ConnectionId;
                rpv.VideoView.SIPConnectionId = rpv.SIPConnectionId;

				_service.StartRemotePartyVideo(this.SessionID, rpv.UserId, rpv.ConnectionId, rpv.VideoView);
			}
			else 
			{
				Logger.Instance.Info("VideoManager: SetupRemoteVideo - Unable to start remote party video for UserdId[{0}], sinkId or video view is null");
			}
		}

		/// <summary>
		/// With a user id, stops that user's rendering and clears its connection ids but keeps the
		/// entry. With null, stops every remote entry that has a connection id and also blanks its
		/// UserId and view, so lookups by user id no longer match those entries.
		/// </summary>
		private void CleanupRemoteVideo(string userId = null)
		{
			if (userId != null)
			{
				Logger.Instance.Info("VideoManager: CleanupRemoteVideo - UserId[{0}].", userId);
			}
			else 
			{
				Logger.Instance.Info("VideoManager: CleanupRemoteVideo - All Remote Users.");
			}

			if (userId != null)
			{
				lock (_videoViews)
				{
					ParticipantVideo pv = _videoViews.Find(x => x.UserId == userId);

					if (pv != null && pv.VideoView != null)
					{
						_service.StopRemotePartyVideo(this.SessionID, pv.UserId, pv.ConnectionId);

						pv.VideoView.ConnectionId = null;
						pv.ConnectionId = null;
					}
				}
			}
			else 
			{
				lock (_videoViews)
                {
                    foreach (ParticipantVideo pv in _videoViews)
                    {
                        // The local user's entry is skipped, so local video is only affected
                        // through StopLocalVideo.
                        if (!String.IsNullOrWhiteSpace(pv.ConnectionId) && pv.UserId != _localUserId)
                        {
							_service.StopRemotePartyVideo(this.SessionID, pv.UserId, pv.ConnectionId); 

							if (pv.VideoView != null) 
							{
								pv.VideoView.ConnectionId = null;
							}

							pv.ConnectionId = null;
							pv.UserId = null;
							pv.VideoView = null;
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Acts only in INIT: stores the session id and token, creates the service, wires its
		/// callbacks and starts platform initialisation. The ready callback then calls Connect with
		/// whatever _localUserId holds at that moment, which SetLocalVideoView sets. In any other
		/// state it raises OnPlatformReady again so current subscribers learn the platform is up.
		/// </summary>
		public void InitPlatform(Context context, string sessionID, string apiKey, string sessionToken, string loggingToken)
		{
            if (this._videoState == VideoState.INIT)
            {
				Logger.Instance.Info("VideoManager: InitPlatform - SessionId[{0}], ApiKey[{1}]", sessionID, apiKey);

				// Drops stream events queued in a previous session so they cannot be replayed into
				// this one.
				this._remoteParticipantStreamReceivedDictionary.Clear();

				this.SessionID = sessionID;
				this.SessionToken = sessionToken;

				_service = new TokBoxVideoService(context, apiKey, loggingToken);
				_service.OnLoggingEvent += this.LogEventHandler;
				_service.OnVideoPlatformReady += this.VideoPlatformReadyHandler;
				_service.OnConnected += this.ConnectHandler;
				_service.OnConnectionFailed += this.ConnectFailedHandler;
				_service.OnDisconnected += this.DisconnectHandler;
				_service.OnReconnecting += this.ReconnectingHandler;
				_service.OnReconnected += this.ReconnectedHandler;
				_service.OnSessionSignalReceived += this.SignalReceivedHandler;
				_service.OnLocalVideoStarted += this.StartLocalVideoHandler;
				_service.OnLocalVideoStopped += this.StopLocalVideoHandler;
				_service.OnLocalAudioStarted += this.PublishAudioHandler;
				_service.OnLocalAudioStopped += this.UnpublishAudioHandler;
				_service.OnLocalVideoDimensionsChanged += this.LocalVideoDimensionsChanged;
				_service.OnRemoteConnectionReceived += this.RemoteConnectionReceivedHandler;
				_service.OnRemoteConnectionDropped += this.RemoteConnectionDroppedHandler;
				_service.OnRemoteStreamReceived += this.RemoteStreamReceivedHandler;
				_service.OnRemoteStreamDropped += this.RemoteStreamDroppedHandler;
                _service.OnRemoteStreamConnected += RemoteStreamConnected;
                _service.OnRemoteStreamReconnected += RemoteStreamReconnected;
                _service.OnRemoteStreamDisconnected += RemoteStreamDisconnected;
				_service.OnRemoteVideoStarted += RemoteStreamVideoStarted;
				_service.OnRemoteVideoStopped += RemoteStreamVideoStopped;
				_service.OnRemoteAudioStarted += RemoteStreamAudioStarted;
				_service.OnRemoteAudioStopped += RemoteStreamAudioStopped;
				_service.OnRemoteStreamVideoEnabled += this.RemoteStreamVideoEnabled;
				_service.OnRemoteStreamVideoDisabled += this.RemoteStreamVideoDisabled;
				_service.OnRemoteStreamVideoDisableWarning += this.RemoteStreamVideoDisableWarning;
				_service.OnRemoteStreamVideoDisableWarningLifted += this.RemoteStreamVideoDisableWarningLifted;
				_service.OnRemoteVideoDimensionsChanged += this.RemoteStreamVideoDimensionsChanged;

				// Called after every handler is attached, so callbacks raised during
				// initialisation already have a handler.
				_service.InitPlatform(sessionID);
            }
            else 
            {
				Logger.Instance.Info("VideoManager: InitPlatform - Platform already initialized.");
                this.FireOnPlatformReady();
            }
		}

		/// <summary>
		/// Under SyncRoot, sets every public event to null and unwires every service callback. If a
		/// service existed, it also resets the state to INIT with no session, no publishing and an
		/// empty participant list. The completion handler runs inside the lock, before the queued
		/// stream events are cleared.
		/// </summary>
		public void DestroyPlatform(Action completionHandler = null)
		{
			Logger.Instance.Debug("VideoManager: DestroyPlatform.");

			lock (VideoManager.SyncRoot)
			{
				OnLoggingEvent = null;
				OnPlatformReady = null;
				OnSessionConnected = null;
				OnSessionConnectionFailed = null;
				OnSessionDisconnected = null;
				OnSessionReconnecting = null;
				OnSessionReconnected = null;
				OnRemoteUserConnected = null;
				OnRemoteUserDisconnected = null;
				OnRemoteUserSIPDisconnected = null;
				OnLocalVideoStarted = null;
				OnLocalVideoStopped = null;
				OnLocalAudioStarted = null;
				OnLocalAudioStopped = null;
				OnModeratorMute = null;
				OnModeratorUnmute = null;
				OnModeratorDrop = null;
				OnIgnoreProviderDisconnect = null;
				OnRemoteVideoStarted = null;
				OnRemoteVideoStopped = null;
				OnRemoteAudioStarted = null;
				OnRemoteAudioStopped = null;
				OnRemoteVideoSizeChanged = null;
				OnVideoSwapComplete = null;
				OnRemoteVideoEnabled = null;
				OnRemoteVideoDisabled = null;
				OnMediaIssueNetworkProblem = null;
				OnStartedMeasuringStats = null;
				OnStoppedMeasuringStats = null;
				
				if (_service != null)
				{
					_service.OnLoggingEvent -= this.LogEventHandler;
					_service.OnVideoPlatformReady -= this.VideoPlatformReadyHandler;
					_service.OnConnected -= this.ConnectHandler;
					_service.OnConnectionFailed -= this.ConnectFailedHandler;
					_service.OnDisconnected -= this.DisconnectHandler;
					_service.OnReconnecting -= this.ReconnectingHandler;
					_service.OnReconnected -= this.ReconnectedHandler;
					_service.OnSessionSignalReceived -= this.SignalReceivedHandler;
					_service.OnLocalVideoStarted -= this.StartLocalVideoHandler;
					_service.OnLocalVideoStopped -= this.StopLocalVideoHandler;
					_service.OnLocalAudioStarted -= this.PublishAudioHandler;
					_service.OnLocalAudioStopped -= this.UnpublishAudioHandler;
					_service.OnLocalVideoDimensionsChanged -= this.LocalVideoDimensionsChanged;
					_service.OnRemoteConnectionReceived -= this.RemoteConnectionReceivedHandler;
					_service.OnRemoteConnectionDropped -= this.RemoteConnectionDroppedHandler;
					_service.OnRemoteStreamReceived -= this.RemoteStreamReceivedHandler;
					_service.OnRemoteStreamDropped -= this.RemoteStreamDroppedHandler;
					_service.OnRemoteStreamConnected -= RemoteStreamConnected;
					_service.OnRemoteStreamReconnected -= RemoteStreamReconnected;
					_service.OnRemoteStreamDisconnected -= RemoteStreamDisconnected;
					_service.OnRemoteVideoStarted -= RemoteStreamVideoStarted;
					_service.OnRemoteVideoStopped -= RemoteStreamVideoStopped;
					_service.OnRemoteAudioStarted -= RemoteStreamAudioStarted;
					_service.OnRemoteAudioStopped -= RemoteStreamAudioStopped;
					_service.OnRemoteStreamVideoEnabled -= this.RemoteStreamVideoEnabled;
					_service.OnRemoteStreamVideoDisabled -= this.RemoteStreamVideoDisabled;
					_service.OnRemoteStreamVideoDisableWarning -= this.RemoteStreamVideoDisableWarning;
					_service.OnRemoteStreamVideoDisableWarningLifted -= this.RemoteStreamVideoDisableWarningLifted;
					_service.OnRemoteVideoDimensionsChanged -= this.RemoteStreamVideoDimensionsChanged;
					// With the state back to INIT and no service held, a later InitPlatform goes
					// through full setup again.
					_service = null;
					_videoState = VideoState.INIT;
					SessionID = null;
					_localVideoConnectionId = null;
					_publishingAudio = false;
					_videoViews.Clear();
				}

				Logger.Instance.Info("VideoManager: Platform destroyed.");

				if (completionHandler != null) 
				{
					completionHandler();
				}

				this._remoteParticipantStreamReceivedDictionary.Clear();
            }
		}

		/// <summary>
		/// Records the local user id and binds its view. A new entry is created if none exists. If
		/// the local video is currently rendering, it is stopped and restarted on the new view.
		/// Otherwise the view is replaced and used by the next StartVideo.
		/// </summary>
		public void SetLocalVideoView(string localUserId, BaseVideoView localView)
		{
			Logger.Instance.Info("VideoManager: SetLocalVideoView.");
			_localUserId = localUserId;

			lock (this._videoViews)
			{
				ParticipantVideo pv = _videoViews.Find(v => v.UserId == _localUserId);

    			if (pv == null)
    			{
    				this._videoViews.Add(new ParticipantVideo { UserId = localUserId, VideoView = localView });
    			}
    			else if (pv.IsValidConnectionId) 
    			{
	    			// Stopped before reattaching so capture is not left rendering into the old
	    			// view.
	    			_service.StopLocalVideo(this.SessionID);

	    			pv.VideoView = localView;
	    			pv.VideoView.ConnectionId = pv.ConnectionId;
                    pv.VideoView.SIPConnectionId = pv.SIPConnectionId;
	    			_service.StartLocalVideo(this.SessionID, localView);

	    			Logger.Instance.Info("VideoManager: SetLocalVideoView - Local video restarted after setting local view.");
    			}
    			else 
    			{
    				pv.VideoView = localView;
    			}
			}
		}

		/// <summary>
		/// Reassigns an entry to a user and sink after a swap and restarts rendering on the entry's
		/// current view: local video when the new user is the local user, remote video otherwise.
		/// Rendering is skipped when IsValidConnectionId is false, and the completion event reports
		/// the view's own UserId rather than the entry's.
		/// </summary>
		private void InitVideoAfterSwap(ParticipantVideo pv, string newUserId, string newSinkId, bool mirrorVideo, string viewType)
		{
			Logger.Instance.Info("VideoManager: InitVideoAfterSwap - UserId[{0}] SinkId[{1}] ViewType[{2}].", newUserId, newSinkId, viewType);

			pv.UserId = newUserId;
			pv.ConnectionId = newSinkId;

			if (pv != null && pv.IsValidConnectionId)
			{
				pv.VideoView.ConnectionId = newSinkId;

				if (pv.UserId == this._localUserId)
				{
					_service.StartLocalVideo(this.SessionID, pv.VideoView);
				}
				else 
				{
					_service.StartRemotePartyVideo(this.SessionID, pv.UserId, pv.ConnectionId, pv.VideoView);
				}
			}
			else 
			{
				Logger.Instance.Info("VideoManager: InitVideoAfterSwap - Nothing to start rendering on {0} after swap.", viewType);
			}

			RemotePartyVideoData remotePartyVideoData = new RemotePartyVideoData();
			remotePartyVideoData.userId = pv.VideoView.UserId;
			FireOnVideoSwapComplete(remotePartyVideoData);
		}

		/// <summary>
		/// Exchanges what two views show. Example: source A renders sink a on V1 and target B
		/// renders sink b on V2. Both are stopped, the former A entry becomes B with sink b (still
		/// on V1), and the former B entry becomes A with sink a (on V2). If only one side is found,
		/// its stream moves to the other view. If neither is found, only the completion events
		/// fire.
		/// </summary>
		public void SwapVideo(string sourceUserId, BaseVideoView sourceView, bool sourceMirrored, string targetUserId, BaseVideoView targetView, bool targetMirrored)
		{
			Logger.Instance.Info("VideoManager: SwapVideo - SourceUserId[{0}] TargetUserId[{1}].", sourceUserId, targetUserId);

			ParticipantVideo source = sourceUserId == null ? null : _videoViews.Find(p => p.UserId == sourceUserId);
			ParticipantVideo target = targetUserId == null ? null : _videoViews.Find(p => p.UserId == targetUserId);

			string currTargetUserId = targetUserId;
			string currTargetSinkId = target == null ? null : target.ConnectionId;

			// The source's user and sink are captured up front because the first
			// InitVideoAfterSwap overwrites the source entry, and the target then needs those
			// original values.
			string currSourceUserId = sourceUserId;
			string currSourceSinkId = source == null ? null : source.ConnectionId;

			// can't find either, just finish the swap
			if (source == null && target == null) 
			{
				RemotePartyVideoData remotePartyVideoData = new RemotePartyVideoData();
				remotePartyVideoData.userId = sourceUserId;
				remotePartyVideoData.isSIP = false;
				FireOnVideoSwapComplete(remotePartyVideoData);

				remotePartyVideoData = new RemotePartyVideoData();
				remotePartyVideoData.userId = targetUserId;
				remotePartyVideoData.isSIP = false;
				FireOnVideoSwapComplete(remotePartyVideoData);

				return;
			}

			// stop source video rendering if its currently rendering before any further operations
			if (source != null && source.IsValidConnectionId)
			{
				// The local user's stream is stopped through StopLocalVideo, and a remote one by
				// user and connection id.
				if (source.UserId == this._localUserId)
				{
					_service.StopLocalVideo(this.SessionID);
				}
				else 
				{
					_service.StopRemotePartyVideo(this.SessionID, source.UserId, source.ConnectionId);
				}

				// Clearing the view's connection id leaves it idle until InitVideoAfterSwap
				// assigns the new sink.
				source.VideoView.ConnectionId = null;

				Logger.Instance.Info("VideoManager: SwapVideo - Remote rendering stopped for source.");
			}

			// stop target video rendering if its currently rendering before any further operations
			if (target != null && target.IsValidConnectionId)
			{
				if (target.UserId == this._localUserId)
				{
					_service.StopLocalVideo(this.SessionID);
				}
				else 
				{
					_service.StopRemotePartyVideo(this.SessionID, target.UserId, target.ConnectionId);
				}

				target.VideoView.ConnectionId = null;

				Logger.Instance.Info("VideoManager: SwapVideo - Remote rendering stopped for target.");
			}

			if (source != null)
			{
				// switched with nothing
				if (target == null) 
				{
					// Only the source exists: its stream moves onto the target view with its own
					// user and sink, and a second completion event covers the target id that had
					// no entry.
					source.VideoView = targetView;
	    			InitVideoAfterSwap(source, source.UserId, source.ConnectionId, sourceMirrored, "target");

					RemotePartyVideoData remotePartyVideoData = new RemotePartyVideoData();
					remotePartyVideoData.userId = targetUserId;
					remotePartyVideoData.isSIP = false;
					FireOnVideoSwapComplete(remotePartyVideoData);
				}
                // real switch
                else if (currTargetUserId != null)
                {
					// Both exist: the source entry keeps its view but takes the target's user and
					// sink.
					InitVideoAfterSwap(source, currTargetUserId, currTargetSinkId, targetMirrored, "source");
                }
			}

			if (target != null)
			{
				// switched with nothing
				if (source == null) 
				{
					target.VideoView = sourceView;
					InitVideoAfterSwap(target, target.UserId, target.ConnectionId, targetMirrored, "source");

					RemotePartyVideoData remotePartyVideoData = new RemotePartyVideoData();
					remotePartyVideoData.userId = sourceUserId;
					remotePartyVideoData.isSIP = false;
					FireOnVideoSwapComplete(remotePartyVideoData);
				}
				// real switch
				else if (currSourceUserId != null) 
				{
					InitVideoAfterSwap(target, currSourceUserId, currSourceSinkId, sourceMirrored, "target");
				}

				// After the swap, the target user's current dimensions, if the service has any, go
				// through the size-changed path so listeners get them without waiting for a new
				// change.
				RemotePartyVideoData remotePartyVideoDataInfo = new RemotePartyVideoData();
				remotePartyVideoDataInfo.userId = currTargetUserId;

				VideoDimensions videoDimensions = _service.GetRemotePartyVideoDimensions(remotePartyVideoDataInfo);

				if (videoDimensions != null)
				{
					RemoteStreamVideoDimensionsChanged(this, new RemoteVideoDimensionsChangedEventArgs(remotePartyVideoDataInfo, videoDimensions));
				}
			}
		}

		/// <summary>
		/// Binds a view to a remote user that already has an entry, then replays and discards any
		/// stream event queued while the entry had no view. For a user with no entry yet, the call
		/// is only logged and the view is not kept.
		/// </summary>
		public void InitializeRemoteUser(string userId, BaseVideoView view)
		{
			Logger.Instance.Info("VideoManager: InitializeRemoteUser - UserId[{0}].", userId);

			ParticipantVideo pv = _videoViews.Find(p => p.UserId == userId);
			if (pv != null)
			{
				pv.VideoView = view;

				if (this._remoteParticipantStreamReceivedDictionary.ContainsKey(userId))
				{
					// Replayed through the normal handler, which now sees a view and starts
					// rendering.
					this.RemoteStreamReceivedHandler(this, this._remoteParticipantStreamReceivedDictionary[userId]);
					this._remoteParticipantStreamReceivedDictionary.Remove(userId);
				}
			}
			else
			{
				Logger.Instance.Warn("VideoManager: InitializeRemoteUser - Can't find user with UserId[{0}].", userId);
			}
		}

		/// <summary>
		/// Requires a local view; starts local capture into it and signals peers, whose handler
		/// maps the message to a remote video started event. PublishingVideo turns true only once
		/// the service's start callback supplies a sink id.
		/// </summary>
		public void StartVideo()
		{
			if (this.LocalVideoView != null)
			{
				Logger.Instance.Info("VideoManager: StartVideo - Starting local video.");

				_service.StartLocalVideo(this.SessionID, this.LocalVideoView);
				_service.SessionSignal(this.SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_START_VIDEO);
			}
			else 
			{
				Logger.Instance.Info("VideoManager: StartVideo - Local video view not initialized.");
			}
		}

		/// <summary>
		/// Delegates to StopLocalVideo, so the completion handler runs even when there was no local
		/// view to stop.
		/// </summary>
		public void StopVideo(Action completionHandler = null)
		{
			Logger.Instance.Info("VideoManager: StopVideo - Stopping local video.");

			this.StopLocalVideo(completionHandler);
		}

		/// <summary>
		/// Asks the service to stop publishing audio and tells peers. PublishingAudio changes only
		/// when the service's unpublish callback arrives, and the call does nothing before
		/// InitPlatform or after DestroyPlatform.
		/// </summary>
		public void MuteAudio()
		{
			Logger.Instance.Info("VideoManager: MuteAudio.");

			if (!String.IsNullOrEmpty(this.SessionID) && _service != null)
			{
				_service.UnpublishAudio(this.SessionID);
				_service.SessionSignal(this.SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_MUTE_AUDIO);
			}
		}

		/// <summary>
		/// Mirror of MuteAudio: publishes audio, signals peers, and leaves PublishingAudio to the
		/// service's publish callback.
		/// </summary>
		public void UnmuteAudio()
		{
			Logger.Instance.Info("VideoManager: UnmuteAudio.");

			if (!String.IsNullOrEmpty(this.SessionID) && _service != null)
			{
                _service.PublishAudio(this.SessionID);
				_service.SessionSignal(this.SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_UNMUTE_AUDIO);
			}
		}

		/// <summary>
		/// Applied only while CONNECTED, so a call made before connecting or while PAUSED is
		/// ignored.
		/// </summary>
		public void EnableSpeakerphone()
		{
			Logger.Instance.Info("VideoManager: EnableSpeakerphone.");

			if (this._videoState == VideoState.CONNECTED && this._service != null)
			{
				_service.EnableSpeakerphone();
			}
		}
		public void SwitchCamera()
    	{
			Logger.Instance.Info("VideoManager: SwitchCamera.");
        	_service.SwitchCamera(this.SessionID);
    	}

    	public void StartMeasuringStats()
    	{
			Logger.Instance.Info("Starting statistics measuring...");
    	}

    	public void StopMeasuringStats()
    	{
			Logger.Instance.Info("Stopped measuring stats...");
    	}

		/// <summary>
		/// Starts a connection only when a session id exists and the state is neither CONNECTING
		/// nor CONNECTED, so repeated calls do not open a second connection. The state is set
		/// before the service call; if it were set afterwards, a synchronous ConnectHandler's
		/// CONNECTED would be overwritten.
		/// </summary>
		public void Connect(string userId) 
		{
			Logger.Instance.Info("VideoManager: Connect - VideoState[{0}], UserId[{1}].", this._videoState, userId);

            if (!String.IsNullOrEmpty(this.SessionID) && this._videoState != VideoState.CONNECTING &&
                this._videoState != VideoState.CONNECTED)
            {
                this._videoState = VideoState.CONNECTING;
				_service.Connect(this.SessionID, userId, this.SessionToken);
            }
		}

		/// <summary>
		/// With an open session, mutes, stops local video and tears down all remote rendering
		/// before asking the service to disconnect, and OnSessionDisconnected then comes from the
		/// service's callback. Otherwise the event is raised here with willReconnect false, so
		/// listeners get it either way. The completion handler runs right after the request, not
		/// after the disconnect is confirmed.
		/// </summary>
		public void Disconnect(Action completionHandler = null)
		{
			Logger.Instance.Debug("VideoManager: Disconnect videostate = " + _videoState.ToString());

			if (!string.IsNullOrEmpty(SessionID) && _videoState != VideoState.DISCONNECTED)
			{
				MuteAudio();
				StopVideo();
				this.CleanupRemoteVideo(null);

				_service.Disconnect(this.SessionID);		
			}
			else
			{
				FireOnSessionDisconnected(false);
			}

			if (completionHandler != null) 
			{
				completionHandler();
			}
		}

		/// <summary>
		/// Only from CONNECTED: stops local capture, marks the state PAUSED, unsubscribes each
		/// remote user that has a view (by the view's UserId), and pauses the service session last.
		/// </summary>
		public void Pause()
		{
			if (_videoState == VideoState.CONNECTED)
			{
				Logger.Instance.Info("VideoManager: Pause.");

				// Stop the local video
				if (this.LocalVideoView != null)
				{
					_service.StopLocalVideo(this.SessionID);
				}

				if (this._videoState != VideoState.INIT)
				{
					this._videoState = VideoState.PAUSED;
				}

				// Stop all the video subscriptions
				for (int i = 0; i < this._videoViews.Count; i++)
				{
					BaseVideoView view = this._videoViews[i].VideoView;

    				if (view != null && view.UserId != this._localUserId)
    				{
						this._service.UnsubscribeRemotePartyVideo(this.SessionID, view.UserId);
    				}
				}
				
				this._service.SessionOnPause();
			}
		}
		
		/// <summary>
		/// Only from PAUSED, reversing Pause: the service session resumes first, local video
		/// restarts only if the caller says it was published, the state returns to CONNECTED, and
		/// every remote view is subscribed again.
		/// </summary>
		public void Resume(bool isVideoPublished)
		{
			if (this._videoState == VideoState.PAUSED)
			{
				Logger.Instance.Info("VideoManager: Resume.");

				this._service.SessionOnResume();

				// If the local video was previously published, restart it
				if (this.LocalVideoView != null)
				{
					if (isVideoPublished) 
					{
						Logger.Instance.Info("VideoManager: Resume - Starting local video.");
						
						_service.StartLocalVideo(this.SessionID, this.LocalVideoView);
					}
				}

				this._videoState = VideoState.CONNECTED;

				// Start all the video subscriptions
				for (int i = 0; i < this._videoViews.Count; i++) 
				{	
					BaseVideoView view = this._videoViews[i].VideoView;

					if (view != null && view.UserId != this._localUserId) 
					{
						this._service.SubscribeRemotePartyVideo(this.SessionID, view.UserId);
					}
    			}
			}
		}

        /// <summary>
        /// Permission checks are delegated and do not depend on platform or session state.
        /// </summary>
        public bool CheckMicrophoneAccess(Context context)
        {
            return PermissionManager.CheckMicPermissionAccess(context);
        }

        public bool CheckCameraAccess(Context context)
        {
            return PermissionManager.CheckCameraPermissionAccess(context);
        }

        /// <summary>
        /// Classifies by parity: an even id such as 42 gives true and an odd id such as 7 gives
        /// false; IsDoctor returns the opposite.
        /// </summary>
        private bool IsPatient(long userId)
        {
            return ((userId % 2) == 0);
        }

        private bool IsDoctor(long userId)
        {
            return !IsPatient(userId);
        }

        #endregion

        #region Callback Handlers
        private void LogEventHandler(object sender, VideoLoggingInfoEventArgs e) 
		{
			if (OnLoggingEvent != null)
			{
				OnLoggingEvent(this, e);
			}
		}

		/// <summary>
		/// The connection starts automatically once the platform is ready, using the local user id
		/// recorded by SetLocalVideoView.
		/// </summary>
		private void VideoPlatformReadyHandler(object sender, EventArgs e)
		{
			Logger.Instance.Info("VideoManager: VideoPlatformReadyHandler - Calling Connect");
			this.Connect(this._localUserId);
		}

		public void ReconnectingHandler(Object sender, EventArgs e)
		{
			Logger.Instance.Info("VideoManager: ReconnectingHandler.");

			this.FireOnSessionReconnecting();
		}

		public void ReconnectedHandler(Object sender, EventArgs e)
		{
			Logger.Instance.Info("VideoManager: ReconnectedHandler.");

			this.FireOnSessionReconnected();
		}

		/// <summary>
		/// A QUALITY reason is reported as the end of a VIDEO_DISABLED media issue instead of an
		/// enabled event; any other reason is forwarded unchanged.
		/// </summary>
		public void RemoteStreamVideoEnabled(object sender, RemotePartyVideoConnectionEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoEnabled - UserId[{0}].", e.RemotePartyVideoData.userId);

			if (e.Reason == VideoReasonType.QUALITY)
			{
				this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_DISABLED, false);
			}
			else 
			{
               	this.FireOnRemoteVideoEnabled(e);	
			}
		}

		/// <summary>
		/// A QUALITY reason is reported as the start of a VIDEO_DISABLED media issue instead of a
		/// disabled event; any other reason is forwarded unchanged.
		/// </summary>
		public void RemoteStreamVideoDisabled(object sender, RemotePartyVideoConnectionEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoDisabled - UserId[{0}] Reason[{1}].", e.RemotePartyVideoData.userId, e.Reason);


			if (e.Reason == VideoReasonType.QUALITY)
			{
				this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_DISABLED, true);
			}
			else 
			{
               	this.FireOnRemoteVideoDisabled(e);	
			}
		}

        /// <summary>
        /// Raises one audio event and one video event, started or stopped according to the stream's
        /// HasAudio and HasVideo flags, so listeners get the full media state of the stream.
        /// </summary>
        public void RemoteStreamConnected(object sender, RemoteVideoStreamReceivedEventArgs e)
        {
            Logger.Instance.Info("VideoManager: RemoteStreamConnected - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyVideoData.isSIP);

            if (e.RemotePartyConnectionInfo.HasAudio)
            {
                FireOnRemoteAudioStarted(e.RemotePartyVideoData);
            }
            else 
            {
				FireOnRemoteAudioStopped(e.RemotePartyVideoData);
            }

            if (e.RemotePartyConnectionInfo.HasVideo)
            {
                FireOnRemoteVideoStarted(e.RemotePartyVideoData);
            }
            else
            {
                FireOnRemoteVideoStopped(e.RemotePartyVideoData);
            }
        }

        /// <summary>
        /// Same mapping as RemoteStreamConnected, applied after a stream reconnects.
        /// </summary>
        public void RemoteStreamReconnected(object sender, RemoteVideoStreamReceivedEventArgs e)
        {
			Logger.Instance.Info("VideoManager: RemoteStreamReconnected - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyVideoData.isSIP);

			if (e.RemotePartyConnectionInfo.HasAudio)
			{
				FireOnRemoteAudioStarted(e.RemotePartyVideoData);
			}
			else
			{
				FireOnRemoteAudioStopped(e.RemotePartyVideoData);
			}

			if (e.RemotePartyConnectionInfo.HasVideo)
			{
				FireOnRemoteVideoStarted(e.RemotePartyVideoData);
			}
			else
			{
				FireOnRemoteVideoStopped(e.RemotePartyVideoData);
			}
        }

        /// <summary>
        /// Only logged; no participant entry or rendering changes here.
        /// </summary>
        public void RemoteStreamDisconnected(object sender, GenericRemotePartyVideoInfoEventArgs e)
        {
			Logger.Instance.Info("VideoManager: RemoteStreamDisconnected - UserId[{0}].", e.RemotePartyVideoData.userId);
        }

		/// <summary>
		/// The warning and its lift map to the start and end of a VIDEO_QUALITY_WARNING media
		/// issue.
		/// </summary>
		public void RemoteStreamVideoDisableWarning(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoDisableWarning - UserId[{0}].", e.RemotePartyVideoData.userId);

			this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_QUALITY_WARNING, true);
		}

		public void RemoteStreamVideoDisableWarningLifted(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoDisableWarningLifted - UserId[{0}].", e.RemotePartyVideoData.userId);

			this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_QUALITY_WARNING, false);
		}

		/// <summary>
		/// Dispatches purely on the signal's data string. Moderator control messages act on the
		/// local session, while media messages describe the sender and become remote audio or video
		/// events carrying the sender's data.
		/// </summary>
		public void SignalReceivedHandler(object sender, SignalReceivedEventArgs e)
		{
			Logger.Instance.Info("VideoManager: SignalReceivedHandler - Received message from UserId[{0}] Message[{1}].", e.RemotePartyVideoData.userId, e.SignalInfo.Data);

            switch (e.SignalInfo.Data)
            {
				case CONTROL_MSG_MODERATOR_MUTE:
				{
		            // MuteAudio also sends the mute message, so peers see this user as muted too.
		            MuteAudio();
		            FireOnModeratorMute();

		            break;
				}

            case CONTROL_MSG_MODERATOR_UNMUTE:
                {
                    UnmuteAudio();
                    FireOnModeratorUnmute();

                    break;
                }

			case CONTROL_MSG_MODERATOR_DISCONNECT:
				{
                    // Disconnect runs before the drop event, so listeners see the session already
                    // tearing down.
                    Disconnect(null);
                    FireOnModeratorDrop();

                    break;
				}

			case CONTROL_MSG_IGNORE_PROVIDER_DISCONNECT:
				{
					FireOnIgnoreProviderDisconnect();

					break;
				}

			case MEDIA_MSG_UNMUTE_AUDIO:
				{
					RemoteStreamAudioStarted(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
					break;
				}

			case MEDIA_MSG_MUTE_AUDIO:
				{
					RemoteStreamAudioStopped(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
					break;
				}

			case MEDIA_MSG_START_VIDEO:
				{
					RemoteStreamVideoStarted(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
					break;
				}

			case MEDIA_MSG_STOP_VIDEO:
				{
					RemoteStreamVideoStopped(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
					break;
				}

			case MEDIA_MSG_VIDEO_DIMENSIONS_CHANGED:
				{
					// notify any external listeners about video dimension change

					VideoDimensions dimensions = this._service.GetRemotePartyVideoDimensions(e.RemotePartyVideoData);

					// If the service has no dimensions for the sender, nothing is raised.
					if (dimensions != null)
					{
						this.RemoteStreamVideoDimensionsChanged(this, new RemoteVideoDimensionsChangedEventArgs(e.RemotePartyVideoData, dimensions));
						return;
					}

					break;
				}

			// Unknown messages are logged and otherwise ignored.
			default:
				{
					Logger.Instance.Warn("VideoManager: SignalReceivedHandler - Received unsupported signal [{0}]", e.SignalInfo.Data);
					break;
				}
            }
		}

		/// <summary>
		/// The local preview's size change is reported through the same size-changed event as
		/// remote streams, tagged with the local user id, and only when a local entry exists.
		/// </summary>
		public void LocalVideoDimensionsChanged(object sender, LocalVideoDimensionsChangedEventArgs e)
		{
			Logger.Instance.Info("VideoManager: LocalVideoDimensionsChanged - UserId[{0}] has new Width[{1}] and new Height[{2}].", this._localUserId, e.Dimensions.Width, e.Dimensions.Height);


			ParticipantVideo pv = _videoViews.Find(v => this._localUserId.Equals(v.UserId));

			if (pv != null)
			{
				RemotePartyVideoData remotePartyVideoData = new RemotePartyVideoData();
				remotePartyVideoData.userId = pv.UserId;
				FireOnRemoteVideoSizeChanged(remotePartyVideoData, e.Dimensions.Width, e.Dimensions.Height);
			}
		}

		/// <summary>
		/// Forwarded only for users with an entry, so size reports for unknown or already removed
		/// users are dropped.
		/// </summary>
		public void RemoteStreamVideoDimensionsChanged(object sender, RemoteVideoDimensionsChangedEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoDimensionsChanged - UserId[{0}] has new Width[{1}] and new Height[{2}].", e.RemotePartyVideoData.userId, e.Dimensions.Width, e.Dimensions.Height);

			ParticipantVideo remotePartyVideo = _videoViews.Find(v => e.RemotePartyVideoData.userId.Equals(v.UserId));

			if (remotePartyVideo != null)
			{
                FireOnRemoteVideoSizeChanged(e.RemotePartyVideoData, e.Dimensions.Width, e.Dimensions.Height);
			}
		}

		/// <summary>
		/// Reached both from the service callback and from SignalReceivedHandler's media messages,
		/// so remote video state can change from either source.
		/// </summary>
		public void RemoteStreamVideoStarted(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoStarted - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

			this.FireOnRemoteVideoStarted(e.RemotePartyVideoData);
		}

		public void RemoteStreamVideoStopped(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamVideoStopped - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

			this.FireOnRemoteVideoStopped(e.RemotePartyVideoData);
		}

		public void RemoteStreamAudioStarted(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamAudioStarted - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            FireOnRemoteAudioStarted(e.RemotePartyVideoData);
		}

		public void RemoteStreamAudioStopped(object sender, GenericRemotePartyVideoInfoEventArgs e)
		{
			Logger.Instance.Info("VideoManager: RemoteStreamAudioStopped - UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

			this.FireOnRemoteAudioStopped(e.RemotePartyVideoData);
		}

		public void PublishVideoFailedHandler(object sender, VideoPlatformErrorEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: PublishVideoFailedHandler");
		}

		/// <summary>
		/// Any remote connection marks the session CONNECTED unless it is still INIT. The user's
		/// entry is created or updated, with the SIP flag choosing whether the id goes to
		/// SIPConnectionId or ConnectionId. A new entry has no view until InitializeRemoteUser.
		/// </summary>
		public void RemoteConnectionReceivedHandler(object sender, RemoteVideoConnectionEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: RemoteConnectionReceivedHandler - Connection received for UserId[{0}], Connection[{1}], MultipleConnection[{2}], isSIP[{3}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.MultipleConnections, e.RemotePartyVideoData.isSIP);

            if (_videoState != VideoState.INIT)
            {
                this._videoState = VideoState.CONNECTED;
            }

			ParticipantVideo pv = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);

			if (pv != null)
			{
				// update participant video info
				if (e.RemotePartyVideoData.isSIP)
				{
					pv.SIPConnectionId = e.ConnectionId;
				}
				else
				{
					pv.ConnectionId = e.ConnectionId;
				}
			}
			else
			{
				// create new participant video info and add to list (at this point, view isn't available)
				pv = new ParticipantVideo { UserId = e.RemotePartyVideoData.userId, ConnectionId = (e.RemotePartyVideoData.isSIP ? null : e.ConnectionId) , SIPConnectionId = (e.RemotePartyVideoData.isSIP ? e.ConnectionId : null) };
				this._videoViews.Add(pv);
			}

			if (!(e.MultipleConnections))
			{
				// Raised only when the event's MultipleConnections flag is false. The
				// multiple-connections argument is true when the entry holds both ids, for example
				// ConnectionId "c1" and SIPConnectionId "s1"; either id alone gives false.
				FireOnRemoteUserConnected(e.RemotePartyVideoData, false, false, (!String.IsNullOrWhiteSpace(pv.ConnectionId) && !String.IsNullOrWhiteSpace(pv.SIPConnectionId)));
			}
		}

		/// <summary>
		/// Ignores users with no entry and the local user. Otherwise clears only the dropped side
		/// (SIP or platform) and removes the entry once both sides are gone. It raises the
		/// disconnect event unless MultipleConnections is set, and raises the SIP disconnect for
		/// every SIP drop.
		/// </summary>
		public void RemoteConnectionDroppedHandler(object sender, RemoteVideoConnectionEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: RemoteConnectionDroppedHandler - Connection dropped for UserId[{0}], Connection[{1}], MultipleConnection[{2}], isSIP[{3}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.MultipleConnections, e.RemotePartyVideoData.isSIP);
			ParticipantVideo pv = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);

            if (pv != null && e.RemotePartyVideoData.userId != this._localUserId)
            {
				// Example: an entry with "c1" and "s1" loses its SIP side, so SIPConnectionId
				// becomes null while ConnectionId stays "c1" and the entry is kept.
				if (e.RemotePartyVideoData.isSIP)
				{
					this.CleanupRemoteSIPAudio(e.RemotePartyVideoData.userId, e.ConnectionId);
					pv.SIPConnectionId = null;
				}
				else 
				{
					this.CleanupRemoteVideo(e.RemotePartyVideoData.userId);
					pv.ConnectionId = null;
				}

				// require both SIP and platform connection to be null (ie, stream dropped)
				if (pv.ConnectionId == null && pv.SIPConnectionId == null)
				{
					_videoViews.Remove(pv); // clean up - stream completely dropped
				}

				// only show 'user disconnected' when multiple connections check is false
				if (!(e.MultipleConnections))
				{
					FireOnRemoteUserDisconnected(e.RemotePartyVideoData);
				}

				if (e.RemotePartyVideoData.isSIP)
				{
					FireOnRemoteUserSIPDisconnected(e.RemotePartyVideoData.userId);
				}
            }
            else 
            {
				Logger.Instance.Info("VideoManager: Ignoring disconnect event from patient device for UserId[{0}].", e.RemotePartyVideoData.userId);
            }
		}



    	/// <summary>
    	/// Runs under the list lock. SIP streams start audio at once; platform streams render if
    	/// the entry has a view, otherwise the event is queued per user and a newer event replaces
    	/// the older one. Streams for users without an entry are logged and dropped, so a
    	/// connection event must come before its stream.
    	/// </summary>
    	public void RemoteStreamReceivedHandler(object sender, RemoteVideoStreamReceivedEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Stream received for UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyVideoData.isSIP);

            lock (_videoViews)
			{
				ParticipantVideo pv = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);

				if (pv != null)
				{
					// setup rendering
					if (e.RemotePartyVideoData.isSIP)
					{
						SetupRemoteSIPAudio(pv, e);
					}
					else if (pv.VideoView != null) 
					{
						SetupRemoteVideo(pv, e);
					}
					else 
					{
		                if (this._remoteParticipantStreamReceivedDictionary.ContainsKey(e.RemotePartyVideoData.userId))
                		{
							Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Updating queued remote stream received event for user {0}", e.RemotePartyVideoData.userId);
		                    this._remoteParticipantStreamReceivedDictionary[e.RemotePartyVideoData.userId] = e;
                		}
						else 
		                {	
							Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Queuing remote stream received event for user {0}", e.RemotePartyVideoData.userId);
        		        	this._remoteParticipantStreamReceivedDictionary.Add(e.RemotePartyVideoData.userId, e);
                		}
					}
				}
				else
				{
					Logger.Instance.Warn("VideoManager: RemoteStreamReceivedHandler - Couldn't find remote UserId[{0}]..", e.RemotePartyVideoData.userId);
				}
			}
		}

		/// <summary>
		/// Non-SIP drops also discard any queued stream event, so a later InitializeRemoteUser
		/// cannot start rendering a stream that is gone.
		/// </summary>
		public void RemoteStreamDroppedHandler(object sender, GenericRemotePartyVideoInfoEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: RemoteStreamDroppedHandler - Stream dropped for remote UserId[{0}], Connection[{1}], isSIP[{2}].", e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);
			
			// clean up remote video/audio based on sip flag 
			if (e.RemotePartyVideoData.isSIP)
			{
				CleanupRemoteSIPAudio(e.RemotePartyVideoData.userId, e.ConnectionId);
			}
			else
			{
				this.CleanupRemoteVideo(e.RemotePartyVideoData.userId);

				if (this._remoteParticipantStreamReceivedDictionary.ContainsKey(e.RemotePartyVideoData.userId))
				{
					this._remoteParticipantStreamReceivedDictionary.Remove(e.RemotePartyVideoData.userId);
				}
			}
		}

		/// <summary>
		/// A non-null sink id becomes the local connection id, making PublishingVideo true, and is
		/// copied to the local entry; the started event fires even when the sink id is null.
		/// </summary>
		private void StartLocalVideoHandler(object sender, GenericLocalVideoEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: StartLocalVideoHandler");

			if (e.SinkId != null)
			{
				this._localVideoConnectionId = e.SinkId;

				ParticipantVideo pv = _videoViews.Find(v => v.UserId == _localUserId);

				if (pv != null)
				{
					pv.ConnectionId = this._localVideoConnectionId;
				}
			}
			else 
			{
				Logger.Instance.Warn("VideoManager: StartLocalVideoHandler - Sink ID is null!");
			}

			this.FireOnLocalVideoStarted();
		}

		/// <summary>
		/// Clears the local sink id and the local entry's connection id, so PublishingVideo turns
		/// false before the stopped event is raised.
		/// </summary>
		private void StopLocalVideoHandler(object sender, EventArgs e)
		{
			Logger.Instance.Info("VideoManager: StopLocalVideoHandler");

			this._localVideoConnectionId = null;

			ParticipantVideo pv = _videoViews.Find(v => v.UserId == _localUserId);

			if (pv != null)
			{
				pv.ConnectionId = null;
			}

			FireOnLocalVideoStopped();
		}

		/// <summary>
		/// Sets the flag before raising the event, so handlers already read the new PublishingAudio
		/// value.
		/// </summary>
		private void PublishAudioHandler(object sender, EventArgs e) 
		{
			Logger.Instance.Info("VideoManager: PublishAudioHandler");

			this._publishingAudio = true;
			
			this.FireOnLocalAudioStarted();
		}

		/// <summary>
		/// Clears the flag before raising the event, so handlers already read PublishingAudio as
		/// false.
		/// </summary>
		private void UnpublishAudioHandler(object sender, EventArgs e) 
		{
			Logger.Instance.Info("VideoManager: UnpublishAudioHandler");

			this._publishingAudio = false;

			FireOnLocalAudioStopped();
		}

		/// <summary>
		/// Sets CONNECTED and reports the local user id as the connected user.
		/// </summary>
		private void ConnectHandler(object sender, EventArgs e) 
		{
			Logger.Instance.Info("VideoManager: ConnectHandler");

			this._videoState = VideoState.CONNECTED;

			this.FireOnSessionConnected(this._localUserId);
		}

		/// <summary>
		/// Moves to DISCONNECTED unless still INIT, which lets a later Connect pass its state check
		/// and try again.
		/// </summary>
		private void ConnectFailedHandler(object sender, VideoPlatformErrorEventArgs e) 
		{
			Logger.Instance.Info("VideoManager: ConnectFailedHandler");

            if (_videoState != VideoState.INIT)
            {
                this._videoState = VideoState.DISCONNECTED;
            }

			this.FireOnSessionConnectionFailed(e);
		}

		/// <summary>
		/// Also resets PublishingAudio; willReconnect is always false from this path.
		/// </summary>
		private void DisconnectHandler(object sender, EventArgs e) 
		{
			Logger.Instance.Info("VideoManager: DisconnectHandler");

            if (_videoState != VideoState.INIT)
            {
                this._videoState = VideoState.DISCONNECTED;
            }

			this._publishingAudio = false;

			FireOnSessionDisconnected(false);
		}

		private void StartMeasuringStatsHandler(Object sender, EventArgs e)
        {
			this.FireOnStartedMeasuringStats();
        }

        private void StopMeasuringStatsHandler(Object sender, EventArgs e)
        {
			this.FireOnStoppedMeasuringStats();
        }
		#endregion
	}
}
