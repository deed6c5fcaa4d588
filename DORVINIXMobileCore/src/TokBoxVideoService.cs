/*
 * Adapts the OpenTok Android SDK to the BaseVideoService contract. It builds one session,
 * publishes a single local stream, subscribes to remote streams when asked, and re-raises SDK
 * callbacks as the base class's Fire… events. Remote parties are identified by a JSON
 * RemotePartyVideoData parsed from each connection's Data. Per-user dictionaries track
 * connections, streams and subscribers, and each user has one view container. The call order is
 * InitPlatform, then Connect, then the session's OnConnected callback, which marks the session
 * CONNECTED and publishes a muted publisher; until then, nearly every public media call does
 * nothing. The nested listener classes hold a back-reference and read and write the service's
 * private fields directly.
 */
using System;
using System.Collections.Generic;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Android.Content;
using Android.Views;
using Com.Opentok.Android;
using Session = Com.Opentok.Android.Session;
using Connection = Com.Opentok.Android.Connection;
using OpentokErrorDomain = Com.Opentok.Android.OpentokError.Domain;
using OpentokErrorCode = Com.Opentok.Android.OpentokError.ErrorCode;

namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// All fields below are shared with the nested listener classes, which change them from SDK
    /// callbacks, so an edit to one path must keep the others consistent.
    /// </summary>
    internal sealed class TokBoxVideoService : BaseVideoService
    {
    	/// <summary>
    	/// Android context used to build the session, the publisher and every subscriber.
    	/// </summary>
    	private Context _context;
        /// <summary>
        /// Stays null until InitPlatform runs; ValidateConnectedSession and the lifecycle forwards
        /// treat null as "nothing to do".
        /// </summary>
        private Session _session;

        /// <summary>
        /// Set only by StartLocalVideo; the publisher view is taken out of it by StopLocalVideo and
        /// by the publisher's OnStreamDestroyed callback.
        /// </summary>
        private BaseVideoView _publisherContainer;
        /// <summary>
        /// Created in the session listener's OnConnected. Cleared by Disconnect, by the publisher's
        /// OnError, and by OnStreamDestroyed when a container was set.
        /// </summary>
        private Publisher _publisher;
        /// <summary>
        /// Set by the publisher's OnStreamCreated. The stream-property callbacks compare stream ids
        /// against it to tell the local stream from remote ones.
        /// </summary>
        private Com.Opentok.Android.Stream _publisherStream;

		/// <summary>
		/// userId → connectionId → Connection. One user can hold several connections, and the
		/// per-user count drives the "more connections" flags passed to the connection events.
		/// </summary>
		private Dictionary<string, Dictionary<string, Connection>> _remoteConnections;
        /// <summary>
        /// userId → streamId → Stream. OnStreamReceived fills it and OnStreamDropped prunes it;
        /// MergeResources ORs flags across a user's inner dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, Com.Opentok.Android.Stream>> _remoteStreams;

        /// <summary>
        /// One view container per remote user, so a second StartRemotePartyVideo for the same user
        /// replaces the first container.
        /// </summary>
        private Dictionary<string, BaseVideoView> _subscriberContainers;
        /// <summary>
        /// userId → streamId → Subscriber. DestroyRemotePartySubscriber removes entries but leaves
        /// a user's inner dictionary in place, even when it is empty.
        /// </summary>
        private Dictionary<string, Dictionary<string, Subscriber>> _subscribers;

        /// <summary>
        /// Becomes CONNECTING in Connect, CONNECTED only in the session OnConnected callback, and
        /// DISCONNECTED in Disconnect or OnDisconnected; reconnection callbacks leave it unchanged.
        /// </summary>
        private SessionStatus _sessionStatus;

        /// <summary>
        /// No session is built here, so InitPlatform must run before Connect. The tracking
        /// dictionaries stay null until Connect creates them.
        /// </summary>
        public TokBoxVideoService(Context context, string apiKey, string loggingToken) : base(apiKey, loggingToken)
        {
        	_context = context;
            _session = null;
            _sessionStatus = SessionStatus.DISCONNECTED;
        }

        /// <summary>
        /// Forwards the host's resume to the SDK session; does nothing before InitPlatform.
        /// </summary>
        public override void SessionOnResume()
        {
            if (_session != null)
            {
                Logger.Instance.Info("Tokbox: SessionOnResume.");
                _session.OnResume();
            }
        }

        /// <summary>
        /// Forwards the host's pause to the SDK session; does nothing before InitPlatform.
        /// </summary>
        public override void SessionOnPause()
        {
            if (_session != null)
            {
                Logger.Instance.Info("Tokbox: SessionOnPause.");
                _session.OnPause();
            }
        }

        /// <summary>
        /// Builds the SDK session and registers all six session listeners before any Connect call,
        /// so no callback from the later connection is missed.
        /// </summary>
        public override void InitPlatform(string sessionId)
        {
            Logger.Instance.Info("Tokbox: InitPlatform - SessionId[{0}], API_KEY[{1}].", sessionId, _apiKey);

            _sessionId = sessionId;
            _session = new Session.Builder(_context, _apiKey, sessionId).Build();

            Logger.Instance.Info("Tokbox: InitPlatform - Setup Listeners.");

            _session.SetSessionListener(new MySessionListener(this));
            _session.SetReconnectionListener(new MyReconnectionListener(this));
            _session.SetConnectionListener(new MyConnectionListener(this));
            _session.SetSignalListener(new MySignalListener(this));
            _session.SetStreamPropertiesListener(new MyStreamPropertiesListener(this));
            _session.SetArchiveListener(new MyArchiveListener(this));

            Logger.Instance.Info("Tokbox: InitPlatform - Fire Video.");
			// Fired synchronously; at this point the session exists but no connection has been
			// attempted.
			FireOnVideoPlatformReady();
        }

        /// <summary>
        /// _session must already exist from InitPlatform. The SDK connects asynchronously, so the
        /// status stays CONNECTING and media calls keep failing their guard until the listener's
        /// OnConnected sets CONNECTED.
        /// </summary>
        public override void Connect(string sessionId, string userId, string sessionToken)
        {
        	Logger.Instance.Info("Tokbox: Connect[Session] - SessionId[{0}], UserId[{1}].", sessionId, userId);

        	_session.Connect(sessionToken);
        	_sessionStatus = SessionStatus.CONNECTING;
        	// The publisher fields are reset because OnConnected will create a new publisher for
        	// this connection.
        	_publisherContainer = null;
        	_publisher = null;
        	_publisherStream = null;

        	// Fresh dictionaries replace any left from a previous session, so stale users, streams
        	// and subscribers are dropped rather than merged.
        	_remoteConnections = new Dictionary<String, Dictionary<string, Connection>>();
        	_remoteStreams = new Dictionary<string, Dictionary<string, Com.Opentok.Android.Stream>>();

        	_subscriberContainers = new Dictionary<string, BaseVideoView>();
        	_subscribers = new Dictionary<string, Dictionary<string, Subscriber>>();
        }
        
        /// <summary>
        /// The publisher and the subscribers are unpublished, unsubscribed and destroyed, and the
        /// subscribers' views removed, before the disconnect while the session can still act on them.
        /// </summary>
        public override void Disconnect(string sessionId)
        {
        	// With no session the whole teardown is skipped, including the status change.
        	if (_session != null)
            {
	            if (_publisher != null)
	           	{
		            Logger.Instance.Info("Tokbox: Disconnect[Session] - Unsubscribing Publisher.");
		        	_session.Unpublish(_publisher);
		        	_publisher.Destroy();
		        	_publisher = null;
	        	}

	        	// Subscribers are unsubscribed and destroyed here, but their dictionary entries
	        	// remain until the maps are replaced further down.
	        	foreach (Dictionary<string, Subscriber> subscribers in _subscribers.Values)
	        	{
	        		foreach (Subscriber subscriber in subscribers.Values)
	        		{
	        			_session.Unsubscribe(subscriber);
	        			subscriber.Destroy();
	        		}
	        	}

	        	// Clearing each container drops the views of the subscribers just destroyed, so
	        	// none stay on screen.
	        	foreach (BaseVideoView container in _subscriberContainers.Values)
	        	{
	        		container.RemoveAllViews();
	        	}

	        	Logger.Instance.Info("Tokbox: Disconnect[Session] - Disconnecting Session.");
	        	// The SDK's OnDisconnected callback may arrive later and set DISCONNECTED again
	        	// and fire the disconnected event.
	        	_session.Disconnect();
	        	
	        	_publisherContainer = null;
	        	_publisher = null;
	        	_publisherStream = null;
	        	_remoteConnections = new Dictionary<string, Dictionary<string, Connection>>();
	        	_remoteStreams = new Dictionary<string, Dictionary<string, Com.Opentok.Android.Stream>>();
	        	_subscriberContainers = new Dictionary<string, BaseVideoView>();
	        	_subscribers = new Dictionary<string, Dictionary<string, Subscriber>>();
	        	// Setting DISCONNECTED here, without waiting for the callback, makes every guarded
	        	// public call a no-op at once.
	        	_sessionStatus = SessionStatus.DISCONNECTED;
        	}
        }

        /// <summary>
        /// Runs only when the session is connected, a publisher exists and its video is off. It
        /// then stores the container, adds the publisher view and turns video on. A second call
        /// while video is on is skipped entirely, so the view is never added twice.
        /// </summary>
        public override void StartLocalVideo(string sessionId, BaseVideoView container)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && !_publisher.PublishVideo)
            {
                Logger.Instance.Info("Tokbox: StartLocalVideo - Starting local video.");

                _publisherContainer = container;
                _publisherContainer.AddView(_publisher.View);

				// PublishVideo re-checks the same conditions, which still hold here, and flips the
				// publisher's video flag.
				PublishVideo(sessionId);
            }
        }
        
        /// <summary>
        /// The view is removed from the container StartLocalVideo set, if any, and only while video
        /// is on.
        /// </summary>
        public override void StopLocalVideo(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && _publisher.PublishVideo)
            {
                Logger.Instance.Info("Tokbox: StopLocalVideo - Stopping local video.");
                // The container may be null when video was turned on through PublishVideo alone,
                // so the removal is skipped in that case.
                _publisherContainer?.RemoveView(_publisher.View);

                // UnpublishVideo re-checks the same conditions and clears the publisher's video
                // flag.
                UnpublishVideo(sessionId);
            }
        }

        /// <summary>
        /// Turns on sending local video without touching any view. The else branch logs "already
        /// published" whenever any condition fails, including a disconnected session or a missing
        /// publisher.
        /// </summary>
        public override void PublishVideo(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && !_publisher.PublishVideo)
            {
                Logger.Instance.Info("Tokbox: PublishVideo - Publishing local video.");

                // Local stream changes that reach MyStreamPropertiesListener are recognised
                // through _publisherStream and forwarded as publisher events.
                _publisher.PublishVideo = true;
            }
            else
            {
                Logger.Instance.Info("Tokbox: PublishVideo - Local video already published.");
            }
        }

        /// <summary>
        /// Mirror of PublishVideo; the else branch likewise covers every failed condition, not only
        /// video that is already off.
        /// </summary>
        public override void UnpublishVideo(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && _publisher.PublishVideo)
            {
                Logger.Instance.Info("Tokbox: UnpublishVideo - Unpublishing local video.");

                _publisher.PublishVideo = false;
            }
            else
            {
                Logger.Instance.Info("Tokbox: UnpublishVideo - Local video already un-published.");
            }
        }

        /// <summary>
        /// Result arrives asynchronously through MyCameraListener as OnCameraChanged or
        /// OnCameraError.
        /// </summary>
        public override void SwitchCamera(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null)
            {
                Logger.Instance.Info("Tokbox: SwitchCamera - Cycling local camera.");

                _publisher.CycleCamera();
            }
        }

        /// <summary>
        /// The publisher starts muted (OnConnected sets PublishAudio to false), so local audio is
        /// sent only after this call.
        /// </summary>
        public override void PublishAudio(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && !_publisher.PublishAudio)
            {
                Logger.Instance.Info("Tokbox: PublishAudio - Un-Muting local audio.");

                _publisher.PublishAudio = true;
            }
            else
            {
                Logger.Instance.Info("Tokbox: PublishAudio - Local audio already un-muted.");
            }
        }

        /// <summary>
        /// Mirror of PublishAudio; the else branch logs for every failed condition.
        /// </summary>
        public override void UnpublishAudio(string sessionId)
        {
            if (ValidateConnectedSession(sessionId) && _publisher != null && _publisher.PublishAudio)
            {
                Logger.Instance.Info("Tokbox: UnpublishAudio - Muting local audio.");

                _publisher.PublishAudio = false;
            }
            else
            {
                Logger.Instance.Info("Tokbox: UnpublishAudio - Local audio already muted.");
            }
        }
        
        /// <summary>
        /// Switches the SDK's shared audio device and not the session, so it runs without the
        /// connected-session check.
        /// </summary>
        public override void EnableSpeakerphone()
        {
            Logger.Instance.Info("Tokbox: EnableSpeakerphone - Enabling local speakerphone.");

			Com.Opentok.Android.AudioDeviceManager.AudioDevice.SetOutputMode(Com.Opentok.Android.BaseAudioDevice.OutputMode.SpeakerPhone);
        }

        /// <summary>
        /// Same shared audio device as EnableSpeakerphone, switched back to the handset.
        /// </summary>
        public override void EnableHandset()
        {
            Logger.Instance.Info("Tokbox: EnableHandset - Enabling local handset.");

			Com.Opentok.Android.AudioDeviceManager.AudioDevice.SetOutputMode(Com.Opentok.Android.BaseAudioDevice.OutputMode.Handset);
        }

        /// <summary>
        /// Subscribes to each stored stream of the user whose connection id matches. No container
        /// is registered, so the subscriber's OnConnected proceeds only when the stream's data
        /// marks it SIP. Example: a user with streams on connections c1 and c2, called with c1,
        /// gets one new subscriber.
        /// </summary>
        public override void StartRemotePartySIPAudio(string sessionId, string remoteUserId, string connectionId)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._remoteStreams.ContainsKey(remoteUserId))
	            {
	                Logger.Instance.Info("Tokbox: StartRemotePartySIPAudio - Subscribing to SIP audio for remote UserId[" + remoteUserId + "], connectionId[" + connectionId + "]");

		            foreach (Com.Opentok.Android.Stream stream in _remoteStreams[remoteUserId].Values)
		            {
		            	// A repeat call for a stream already subscribed reaches Dictionary.Add
		            	// with an existing stream id inside CreateRemotePartySubscriber, which
		            	// throws ArgumentException; nothing in this method catches it.
		            	if (stream.Connection.ConnectionId == connectionId)
		            	{
			            	// Setup Subscriber Container			        
			            	CreateRemotePartySubscriber(remoteUserId, stream);
		            	}
		        	}
		    	}
		    	else
		    	{
		    		// An unknown user id is only logged; no event is raised.
		    		Logger.Instance.Warn("Tokbox: StartRemotePartySIPAudio - Unable to find remote user id " + remoteUserId);
		    	}
        	}
        }

        /// <summary>
        /// Requires the user to have a subscriber entry, then destroys the subscriber on the given
        /// connection and fires a merged audio event. The event carries null stream and connection
        /// ids because it describes the user as a whole.
        /// </summary>
        public override void StopRemotePartySIPAudio(string sessionId, string remoteUserId, string connectionId)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._subscribers.ContainsKey(remoteUserId))
	            {
	                Logger.Instance.Info("Tokbox: StopRemotePartySIPAudio - UnSubscribing from SIP audio for remote UserId[" + remoteUserId + "], connectionId[" + connectionId + "]");

		        	// Remove Subscriber Container		   	
	                DestroyRemotePartySubscriber(remoteUserId, connectionId);

					// Only userId is filled in; isSIP is then taken from the merge, and every
					// other field keeps its default.
					RemotePartyVideoData remoteParty = new RemotePartyVideoData();
	                remoteParty.userId = remoteUserId;

					// The merge reads _remoteStreams, which still holds the stream, so the
					// reported audio reflects what the party publishes, not what is still
					// subscribed. Example: the only stream has audio, so HasAudio stays true after
					// unsubscribing.
					MergedPartyResources merged = this.MergeResources(remoteParty);

	                remoteParty.isSIP = merged.IsSIP;

	                FireSubscriberOnStreamHasAudioChanged(remoteParty, null, null, merged.HasAudio);
	            }
		    	else
		    	{
		    		Logger.Instance.Warn("Tokbox: StopRemotePartySIPAudio - Unable to find remote user id " + remoteUserId);
		    	}
        	}
        }
        
        /// <summary>
        /// Registers the container before subscribing, because the subscriber's OnConnected looks
        /// the container up by user id to attach the view. It then subscribes to each stored stream
        /// of the user on the given connection.
        /// </summary>
        public override void StartRemotePartyVideo(string sessionId, string remoteUserId, string connectionId, BaseVideoView container)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._remoteStreams.ContainsKey(remoteUserId))
	            {
	                Logger.Instance.Info("Tokbox: StartRemotePartyVideo - Subscribing to video for remote UserId[" + remoteUserId + "], connectionId[" + connectionId + "]");

	            	// Setup Subscriber Container
		            
if (_subscriberContainers.ContainsKey(remoteUserId))
					{
			    		// Removing first lets the Add below succeed; Dictionary.Add throws when
			    		// the key already exists.
			    		_subscriberContainers.Remove(remoteUserId);
					}

		            _subscriberContainers.Add(remoteUserId, container);

		            // Only streams whose connection matches are subscribed; the user's streams on
		            // other connections are left alone.
		            foreach (Com.Opentok.Android.Stream stream in _remoteStreams[remoteUserId].Values)
		            {
		            	if (stream.Connection.ConnectionId == connectionId)
		            	{
			            	// Setup Subscriber Container
			            	CreateRemotePartySubscriber(remoteUserId, stream);
		            	}
		        	}
		    	}
		    	else
		    	{
		    		Logger.Instance.Warn("Tokbox: StartRemotePartyVideo - Unable to find remote user id " + remoteUserId);
		    	}
        	}
        }

        /// <summary>
        /// Clears and drops the user's container, destroys the subscriber on the given connection,
        /// then fires merged audio and video events for the user.
        /// </summary>
        public override void StopRemotePartyVideo(string sessionId, string remoteUserId, string connectionId)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._subscribers.ContainsKey(remoteUserId))
	            {
	                Logger.Instance.Info("Tokbox: StopRemotePartyVideo - Unsubscribing from video for remote UserId[" + remoteUserId + "], connectionId[" + connectionId + "]");

		        	// Remove Subscriber Container
		        	if (_subscriberContainers.ContainsKey(remoteUserId))
		            {
		                // RemoveAllViews clears every view in the user's container, including
		                // views of that user's subscribers on other connections.
		                _subscriberContainers[remoteUserId].RemoveAllViews();
		                _subscriberContainers.Remove(remoteUserId);
		            }
		       
		            // The destroy must follow the user-key check above, because
		            // DestroyRemotePartySubscriber indexes _subscribers[remoteUserId] directly.
		            DestroyRemotePartySubscriber(remoteUserId, connectionId);

					RemotePartyVideoData remoteParty = new RemotePartyVideoData();
	                remoteParty.userId = remoteUserId;

					MergedPartyResources merged = this.MergeResources(remoteParty);

	                remoteParty.isSIP = merged.IsSIP;

		            // As in StopRemotePartySIPAudio, the flags come from the user's published
		            // streams, so a party still publishing video reports HasVideo true.
		            FireSubscriberOnStreamHasAudioChanged(remoteParty, null, null, merged.HasAudio);
	                FireSubscriberOnStreamHasVideoChanged(remoteParty, null, null, merged.HasVideo);
		        }
		    	else
		    	{
		    		Logger.Instance.Warn("Tokbox: StopRemotePartyVideo - Unable to find remote user id " + remoteUserId);
		    	}
        	}
        }
        
        /// <summary>
        /// Turns on received video for every subscriber of the user, skipping SIP ones, which carry
        /// no video. A parse failure is logged for that subscriber only, and the loop carries on
        /// with the rest.
        /// </summary>
        public override void SubscribeRemotePartyVideo(string sessionId, string remoteUserId)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._subscribers.ContainsKey(remoteUserId))            	
	            {
	                Logger.Instance.Info("Tokbox: SubscribeRemotePartyVideo - Subscribing to video for remote UserId[" + remoteUserId + "]");

					foreach (Subscriber subscriber in _subscribers[remoteUserId].Values)
					{
						try
						{
							RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriber.Stream.Connection.Data);
	                		if (!remoteParty.isSIP)
	                		{
		                    	// This changes what this client receives, not what the remote
		                    	// party publishes.
		                    	subscriber.SubscribeToVideo = true;
	                		}
	                	}
	                	catch (Exception e)
	                	{
	        	        	Logger.Instance.Error(e, "Tokbox: SubscribeRemotePartyVideo - Unable to parse connection data");
	                	}
					}
	            }            
	            else
		    	{
		    		Logger.Instance.Warn("Tokbox: SubscribeRemotePartyVideo - Unable to find remote UserId " + remoteUserId);
		    	}
            }
        }

        /// <summary>
        /// Mirror of SubscribeRemotePartyVideo: stops receiving video from each non-SIP subscriber
        /// of the user. Parse failures are logged per subscriber.
        /// </summary>
        public override void UnsubscribeRemotePartyVideo(string sessionId, string remoteUserId)
        {
            if (ValidateConnectedSession(sessionId))
            {
	        	if (this._subscribers.ContainsKey(remoteUserId))            	
	            {
	                Logger.Instance.Info("Tokbox: UnsubscribeRemotePartyVideo - Un-Subscribing to video for remote UserId[" + remoteUserId + "]");

		            foreach (Subscriber subscriber in _subscribers[remoteUserId].Values)
		            {
		            	try
						{
							RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriber.Stream.Connection.Data);
	                		if (!remoteParty.isSIP)
	                		{
		                    	subscriber.SubscribeToVideo = false;
	                		}
	                	}
	                	catch (Exception e)
	                	{
	        	        	Logger.Instance.Error(e, "Tokbox: UnsubscribeRemotePartyVideo - Unable to parse connection data");
	                	}
		        	}
		    	}
		    	else
		    	{
		    		Logger.Instance.Warn("Tokbox: UnsubscribeRemotePartyVideo - Unable to find remote user id " + remoteUserId);
		    	}
        	}
        }

        public override void ForceDisconnectRemoteParty(string sessionId, string remoteUserId)
        {
            if (ValidateConnectedSession(sessionId))
            {
				Logger.Instance.Info("Tokbox: ForceDisconnectRemoteParty - Disconnecting remote UserId[{0}]." + remoteUserId);
			}
        }

        public override void MuteRemoteParty(string sessionId, string remoteUserId)
        {
            if (ValidateConnectedSession(sessionId))
            {
				Logger.Instance.Info("Tokbox: MuteRemoteParty - Disconnecting remote UserId[{0}]." + remoteUserId);
			}
        }
        
        /// <summary>
        /// A null remoteUserId broadcasts to the whole session. Otherwise one targeted signal goes
        /// out per non-SIP stream of the user. Example: streams on connections c1 and c2 send one
        /// signal to each; an unknown user id sends nothing and logs nothing further.
        /// </summary>
        public override void SessionSignal(string sessionId, string remoteUserId, string type, string data)
        {
            if (ValidateConnectedSession(sessionId))
            {
            	Logger.Instance.Info("Tokbox: SessionSignal - Sending signal for remote UserId[{0}] Type[{1}] Data[{2}].", remoteUserId, type, data);

				if (remoteUserId == null)
				{
		            _session.SendSignal(type, data);
				}
				else if (this._remoteStreams.ContainsKey(remoteUserId))
				{
					foreach (Com.Opentok.Android.Stream stream in _remoteStreams[remoteUserId].Values)
					{
						try
						{
							RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);
	                		if (!remoteParty.isSIP)
	                		{
				            	// The target is the stream's connection, so two non-SIP streams on
				            	// the same connection deliver the signal to that connection twice.
				            	_session.SendSignal(type, data, stream.Connection);
				            }
			            }
			            catch (Exception e)
			            {
		        	        Logger.Instance.Error(e, "Tokbox: Session Signal - Unable to parse connection data");	
			            }
		            }
		        }
            }
        }
        
        /// <summary>
        /// Creates, configures, subscribes and registers one subscriber for one stream. No
        /// exception is caught here: a parse failure propagates before Subscribe, and a duplicate
        /// stream id throws at the final Add after Subscribe has already run.
        /// </summary>
        private void CreateRemotePartySubscriber(string remoteUserId, Com.Opentok.Android.Stream stream)
		{
    	    Subscriber newSubscriber = new Subscriber(this._context, stream);

			RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);
	        Logger.Instance.Debug("Tokbox: CreateRemotePartySubscriber - Subscribing to stream[" + stream.StreamId + "] for remoteUser[" + remoteUserId + "], connection[" + stream.Connection.ConnectionId + "], isSIP[" + remoteParty.isSIP.ToString() + "]");

    	    // Crop for mobile dimensions
    	    if (!remoteParty.isSIP)
    	    {
    	    	newSubscriber.SetStyle("STYLE_VIDEO_SCALE", "STYLE_VIDEO_FILL");
	        	// Only non-SIP subscribers get the video listener, so SIP streams never raise the
	        	// video data, enabled or disabled events.
	        	newSubscriber.SetVideoListener(new MyRemoteVideoListener(this));
			}

			// Both listeners are attached before the subscribe call so the first connect and
			// stream callbacks reach them.
			newSubscriber.SetSubscriberListener(new MySubscriberListener(this));
			newSubscriber.SetStreamListener(new MyRemoteStreamListener(this));
			
			// Attach to media
			_session.Subscribe(newSubscriber);
			
			// Each user's inner dictionary is created on first use.
			if (!_subscribers.ContainsKey(remoteUserId))
			{
				_subscribers.Add(remoteUserId, new Dictionary<string, Subscriber>());
			}

			// Keyed by stream id, which is the key DestroyRemotePartySubscriber later removes.
			_subscribers[remoteUserId].Add(stream.StreamId, newSubscriber);
		}
		
		/// <summary>
		/// Removes the first subscriber of the user whose stream sits on the given connection;
		/// other subscribers on the same connection stay. Callers must have checked the user key,
		/// because the indexer throws KeyNotFoundException otherwise. With no match, nothing
		/// happens.
		/// </summary>
		private void DestroyRemotePartySubscriber(string remoteUserId, string connectionId)
		{
	        Logger.Instance.Debug("Tokbox: DestroyRemotePartySubscriber - UnSubscribing from connection[" + connectionId + "] for remoteUser[" + remoteUserId + "]");

			foreach (Subscriber subscriber in _subscribers[remoteUserId].Values)
			{
				if (subscriber.Stream.Connection.ConnectionId == connectionId) 
				{
		            // Unsubscribe comes before Destroy so the session stops the media before the
		            // subscriber object is released.
		            _session.Unsubscribe(subscriber);
		            subscriber.Destroy();
		            _subscribers[remoteUserId].Remove(subscriber.Stream.StreamId);
		            // Leaving the loop right after the Remove is required: continuing to enumerate
		            // a dictionary that was just modified throws InvalidOperationException.
		            break;
	            }
	        }
		}
        
        /// <summary>
        /// ORs HasAudio, HasVideo and the parsed isSIP over every stored stream of the user.
        /// Example: a camera stream (video true, audio false) plus a SIP stream (audio true, isSIP
        /// true) give (true, true, true). An unknown user or a null map gives all false. Parse
        /// exceptions are not caught here and reach the caller.
        /// </summary>
        private MergedPartyResources MergeResources(RemotePartyVideoData remoteParty)
        {
        	bool hasAudio = false;
        	bool hasVideo = false;
        	bool isSIP = false;

        	if (this._remoteStreams != null && this._remoteStreams.ContainsKey(remoteParty.userId))
        	{
    	    	foreach (Com.Opentok.Android.Stream stream in this._remoteStreams[remoteParty.userId].Values)
	         	{
    		    	hasAudio |= stream.HasAudio;
        			hasVideo |= stream.HasVideo;
        			
        			RemotePartyVideoData streamData = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);
	           		isSIP |= streamData.isSIP;
	          	}
	        }
        	
        	return new MergedPartyResources(hasAudio, hasVideo, isSIP);
        }
        
        /// <summary>
        /// Returns the dimensions of the first non-SIP stream the enumeration yields. It returns
        /// null when the user is unknown, has only SIP streams, or every parse fails.
        /// </summary>
        public override VideoDimensions GetRemotePartyVideoDimensions(RemotePartyVideoData remoteParty)
        {
    	    Logger.Instance.Info("TokBoxVideoService: GetRemotePartyVideoDimensions - UserId[{0}]", remoteParty.userId);

			try
			{
	    	    if (this._remoteStreams.ContainsKey(remoteParty.userId))
    	    	{
					foreach (Com.Opentok.Android.Stream stream in this._remoteStreams[remoteParty.userId].Values)
    					{
						// The inner try lets one unparsable stream be skipped while the remaining
						// streams are still checked.
						try
						{
							RemotePartyVideoData streamData = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);
	                		if (!streamData.isSIP)
	                		{
	        					return new VideoDimensions(stream.VideoWidth, stream.VideoHeight);
	                		}
	                	}
	                	catch (Exception e)
	                	{
	        	        	Logger.Instance.Error(e, "Tokbox: GetRemotePartyVideoDimensions - Unable to parse connection data");
	                	}
					}
				}
			}
			catch (Exception)
			{
    		    // The outer catch covers failures outside the per-stream parse, such as the stream
    		    // map still being null before Connect.
    		    Logger.Instance.Info("TokBoxVideoService: GetRemotePartyVideoDimensions - Unable to retrieve remote party video dimensions");
			}

			return null;
		}
		
        /// <summary>
        /// The sessionId argument is not used; only session existence and CONNECTED status are
        /// checked, and the status stays CONNECTED during SDK reconnection.
        /// </summary>
        private bool ValidateConnectedSession(string sessionId)
        {
            return _session != null && _sessionStatus == SessionStatus.CONNECTED;
        }

        /// <summary>
        /// Maps camera and screen types; any other SDK value becomes UNKNOWN.
        /// </summary>
        private static VideoStreamType ConvertVideoStreamType(Com.Opentok.Android.Stream.StreamVideoType type)
        {
        	if (type == Com.Opentok.Android.Stream.StreamVideoType.StreamVideoTypeCamera)
        	{
        		return VideoStreamType.CAMERA;
        	}
        	else if (type == Com.Opentok.Android.Stream.StreamVideoType.StreamVideoTypeScreen)
        	{
        		return VideoStreamType.SCREEN;
        	}
        	else
        	{
            	return VideoStreamType.UNKNOWN;
        	}
        }

        /// <summary>
        /// Matches the reason strings passed to the video enabled and disabled callbacks exactly
        /// and case-sensitively; any other string becomes UNKNOWN.
        /// </summary>
        private static VideoReasonType ConvertVideoReasonType(string reason)
        {
        	if (reason == "publishVideo")
        	{
        		return VideoReasonType.PUBLISH;
        	}
        	else if (reason == "subscribeToVideo")
        	{
        		return VideoReasonType.SUBSCRIBE;
        	}
        	else if (reason == "quality")
        	{
        		return VideoReasonType.QUALITY;
        	}
        	else
        	{
            	return VideoReasonType.UNKNOWN;
        	}
        }

        /// <summary>
        /// The error domain is accepted but never read; only the code decides the result. Codes not
        /// listed fall through to UNKNOWN_ERROR.
        /// </summary>
        private static ErrorCode ConvertTokboxErrorCode(OpentokErrorDomain errorDomain, OpentokErrorCode errorCode)
        {
            if (errorCode == OpentokErrorCode.AuthorizationFailure)
            {
                return ErrorCode.AUTHORIZATION_FAILURE;
            }
            else if (errorCode == OpentokErrorCode.CameraFailed)
            {
                return ErrorCode.CAMERA_FAILED;
            }
            else if (errorCode == OpentokErrorCode.ConnectionDropped)
            {
                return ErrorCode.CONNECTION_DROPPED;
            }
            else if (errorCode == OpentokErrorCode.ConnectionFailed)
            {
                return ErrorCode.CONNECTION_FAILED;
            }
            else if (errorCode == OpentokErrorCode.ConnectionRefused)
            {
                return ErrorCode.CONNECTION_REFUSED;
            }
            else if (errorCode == OpentokErrorCode.ConnectionTimedOut)
            {
                return ErrorCode.CONNECTION_TIMED_OUT;
            }
            else if (errorCode == OpentokErrorCode.InvalidSessionId)
            {
                return ErrorCode.INVALID_SESSION_ID;
            }
            else if (errorCode == OpentokErrorCode.NoMessagingServer)
            {
                return ErrorCode.NO_MESSAGING_SERVER;
            }
            else if (errorCode == OpentokErrorCode.P2PSessionMaxParticipants)
            {
                return ErrorCode.P2P_SESSION_MAX_PARTICIPANTS;
            }
            else if (errorCode == OpentokErrorCode.PublisherCameraAccessDenied)
            {
                return ErrorCode.PUBLISHER_CAMERA_ACCESS_DENIED;
            }
            else if (errorCode == OpentokErrorCode.PublisherCannotAccessCamera)
            {
                return ErrorCode.PUBLISHER_CANNOT_ACCESS_CAMERA;
            }
            else if (errorCode == OpentokErrorCode.PublisherInternalError)
            {
                return ErrorCode.PUBLISHER_INTERNAL_ERROR;
            }
            else if (errorCode == OpentokErrorCode.PublisherTimeout)
            {
                return ErrorCode.PUBLISHER_TIMEOUT;
            }
            else if (errorCode == OpentokErrorCode.PublisherUnableToPublish)
            {
                return ErrorCode.PUBLISHER_UNABLE_TO_PUBLISH;
            }
            else if (errorCode == OpentokErrorCode.PublisherUnexpectedPeerConnectionDisconnection)
            {
                return ErrorCode.PUBLISHER_UNEXPECTED_PEER_CONNECTION_DISCONNECTION;
            }
            else if (errorCode == OpentokErrorCode.PublisherWebRTCError)
            {
                return ErrorCode.PUBLISHER_WEB_RTC_ERROR;
            }
            else if (errorCode == OpentokErrorCode.SessionBlockedCountry)
            {
                return ErrorCode.SESSION_BLOCKED_COUNTRY;
            }
            else if (errorCode == OpentokErrorCode.SessionConnectionTimeout)
            {
                return ErrorCode.SESSION_CONNECTION_TIMEOUT;
            }
            else if (errorCode == OpentokErrorCode.SessionIllegalState)
            {
                return ErrorCode.SESSION_ILLLEGAL_STATE;
            }
            else if (errorCode == OpentokErrorCode.SessionInternalError)
            {
                return ErrorCode.SESSION_INTERNAL_ERROR;
            }
            else if (errorCode == OpentokErrorCode.SessionInvalidSignalType)
            {
                return ErrorCode.SESSION_INVALID_SIGNAL_TYPE;
            }
            else if (errorCode == OpentokErrorCode.SessionNullOrInvalidParameter)
            {
                return ErrorCode.SESSION_NULL_OR_INVALID_PARAMETER;
            }
            else if (errorCode == OpentokErrorCode.SessionPublisherNotFound)
            {
                return ErrorCode.SESSION_PUBLISHER_NOT_FOUND;
            }
            else if (errorCode == OpentokErrorCode.SessionSignalDataTooLong)
            {
                return ErrorCode.SESSION_SIGNAL_DATA_TOO_LONG;
            }
            else if (errorCode == OpentokErrorCode.SessionSignalTypeTooLong)
            {
                return ErrorCode.SESSION_SIGNAL_TYPE_TOO_LONG;
            }
            else if (errorCode == OpentokErrorCode.SessionSubscriberNotFound)
            {
                return ErrorCode.SESSION_SUBSCRIBER_NOT_FOUND;
            }
            else if (errorCode == OpentokErrorCode.SessionUnexpectedGetSessionInfoResponse)
            {
                return ErrorCode.SESSION_UNEXPECTED_GET_SESSION_INFO_RESPONSE;
            }
            else if (errorCode == OpentokErrorCode.SubscriberInternalError)
            {
                return ErrorCode.SUBSCRIBER_INTERNAL_ERROR;
            }
            else if (errorCode == OpentokErrorCode.SubscriberServerCannotFindStream)
            {
                return ErrorCode.SUBSCRIBER_SERVER_CANNOT_FIND_STREAM;
            }
            else if (errorCode == OpentokErrorCode.SubscriberWebRTCError)
            {
                return ErrorCode.SUBSCRIBER_WEB_RTC_ERROR;
            }
            else if (errorCode == OpentokErrorCode.UnknownError)
            {
                return ErrorCode.UNKNOWN_ERROR;
            }
            else if (errorCode == OpentokErrorCode.UnknownPublisherInstance)
            {
                return ErrorCode.UNKNOWN_PUBLISHER_INSTANCE;
            }
            else if (errorCode == OpentokErrorCode.UnknownSubscriberInstance)
            {
                return ErrorCode.UNKNOWN_SUBSCRIBER_INSTANCE;
            }
            else if (errorCode == OpentokErrorCode.VideoCaptureFailed)
            {
                return ErrorCode.VIDEO_CAPTURE_FAILED;
            }
            else if (errorCode == OpentokErrorCode.VideoRenderFailed)
            {
                return ErrorCode.VIDEO_RENDER_FAILED;
            }
            else
            {
                return ErrorCode.UNKNOWN_ERROR;
            }
        }
        
	    /// <summary>
	    /// Each listener derives from Java.Lang.Object so the Xamarin binding can hand it to the
	    /// Java SDK as an interface implementation; this one handles session-level callbacks.
	    /// </summary>
	    private class MySessionListener : Java.Lang.Object, Session.ISessionListener
	    {
	        private TokBoxVideoService _parent;

	        public MySessionListener(TokBoxVideoService parent)
	        {
	            _parent = parent;
	        }

	        /// <summary>
	        /// Sets CONNECTED before anything else, so handlers of the connected event can already
	        /// call the guarded media methods. It then creates the publisher and publishes it into
	        /// the session.
	        /// </summary>
	        public void OnConnected(Session session)
	        {
	            Logger.Instance.Info("Tokbox: OnConnected[Session] - Session [{0}] connected.", session.SessionId);

            	_parent._sessionStatus = SessionStatus.CONNECTED;

	            // Prepare publisher
	            _parent._publisher = new Publisher(_parent._context, "Self", Publisher.CameraCaptureResolution.Medium, Publisher.CameraCaptureFrameRate.Fps30);

		        // Publishing with audio and video off puts a local stream in the session before
		        // any media flows; StartLocalVideo and PublishAudio turn media on later.
		        _parent._publisher.PublishAudio = false;
	            _parent._publisher.PublishVideo = false;

				// Listeners are set before the publish call so the publisher's stream-created
				// callback is not missed.
				_parent._publisher.SetPublisherListener(new MyPublisherListener(_parent));
		        _parent._publisher.SetCameraListener(new MyCameraListener(_parent));

	            // Publish publisher
            	_parent._session.Publish(_parent._publisher);

	            _parent.FireSessionOnConnected();
	        }
	
	        /// <summary>
	        /// Only the status and the event change here; the tracking maps keep their entries
	        /// until Disconnect or the next Connect replaces them.
	        /// </summary>
	        public void OnDisconnected(Session session)
	        {
	            Logger.Instance.Info("Tokbox: OnDisconnected[Session] - Session [{0}] disconnected.", session.SessionId);

            	_parent._sessionStatus = SessionStatus.DISCONNECTED;

	            _parent.FireSessionOnDisconnected();
	        }

	        /// <summary>
	        /// The status is left unchanged; the error is converted to the service's ErrorCode and
	        /// forwarded.
	        /// </summary>
	        public void OnError(Session session, OpentokError error)
	        {
				Logger.Instance.Info("Tokbox: OnError[Session] - Session [{0}] failed with error [{1}].", session.SessionId, error.Message);

	            _parent.FireSessionOnError(ConvertTokboxErrorCode(error.ErrorDomain, error.GetErrorCode()), error.Message);
	        }

	        /// <summary>
	        /// Parses the user from the connection data and stores the stream under userId and
	        /// streamId, replacing any entry with the same stream id so a repeat delivery does not
	        /// throw. It does not subscribe; subscribing waits for StartRemotePartyVideo or
	        /// StartRemotePartySIPAudio.
	        /// </summary>
	        public void OnStreamReceived(Session session, Com.Opentok.Android.Stream stream)
	        {
	            try
	            {
	                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

	                Logger.Instance.Info("Tokbox: OnStreamReceived[Session] - Stream [{0}], Connection [{1}], remote User[{2}], isSIP [{3}] for session [{4}] received.", stream.StreamId, stream.Connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, session.SessionId);

 	        		if (_parent._remoteStreams.ContainsKey(remoteParty.userId))
        			{
						if (_parent._remoteStreams[remoteParty.userId].ContainsKey(stream.StreamId))
	        			{
		            		_parent._remoteStreams[remoteParty.userId].Remove(stream.StreamId);
	                	}
        			}
 	        		else
        			{
						_parent._remoteStreams.Add(remoteParty.userId, new Dictionary<string, Com.Opentok.Android.Stream>());
					}

					_parent._remoteStreams[remoteParty.userId].Add(stream.StreamId, stream);

	           		_parent.FireSessionOnStreamReceived(stream.StreamId, stream.Connection.ConnectionId, stream.HasVideo, stream.HasAudio, remoteParty);
	         	}
	        	catch (Exception e)
	        	{
	        	    // On a parse failure the stream is neither tracked nor reported, so later
	        	    // calls for that user cannot find it.
	        	    Logger.Instance.Error(e, "Tokbox: OnStreamReceived[Session] - Stream [{0}] for session [{1}] is missing data!");
	        	}
	        }
	
	      	/// <summary>
	      	/// Removes the stream from tracking but leaves any subscriber on it untouched; the
	      	/// dropped event is fired even when the stream was never tracked.
	      	/// </summary>
	      	public void OnStreamDropped(Session session, Com.Opentok.Android.Stream stream)
	        {
	            try
	            {
	                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

	                Logger.Instance.Info("Tokbox: OnStreamDropped[Session] - Stream [{0}], Connection [{1}], remote User[{2}], isSIP [{3}] for session [{4}] dropped.", stream.StreamId, stream.Connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, session.SessionId);

 	        		if (_parent._remoteStreams.ContainsKey(remoteParty.userId) && _parent._remoteStreams[remoteParty.userId].ContainsKey(stream.StreamId))
        			{
						_parent._remoteStreams[remoteParty.userId].Remove(stream.StreamId);
					}

	           		_parent.FireSessionOnStreamDropped(remoteParty, stream.StreamId, stream.Connection.ConnectionId);
	         	}
	        	catch (Exception e)
	        	{
	        	    Logger.Instance.Error(e, "Tokbox: OnStreamDropped[Session] - Stream [{0}] for session [{1}] is missing data!");
	        	}
	        }
	    }
	
	    private class MyReconnectionListener : Java.Lang.Object, Session.IReconnectionListener
	    {
	        private TokBoxVideoService _parent;

	        public MyReconnectionListener(TokBoxVideoService parent)
	        {
	            _parent = parent;
	        }

	        /// <summary>
	        /// The status is not changed on reconnect, since it was never moved away from CONNECTED
	        /// while reconnecting.
	        /// </summary>
	        public void OnReconnected(Session session)
	        {
	            Logger.Instance.Info("Tokbox: OnReconnected[Session] - Session [{0}] reconnected.", session.SessionId);

	            _parent.FireSessionOnReconnected();
	        }

	        /// <summary>
	        /// The status stays CONNECTED during reconnection, so public media calls still pass
	        /// their guard.
	        /// </summary>
	        public void OnReconnecting(Session session)
	        {
	            Logger.Instance.Info("Tokbox: OnReconnecting[Session] - Session [{0}] reconnecting...", session.SessionId);

	            _parent.FireSessionOnReconnecting();
	        }
	    }

	    private class MyConnectionListener : Java.Lang.Object, Session.IConnectionListener
	    {
	        private TokBoxVideoService _parent;

	        public MyConnectionListener(TokBoxVideoService parent)
	        {
	            _parent = parent;
	        }

	        /// <summary>
	        /// Stores the connection under its user, replacing an entry with the same id. The flag
	        /// passed on is whether the user now has more than one connection. Example: a first
	        /// connection gives count 1, so false; a second one from another device gives count 2,
	        /// so true.
	        /// </summary>
	        public void OnConnectionCreated(Session session, Connection connection)
	        {
	            try
	            {
	                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(connection.Data);

	                Logger.Instance.Info("Tokbox: OnConnectionCreated[Session] - Connection [{0}], User[{1}], isSIP[{2}] for session [{3}] created.", connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, session.SessionId);

 	        		if (_parent._remoteConnections.ContainsKey(remoteParty.userId))
        			{
						if (_parent._remoteConnections[remoteParty.userId].ContainsKey(connection.ConnectionId))
	        			{
		            		_parent._remoteConnections[remoteParty.userId].Remove(connection.ConnectionId);
	                	}
        			}
 	        		else
        			{
						_parent._remoteConnections.Add(remoteParty.userId, new Dictionary<string, Connection>());
					}

					_parent._remoteConnections[remoteParty.userId].Add(connection.ConnectionId, connection);

	           		_parent.FireConnectionOnConnectionCreated(connection.ConnectionId, _parent._remoteConnections[remoteParty.userId].Count > 1, remoteParty);
	         	}
	        	catch (Exception e)
	        	{
	        	    // On a parse failure the connection is not tracked, and a later destroy for it
	        	    // is ignored as stale.
	        	    Logger.Instance.Error(e, "Tokbox: OnConnectionCreated[Session] - Connection [{0}] for session [{1}] is missing data!");
	        	}
	        }

	        /// <summary>
	        /// Ignores destroys for connections it never stored. Otherwise the flag is computed
	        /// before removal: a count above 1 means at least one other connection remains.
	        /// Example: 2 stored and 1 destroyed gives true, with one left. An unknown user raises
	        /// no event.
	        /// </summary>
	        public void OnConnectionDestroyed(Session session, Connection connection)
	        {
	            try
	            {
	                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(connection.Data);

	                Logger.Instance.Info("Tokbox: OnConnectionDestroyed[Session] - Connection [{0}], User[{1}], isSIP[{2}] for session [{3}] destroyed.", connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, session.SessionId);
 
					if (_parent._remoteConnections.ContainsKey(remoteParty.userId))
					{
						bool isStale = true;
						// Because the inner dictionary is keyed by connection id, this loop gives
						// the same answer as a ContainsKey lookup.
						foreach (Connection storedConnection in _parent._remoteConnections[remoteParty.userId].Values)
						{
							if (storedConnection.ConnectionId == connection.ConnectionId)
							{
						        isStale = false;
						        break;
							}
						}
						
						if (isStale)
						{
                			Logger.Instance.Info("Tokbox: OnConnectionDestroyed[Session] - Connection [{0}], User[{1}], isSIP[{2}] for session [{3}] is stale, ignoring ...", connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, session.SessionId);
                			return;
                		}

	            		bool isMoreRemaining = _parent._remoteConnections[remoteParty.userId].Count > 1;
		            	
		            	// The user's inner dictionary stays even when it becomes empty, and the
		            	// next OnConnectionCreated for that user reuses it.
		            	_parent._remoteConnections[remoteParty.userId].Remove(connection.ConnectionId);

	           			_parent.FireConnectionOnConnectionDestroyed(connection.ConnectionId, isMoreRemaining, remoteParty);
					}
	         	}
	        	catch (Exception e)
	        	{
	        	    Logger.Instance.Error(e, "Tokbox: OnConnectionDestroyed[Session] - Connection [{0}] for session [{1}] is missing data.", connection.ConnectionId, session.SessionId);
	        	}
	        }
	    }
	    
        private class MySignalListener : Java.Lang.Object, Session.ISignalListener
		{
			private TokBoxVideoService _parent;

            public MySignalListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

			/// <summary>
			/// Forwards only signals that carry a sender connection different from this session's
			/// own connection. A broadcast sent by this client comes back with its own connection
			/// and is dropped here.
			/// </summary>
			public void OnSignalReceived(Session session, String type, String data, Connection connection)
			{
                Logger.Instance.Info("Tokbox: OnSignalReceived[Session] - Signal received session [{0}], connection [{1}] with type [{2}] and data [{3}].", session.SessionId, connection != null ? connection.ConnectionId : null, type, data);

				// Read from the session, so it reflects this client's own connection at the time
				// of the callback.
				string localConnectionId = session.Connection.ConnectionId;
                
                // Check if signal received was target for remote UserId and not from self.
                if (connection != null && connection.ConnectionId != localConnectionId) // User ID is Remote user, create DTO and send to client.
                {
                	try
                	{
						RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(connection.Data);

                    	Logger.Instance.Info("Tokbox: OnSignalReceived[Session] - Signal received User [{0}], isSIP [{1}] with type [{2}] and data [{3}].", remoteParty.userId, remoteParty.isSIP, type, data);
                    
                    	_parent.FireSessionOnSignalReceived(remoteParty, new SignalInfo(type, data));
		            }
	            	catch (Exception e)
	            	{
	        	        Logger.Instance.Error(e, "Tokbox: OnSignalReceived[Session] - Remote party missing data!");	
	            	}
            	}
			}
		}

        private class MyStreamPropertiesListener : Java.Lang.Object, Session.IStreamPropertiesListener
        {
	        private TokBoxVideoService _parent;

            public MyStreamPropertiesListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

			/// <summary>
			/// Local audio changes go to the publisher event with the callback's value. Remote
			/// changes are reported as the user's merged audio over all stored streams, so the
			/// hasAudio argument is only logged. Example: a SIP stream keeps merged audio true
			/// while the user's camera stream mutes.
			/// </summary>
			public void OnStreamHasAudioChanged(Session session, Com.Opentok.Android.Stream stream, bool hasAudio)
            {
            	if (_parent._publisherStream != null && _parent._publisherStream.StreamId == stream.StreamId)
            	{
	                Logger.Instance.Info("Tokbox: OnStreamHasAudioChanged[Publisher] - Local stream [{0}] hasAudio [{1}].", stream.StreamId, hasAudio);

            		_parent.FirePublisherOnStreamHasAudioChanged(hasAudio);
        		}
            	else
            	{
		            try
		            {
		                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

						MergedPartyResources merged = _parent.MergeResources(remoteParty);

		                Logger.Instance.Info("Tokbox: OnStreamHasAudioChanged[Subscriber] - Remote Stream [{0}], Connection[{1}], User[{2}, isSIP[{3}] hasAudio [{4}].  Merged Audio[{5}]", stream.StreamId, stream.Connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, hasAudio, merged.HasAudio);

                        // isSIP is overwritten with the merged value, so the event marks the user
                        // as SIP when any of its streams is SIP.
                        remoteParty.isSIP = merged.IsSIP;

                        _parent.FireSubscriberOnStreamHasAudioChanged(remoteParty, stream.StreamId, stream.Connection.ConnectionId, merged.HasAudio);
	         		}
	        		catch (Exception e)
	        		{
	        		    Logger.Instance.Error(e, "Tokbox: OnStreamHasAudioChanged[Subscriber] - Remote party missing data!");
	        		}
				}
			}

			/// <summary>
			/// Same routing as the audio callback. The local event also carries the stream's
			/// connection id, and the remote event carries the merged video flag.
			/// </summary>
			public void OnStreamHasVideoChanged(Session session, Com.Opentok.Android.Stream stream, bool hasVideo)
			{
            	if (_parent._publisherStream != null && _parent._publisherStream.StreamId == stream.StreamId)
            	{
	                Logger.Instance.Info("Tokbox: OnStreamHasVideoChanged[Publisher] - Local Stream [{0}] hasVideo [{1}].", stream.StreamId, stream.HasVideo);

            		_parent.FirePublisherOnStreamHasVideoChanged(stream.Connection.ConnectionId, hasVideo);
	        	}
            	else
            	{
		            try
		            {
		                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

						MergedPartyResources merged = _parent.MergeResources(remoteParty);

		                Logger.Instance.Info("Tokbox: OnStreamHasVideoChanged[Subscriber] - Remote Stream [{0}], Connection[{1}], User[{2}, isSIP[{3}] hasVideo [{4}].  Merged Video[{5}]", stream.StreamId, stream.Connection.ConnectionId, remoteParty.userId, remoteParty.isSIP, hasVideo, merged.HasVideo);

                        remoteParty.isSIP = merged.IsSIP;

	            	   	_parent.FireSubscriberOnStreamHasVideoChanged(remoteParty, stream.StreamId, stream.Connection.ConnectionId, merged.HasVideo);
	        	    }
	        		catch (Exception e)
	        		{
	        		    Logger.Instance.Error(e, "Tokbox: OnStreamHasVideoChanged[Subscriber] - Remote party missing data!");
	        		}
				}
			}

			/// <summary>
			/// Unlike the audio and video callbacks, the remote branch passes the callback's width
			/// and height straight through with no merge.
			/// </summary>
			public void OnStreamVideoDimensionsChanged(Session session, Com.Opentok.Android.Stream stream, int width, int height)
			{
				if (_parent._publisherStream != null && _parent._publisherStream.StreamId == stream.StreamId)
            	{
		            Logger.Instance.Info("Tokbox: OnStreamVideoDimensionsChanged[Publisher] - Local Stream [{0}] Width [{1}] Height [{2}].", stream.StreamId, stream.VideoWidth, stream.VideoHeight);

            		_parent.FirePublisherOnStreamVideoDimensionsChanged(width, height);
	        	}
            	else
            	{
		            try
		            {
		                Logger.Instance.Info("Tokbox: OnStreamVideoDimensionsChanged[Session] - Remote Stream [{0}] Width [{1}] Height [{2}].", stream.StreamId, stream.VideoWidth, stream.VideoHeight);

		                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

                        _parent.FireSubscriberOnStreamVideoDimensionsChanged(remoteParty, width, height);
	        	    }
	        		catch (Exception e)
	        		{
	        		    Logger.Instance.Error(e, "Tokbox: OnStreamVideoDimensionsChanged[Subscriber] - Remote party missing data!");
	        		}
				}
			}

			/// <summary>
			/// Both branches convert the SDK video type with ConvertVideoStreamType before firing.
			/// </summary>
			public void OnStreamVideoTypeChanged(Session session, Com.Opentok.Android.Stream stream, Com.Opentok.Android.Stream.StreamVideoType videoType)
			{
				if (_parent._publisherStream != null && _parent._publisherStream.StreamId == stream.StreamId)
            	{
		            Logger.Instance.Info("Tokbox: OnStreamVideoTypeChanged[Publisher] - Local Stream [{0}] VideoType [{1}].", stream.StreamId, stream.GetStreamVideoType());

            		_parent.FirePublisherOnStreamVideoTypeChanged(ConvertVideoStreamType(videoType));
	        	}
            	else
            	{
		            try
		            {
		                Logger.Instance.Info("Tokbox: OnStreamVideoTypeChanged[Subscriber] - Remote Stream [{0}] VideoType [{1}].", stream.StreamId, stream.GetStreamVideoType());

		                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(stream.Connection.Data);

                        _parent.FireSubscriberOnStreamVideoTypeChanged(remoteParty, ConvertVideoStreamType(videoType));
	        	    }
	        		catch (Exception e)
	        		{
	        		    Logger.Instance.Error(e, "Tokbox: OnStreamVideoTypeChanged[Subscriber] - Remote party missing data!");
	        		}
				}
			}
		}

		/// <summary>
		/// Archive callbacks carry no party data and are forwarded without parsing or any state
		/// change.
		/// </summary>
		private class MyArchiveListener : Java.Lang.Object, Session.IArchiveListener
		{
			private TokBoxVideoService _parent;
			
            public MyArchiveListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

			public void OnArchiveStarted(Session session, String id, String name)
			{
				_parent.FireSessionOnArchiveStarted(id, name);
			}
			
			public void OnArchiveStopped(Session session, String id)
			{
				_parent.FireSessionOnArchiveStopped(id);
			}
		}

	    // Publisher Listeners
	    private class MyPublisherListener : Java.Lang.Object, PublisherKit.IPublisherListener
	    {
	        private TokBoxVideoService _parent;

            public MyPublisherListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

	        /// <summary>
	        /// Recording the stream lets MyStreamPropertiesListener tell later property changes on
	        /// the local stream from remote ones.
	        /// </summary>
	        public void OnStreamCreated(PublisherKit publisherKit, Com.Opentok.Android.Stream stream)
	        {
	            Logger.Instance.Info("Tokbox: OnStreamCreated[Publisher] - Publisher stream [{0}] created.", stream.StreamId);

	            _parent._publisherStream = stream;

	            _parent.FirePublisherOnStreamCreated();
	        }
	
	        /// <summary>
	        /// Clears the local stream. The publisher reference is dropped only when a container
	        /// was set, that is after StartLocalVideo; otherwise _publisher stays. The publisher is
	        /// neither unpublished nor destroyed here.
	        /// </summary>
	        public void OnStreamDestroyed(PublisherKit publisherKit, Com.Opentok.Android.Stream stream)
	        {
	            Logger.Instance.Info("Tokbox: OnStreamDestroyed[Publisher] - Publisher stream [{0}] destroyed.", stream.StreamId);

	            _parent._publisherStream = null;

	           	// Cleanup stale publisher
                if (_parent._publisher != null && _parent._publisherContainer != null)
                {
                    _parent._publisherContainer.RemoveView(_parent._publisher.View);
                    _parent._publisher = null;
                }

	            _parent.FirePublisherOnStreamDestroyed();
	        }

	        public void OnError(PublisherKit publisherKit, OpentokError error)
	        {
	            Logger.Instance.Info("Tokbox: OnError[Publisher] - Publisher failed to connect with error code [{0}] and message [{1}].", error.GetErrorCode(), error.Message);

				// After a publisher error the publisher is released and the reference cleared, so
				// every local audio, video and camera call becomes a no-op until the next connect.
				_parent._session.Unpublish(publisherKit);
				publisherKit.Destroy();
				_parent._publisher = null;

	            // Fired after the cleanup, so handlers of the publisher error already see no
	            // publisher.
	            _parent.FirePublisherOnError(ConvertTokboxErrorCode(error.ErrorDomain, error.GetErrorCode()), error.Message);
	        }
	    }

	    // Publisher Camera Listeners
	    private class MyCameraListener : Java.Lang.Object, Publisher.ICameraListener
	    {
	        private TokBoxVideoService _parent;

            public MyCameraListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

	        /// <summary>
	        /// The camera id is only logged; the event carries no id.
	        /// </summary>
	        public void OnCameraChanged(Publisher publisher, int cameraId)
	        {
                Logger.Instance.Info("Tokbox: OnCameraChanged[Publisher] - Camera [{0}] now active.", cameraId);

				_parent.FireOnCameraChanged();
   	        }

	        /// <summary>
	        /// Logged as an error and forwarded with the code converted.
	        /// </summary>
	        public void OnCameraError(Publisher publisher, OpentokError error)
	        {
                Logger.Instance.Error("Tokbox: OnCameraError[Publisher] - Camera cycling failed with error code [{0}] and message [{1}].", error.GetErrorCode(), error.Message);

   				_parent.FireOnCameraChangeFailed(ConvertTokboxErrorCode(error.ErrorDomain, error.GetErrorCode()), error.Message);
	        }
	    }

	    // Subscriber Listeners
	    private class MySubscriberListener : Java.Lang.Object, SubscriberKit.ISubscriberListener
	    {
	        private TokBoxVideoService _parent;

            public MySubscriberListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

	        /// <summary>
	        /// Continues only when the user has a container or the stream is SIP. Non-SIP views are
	        /// attached to the user's container; then merged flags are fired, and non-SIP streams
	        /// also report their dimensions. A non-SIP subscriber whose container is gone stays
	        /// subscribed but shows nothing.
	        /// </summary>
	        public void OnConnected(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: OnConnected[Subscriber] - Connected to remote stream " + subscriberKit.Stream.StreamId);

	            try
	            {
	                RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);
	                if (_parent._subscriberContainers.ContainsKey(remoteParty.userId) || remoteParty.isSIP)
	                {
	                    Logger.Instance.Info("Tokbox: OnConnected[Subscriber] - Remote user [{0}] connected with connection [{1}], isSIP [{2}], hasAudio[{3}], hasVideo[{4}].", remoteParty.userId, subscriberKit.Stream.Connection.ConnectionId, remoteParty.isSIP, subscriberKit.Stream.HasAudio, subscriberKit.Stream.HasVideo);
	                    
	                    if (!remoteParty.isSIP)
	                    {
	                        Logger.Instance.Info("Tokbox: OnConnected[Subscriber] - Adding view to container.");
	                        
	                    	// Z-Order views
							SurfaceView surfaceView = subscriberKit.View as SurfaceView;
							// The view is not always a SurfaceView; the `as` cast yields null
							// otherwise and the z-order call is skipped.
							if (surfaceView != null)
							{
								surfaceView.SetZOrderMediaOverlay(false);
							}

	                        // The indexer is safe here: for a non-SIP stream, the condition above
	                        // required the container key.
	                        _parent._subscriberContainers[remoteParty.userId].AddView(subscriberKit.View);
	                    }

                        // Merging over all the user's streams means a user with one SIP and one
                        // camera stream is reported with both audio and video.
                        MergedPartyResources merged = _parent.MergeResources(remoteParty);

                        Logger.Instance.Info("Tokbox: OnConnected[Subscriber] - Remote user [{0}] connected with connection [{1}], isSIP [{2}], Merged hasAudio[{3}], Merged hasVideo[{4}].", remoteParty.userId, subscriberKit.Stream.Connection.ConnectionId, remoteParty.isSIP, merged.HasAudio, merged.HasVideo);

                        _parent.FireSubscriberOnConnected(subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId, merged.HasVideo, merged.HasAudio, remoteParty);

	                    if (!remoteParty.isSIP)
                        {
                            // Dimensions come from the stream at connect time, so the consumer can
                            // size the view before any OnStreamVideoDimensionsChanged arrives.
                            _parent.FireSubscriberOnStreamVideoDimensionsChanged(remoteParty, subscriberKit.Stream.VideoWidth, subscriberKit.Stream.VideoHeight);
                        }
	                }
                    else
                    {
                        // Reached for a non-SIP stream subscribed after its container was removed,
                        // for example by StopRemotePartyVideo.
                        Logger.Instance.Warn("Tokbox: OnConnected[Subscriber] - Container not found for userId [{0}].", remoteParty.userId);
                    }
	            }
	            catch (Exception e)
	            {
	        	    Logger.Instance.Error(e, "Tokbox: OnConnected[Subscriber] - Remote party session connected missing data!");
	            }
	        }
	
	        /// <summary>
	        /// Only logged; no event is raised and no tracking changes.
	        /// </summary>
	        public void SubscriberDisconnected(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: SubscriberDisconnected[Subscriber] - Subscriber disconnected for remote stream.");
	        }

	        /// <summary>
	        /// The event carries only the converted code and message, with no user or stream.
	        /// </summary>
	        public void OnError(SubscriberKit subscriberKit, OpentokError error)
	        {
	            Logger.Instance.Error("Tokbox: OnError[Subscriber] - Remote stream error [{0}].", error.Message);

				_parent.FireSubscriberOnError(ConvertTokboxErrorCode(error.ErrorDomain, error.GetErrorCode()), error.Message);
	        }
	    }
	
	    // Remote video listener
	    private class MyRemoteVideoListener : Java.Lang.Object, SubscriberKit.IVideoListener
	    {
	        private TokBoxVideoService _parent;

            public MyRemoteVideoListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

	        /// <summary>
	        /// Attached only to non-SIP subscribers. Each callback parses the user from the
	        /// stream's connection data and forwards it; a parse failure is logged and no event is
	        /// raised.
	        /// </summary>
	        public void OnVideoDataReceived(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: OnVideoDataReceived[Subscriber] - Video data received for stream [{0}].", subscriberKit.Stream.StreamId);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					_parent.FireSubscriberOnVideoDataReceived(remoteParty, subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId);
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnVideoDataReceived[Subscriber] - Remote party session missing data!");
				}
	        }
	
	        /// <summary>
	        /// The reason string is converted by ConvertVideoReasonType before forwarding.
	        /// </summary>
	        public void OnVideoDisabled(SubscriberKit subscriberKit, String reason)
	        {
	            Logger.Instance.Info("Tokbox: OnVideoDisabled[Subscriber] - Video disabled for stream [{0}] with message [{1}].", subscriberKit.Stream.StreamId, reason);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					_parent.FireSubscriberOnVideoDisabled(remoteParty, ConvertVideoReasonType(reason));
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnVideoDisabled[Subscriber] - Remote party session missing data!");
				}
	        }
	
	        /// <summary>
	        /// Forwards the SDK warning with the user, stream id and connection id.
	        /// </summary>
	        public void OnVideoDisableWarning(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: OnVideoDisableWarning[Subscriber] - Video disable warning for stream [{0}].", subscriberKit.Stream.StreamId);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					_parent.FireSubscriberOnVideoDisableWarning(remoteParty, subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId);
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnVideoDisableWarning[Subscriber] - Remote party session missing data!");
				}
	        }
	
	        /// <summary>
	        /// Forwards the lifted warning with the same ids as the warning itself.
	        /// </summary>
	        public void OnVideoDisableWarningLifted(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: OnVideoDisableWarningLifted[Subscriber] - Video disable warning lifted for stream [{0}].", subscriberKit.Stream.StreamId);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					_parent.FireSubscriberOnVideoDisableWarningLifted(remoteParty, subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId);
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnVideoDisableWarningLifted[Subscriber] - Remote party session missing data!");
				}
	        }

	        /// <summary>
	        /// The reason is converted the same way as in OnVideoDisabled.
	        /// </summary>
	        public void OnVideoEnabled(SubscriberKit subscriberKit, String reason)
	        {
	            Logger.Instance.Info("Tokbox: OnVideoEnabled[Subscriber] - Video re-enabled for stream [{0}] with message [{1}].", subscriberKit.Stream.StreamId, reason);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					_parent.FireSubscriberOnVideoEnabled(remoteParty, ConvertVideoReasonType(reason));
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnVideoEnabled[Subscriber] - Remote party session missing data!");
				}
	        }
	    }
    	
    	// Remote stream listener
	    private class MyRemoteStreamListener : Java.Lang.Object, SubscriberKit.IStreamListener
	    {
	        private TokBoxVideoService _parent;

            public MyRemoteStreamListener(TokBoxVideoService parent)
            {
                _parent = parent;
            }

	        /// <summary>
	        /// Reports the user's merged audio and video flags on reconnect, the same way the
	        /// initial subscriber OnConnected does.
	        /// </summary>
	        public void OnReconnected(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: OnReconnected[Subscriber] - Remote stream [{0}] reconnected.", subscriberKit.Stream.StreamId);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

					MergedPartyResources merged = _parent.MergeResources(remoteParty);

	               	Logger.Instance.Info("Tokbox: OnReconnected[Subscriber] - User [{0}], Connection [{1}], isSIP [{2}] reconnected.  Merged Audio[{3}], Merged Video[{4}].", remoteParty.userId, subscriberKit.Stream.Connection.ConnectionId, remoteParty.isSIP, merged.HasAudio, merged.HasVideo);

                    _parent.FireSubscriberOnReconnected(subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId, merged.HasVideo, merged.HasAudio, remoteParty);
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: OnReconnected[Subscriber] - Remote party session missing data!");
				}
	        }
	
	        /// <summary>
	        /// Forwards the stream disconnect with its ids; the subscriber and its tracking entries
	        /// are left in place.
	        /// </summary>
	        public void StreamDisconnected(SubscriberKit subscriberKit)
	        {
	            Logger.Instance.Info("Tokbox: StreamDisconnected[Subscriber] - Remote stream [{0}] disconnected.", subscriberKit.Stream.StreamId);
	        	try
				{
					RemotePartyVideoData remoteParty = JsonConvert.DeserializeObject<RemotePartyVideoData>(subscriberKit.Stream.Connection.Data);

	               	Logger.Instance.Info("Tokbox: StreamDisconnected[Subscriber] - User [{0}], Connection [{1}], isSIP [{2}] disconnected.", remoteParty.userId, subscriberKit.Stream.Connection.ConnectionId, remoteParty.isSIP);

                    _parent.FireSubscriberStreamDisconnected(remoteParty, subscriberKit.Stream.StreamId, subscriberKit.Stream.Connection.ConnectionId);
				}
				catch (Exception e)
				{
	        	    Logger.Instance.Error(e, "Tokbox: StreamDisconnected[Subscriber] - Remote party session missing data!");
				}
	        }
	    }
	}
}
