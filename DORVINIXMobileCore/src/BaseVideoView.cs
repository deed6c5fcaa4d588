/*
 * Holds the display state of one participant's video tile and turns it into status-image choices
 * for app-specific subclasses. The publishing, SIP audio and connection-status setters each store
 * their value and then call UpdateAudioVideoStatus. That method picks a ParticipantStatus and
 * calls the virtual ShowStatusImage or HideStatusImage hooks. The base hooks, like SetName and
 * SetNetworkStatus, do nothing, so a subclass supplies the actual UI. Setting VisitParticipant
 * pushes the name to SetName and fills UserId.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;

namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// Base Video View Class - For video functionality overridden by specific app.
    /// </summary>
    public class BaseVideoView : RelativeLayout
    {
        protected ParticipantViewType ViewType { get; set; }
        /// <summary>
        /// Defaults to BOTTOM until NameAlignment is set or copied from another view.
        /// </summary>
        protected ParticipantNameAlignment _nameAlignment = ParticipantNameAlignment.BOTTOM;
        /// <summary>
        /// Raw flag; the public VideoStatusLabelHidden getter combines it with IsPhoneVisit.
        /// </summary>
        protected bool _videoStatusLabelHidden = false;
        /// <summary>
        /// Starts as NONE; changed through VideoNetworkErrorStatus, whose setter also forwards the
        /// value to SetNetworkStatus.
        /// </summary>
        protected VideoNetworkErrorType _videoNetworkErrorStatus = VideoNetworkErrorType.NONE;

        /// <summary>
        /// Set only through SetConnectionStatus or copied from another view; CONNECTING outranks
        /// every other input in UpdateAudioVideoStatus.
        /// </summary>
        private ParticipantConnectionStatus _videoConnectionStatus;
        private bool _isPublishingAudio;
        private bool _isPublishingVideo;
        private bool _mirrorVideo;
        private bool _sipAudioConnected;
        private VisitParticipant _visitParticipant;

        public bool IsPhoneVisit { 
            get; 
            set; }

        public ParticipantConnectionStatus VideoConnectionStatus => _videoConnectionStatus;

        /// <summary>
        /// Every assignment re-evaluates the status image, even when the value does not change.
        /// </summary>
        public bool IsPublishingAudio
        {
            get { return _isPublishingAudio; }
            set
            {
                _isPublishingAudio = value;
                UpdateAudioVideoStatus();
            }
        }

        public bool IsPublishingVideo
        {
            get { return _isPublishingVideo; }
            set
            {
                _isPublishingVideo = value;
                UpdateAudioVideoStatus();
            }
        }

        public bool MirrorVideo
        {
            get
            {
                return _mirrorVideo;
            }
            set
            {
                _mirrorVideo = value;
            }
        }

        public ParticipantNameAlignment NameAlignment
        {
            get
            {
                return _nameAlignment;
            }
            set
            {
                _nameAlignment = value;
            }
        }

        /// <summary>
        /// Logs with the current UserId, which stays null until VisitParticipant has been given a
        /// non-null participant, then refreshes the status image.
        /// </summary>
        public void SetConnectionStatus(ParticipantConnectionStatus status)
        {
            Logger.Instance.Debug("BaseVideoView: SetConnectionStatus - UserId[{0}], Status[{1}].", new object[] { UserId, status });
            _videoConnectionStatus = status;
            UpdateAudioVideoStatus();
        }

        public string UserId { get; private set; }

        public bool SIPAudioConnected
        {
            get
            {
                return _sipAudioConnected;
            }
            set
            {
                _sipAudioConnected = value;
                UpdateAudioVideoStatus();
            }
        }

        /// <summary>
        /// Assigning null keeps the previous name and UserId, since both are only updated for a
        /// non-null participant.
        /// </summary>
        public VisitParticipant VisitParticipant
        {
            get { return _visitParticipant; }
            set
            {
                _visitParticipant = value;
                if (_visitParticipant != null)
                {
                    SetName(_visitParticipant.ParticipantName);
                    UserId = _visitParticipant.VideoId;
                }
            }
        }

        /// <summary>
        /// Reads as false on a phone visit whatever was stored; for example, set to true with
        /// IsPhoneVisit true, it returns false.
        /// </summary>
        public bool VideoStatusLabelHidden
        {
            get { return _videoStatusLabelHidden && !IsPhoneVisit; }
            set { _videoStatusLabelHidden = value; }
        }

        public string ConnectionId
        {
            get; set;
        }
        public string SIPConnectionId
        {
            get; set;
        }

        /// <summary>
        /// Forwards every assignment to the virtual SetNetworkStatus so a subclass can show the
        /// error at once.
        /// </summary>
        public VideoNetworkErrorType VideoNetworkErrorStatus
        {
            get { return _videoNetworkErrorStatus; }
            set
            {
                _videoNetworkErrorStatus = value;
                SetNetworkStatus(_videoNetworkErrorStatus);
            }
        }

        public BaseVideoView(Context context) :
            base(context)
        {
        }

        public BaseVideoView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
        }

        public BaseVideoView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
        }

        public BaseVideoView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Copies backing fields directly, so SetName is not called, UserId is not filled and the
        /// status image is not redrawn. VideoNetworkErrorStatus goes through its setter and calls
        /// the virtual SetNetworkStatus, which for a subclass runs before that subclass's
        /// constructor body. The copied label flag is the other view's effective value.
        /// </summary>
        public BaseVideoView(BaseVideoView other)
            : base(other.Context)
        {
            _visitParticipant = other.VisitParticipant;
            _videoConnectionStatus = other.VideoConnectionStatus;
            _isPublishingVideo = other.IsPublishingVideo;
            _isPublishingAudio = other.IsPublishingAudio;
            _videoStatusLabelHidden = other.VideoStatusLabelHidden;
            _nameAlignment = other.NameAlignment;
            MirrorVideo = other.MirrorVideo;
            ConnectionId = other.ConnectionId;
            SIPConnectionId = other.SIPConnectionId;
            _sipAudioConnected = other.SIPAudioConnected;
            VideoNetworkErrorStatus = other.VideoNetworkErrorStatus;
        }

        /// <summary>
        /// Assigns VisitParticipant through its property so name and UserId are applied. The
        /// publishing, connection and SIP values go straight to their fields without refreshing the
        /// status image. NameAlignment, ConnectionId, SIPConnectionId and IsPhoneVisit keep this
        /// view's values.
        /// </summary>
        public void Copy(BaseVideoView other)
        {
            VisitParticipant = other.VisitParticipant;
            VideoStatusLabelHidden = other.VideoStatusLabelHidden;
            MirrorVideo = other.MirrorVideo;
            _isPublishingVideo = other.IsPublishingVideo;
            _isPublishingAudio = other.IsPublishingAudio;
            _videoConnectionStatus = other.VideoConnectionStatus;
            _sipAudioConnected = other.SIPAudioConnected;
            VideoNetworkErrorStatus = other.VideoNetworkErrorStatus;
        }

        /// <summary>
        /// Sets the visibility of the View - must be overriden in app
        /// </summary>
        /// <param name="visible">visibility state</param>
        public virtual void SetVisibility(bool visible)
        {
        }

        /// <summary>
        /// Hides the status image - must be overriden in app
        /// </summary>
        protected virtual void HideStatusImage()
        {
        }

        /// <summary>
        /// Displays the status image - must be overriden in app
        /// </summary>
        /// <param name="status">status being displayed</param>
        protected virtual void ShowStatusImage(ParticipantStatus status)
        {
        }

        /// <summary>
        /// Sets user name for label - must be overriden in app
        /// </summary>
        /// <param name="name">name to set</param>
        protected virtual void SetName(string name)
        {
        }

        public virtual void SetNetworkStatus(VideoNetworkErrorType type)
        {
        }

        public virtual void UpdateViewSize(int width, int height)
        {
        }

        public virtual void UpdateActions(int participantCount)
        {
        }

        /// <summary>
        /// Chooses the image from the stored flags in priority order. For example, audio on, video
        /// off and SIPAudioConnected true shows SIP_AUDIO_ONLY; the same with SIP false shows
        /// AUDIO_ONLY.
        /// </summary>
        public void UpdateAudioVideoStatus()
        {
            // A connecting participant always shows WAITING, whatever they are publishing.
            if (_videoConnectionStatus == ParticipantConnectionStatus.CONNECTING)
            {
                ShowStatusImage(ParticipantStatus.WAITING);
                return;
            }

            if (_isPublishingAudio && _isPublishingVideo)
            {
                HideStatusImage();
            }
            else if (_isPublishingAudio)
            {
                //Display SIP connection status
                if (SIPAudioConnected)
                {
                    ShowStatusImage(ParticipantStatus.SIP_AUDIO_ONLY);
                }
                else
                {
                    ShowStatusImage(ParticipantStatus.AUDIO_ONLY);
                }
            }
            else if (_isPublishingVideo)
            {
                // Video without audio is shown as MUTED.
                ShowStatusImage(ParticipantStatus.MUTED);
            }
            else
            {
                // Neither stream published also hides the image, the same result as both
                // published.
                HideStatusImage();
            }
        }
    }
}
