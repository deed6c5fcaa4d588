/*
 * Runs the video visit through VideoManager.Instance. OnCreate wires the buttons and the manager's
 * events, then joins at once or after a provider-ready prompt that cannot be dismissed. JoinVisit
 * checks the visit's TokBox credentials and microphone and camera access before InitPlatform
 * connects. From then on the manager's events drive the screen: each remote participant gets one
 * view in _remoteViews, and the local view and the button labels follow what this phone publishes.
 * Ending the call only disconnects, and the SessionDisconnected that follows opens the
 * exam-complete screen and finishes this one.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DORVINIX.Mobile.Core;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// The video visit: this phone's camera and microphone join the visit's video session, and each
    /// other participant's video shows while they are in it. Ending the call, the back key or the
    /// provider ending the visit leaves the session for the exam-complete screen.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ExamRoomActivity : BaseActivity
    {
        /// <summary>
        /// VideoManager's key of this phone's own video; the others' are the user ids their
        /// connections carry.
        /// </summary>
        private const string LocalUserId = "local";

        /// <summary>
        /// The only video service the core speaks.
        /// </summary>
        private const string VideoProviderTokBox = "TokBox";

        /// <summary>
        /// One view per remote participant, keyed by the user id their connection carries, so a
        /// repeated connect event adds no second view and media events can find the right view.
        /// </summary>
        private readonly Dictionary<string, ExamRoomVideoView> _remoteViews = new Dictionary<string, ExamRoomVideoView>();
        private Visit _visit;
        private TextView _status;
        private LinearLayout _remoteVideos;
        private ExamRoomVideoView _localVideo;
        private Button _btnMute;
        private Button _btnVideo;
        private Button _btnSwitchCamera;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // While this is true, ActivityManager.RestartInactivityTimer stops the inactivity
            // count and starts none, so the user is not signed out during the visit; OnDestroy
            // sets it back to false.
            ZenraTiaApplication.IsExamRoomActive = true;
            SetContentView(Resource.Layout.ExamRoom);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.title_exam_room);

            _visit = JsonConvert.DeserializeObject<Visit>(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT));
            _status = FindViewById<TextView>(Resource.Id.examRoomStatus);
            _remoteVideos = FindViewById<LinearLayout>(Resource.Id.examRoomRemoteVideos);
            _localVideo = FindViewById<ExamRoomVideoView>(Resource.Id.examRoomLocalVideo);
            // VideoId is LocalUserId, the same key JoinVisit registers this view under with
            // SetLocalVideoView.
            _localVideo.VisitParticipant = new VisitParticipant { ParticipantName = Localize.ExamRoomSelf.t(this), VideoId = LocalUserId };
            _localVideo.SetConnectionStatus(ParticipantConnectionStatus.CONNECTING);

            _btnMute = FindViewById<Button>(Resource.Id.examRoomMuteButton);
            // Each toggle reads the manager's current state; the button labels change later, in
            // UpdateLocalView, once the manager reports the change.
            _btnMute.Click += delegate
            {
                if (VideoManager.Instance.PublishingAudio)
                    VideoManager.Instance.MuteAudio();
                else
                    VideoManager.Instance.UnmuteAudio();
            };
            _btnVideo = FindViewById<Button>(Resource.Id.examRoomVideoButton);
            _btnVideo.Click += delegate
            {
                if (VideoManager.Instance.PublishingVideo)
                    VideoManager.Instance.StopVideo();
                else
                    VideoManager.Instance.StartVideo();
            };
            _btnSwitchCamera = FindViewById<Button>(Resource.Id.examRoomSwitchCameraButton);
            _btnSwitchCamera.Click += delegate { VideoManager.Instance.SwitchCamera(); };
            FindViewById<Button>(Resource.Id.examRoomEndCallButton).Click += delegate { EndCall(); };

            // DestroyPlatform (OnDestroy) drops these handlers.
            var video = VideoManager.Instance;
            video.OnSessionConnected += SessionConnected;
            video.OnSessionConnectionFailed += SessionConnectionFailed;
            video.OnSessionDisconnected += SessionDisconnected;
            video.OnRemoteUserConnected += RemoteUserConnected;
            video.OnRemoteUserDisconnected += RemoteUserDisconnected;
            // Each remote media event flips one flag on that participant's view through
            // UpdateRemoteView, while all four local events share UpdateLocalView, which reads the
            // whole local state again.
            video.OnRemoteVideoStarted += (s, e) => UpdateRemoteView(e, v => v.IsPublishingVideo = true);
            video.OnRemoteVideoStopped += (s, e) => UpdateRemoteView(e, v => v.IsPublishingVideo = false);
            video.OnRemoteAudioStarted += (s, e) => UpdateRemoteView(e, v => v.IsPublishingAudio = true);
            video.OnRemoteAudioStopped += (s, e) => UpdateRemoteView(e, v => v.IsPublishingAudio = false);
            video.OnLocalVideoStarted += (s, e) => UpdateLocalView();
            video.OnLocalVideoStopped += (s, e) => UpdateLocalView();
            video.OnLocalAudioStarted += (s, e) => UpdateLocalView();
            video.OnLocalAudioStopped += (s, e) => UpdateLocalView();

            // PatientVisit may be null; comparing with true sends that case, like false, straight
            // to JoinVisit.
            if (_visit.PatientVisit?.ShowProviderReadyPrompt == true)
            {
                var alert = new Alert(this, Localize.ExamRoomProviderReadyTitle.t(this), Localize.ExamRoomProviderReadyMessage.t(this));
                alert.SetPositiveButton(Localize.ExamRoomJoin.t(this), JoinVisit);
                // Neither the back key nor a tap outside can dismiss the prompt, so joining is the
                // only way past it.
                alert.SetCancelable(false);
                alert.Show();
            }
            else
            {
                JoinVisit();
            }
        }

        public override void OnBackPressed()
        {
            // The back key does not finish the screen itself; it disconnects, and
            // SessionDisconnected does the navigation.
            EndCall();
        }

        protected override void OnDestroy()
        {
            // The session is left before the platform is torn down.
            VideoManager.Instance.Disconnect();
            VideoManager.Instance.DestroyPlatform();
            ZenraTiaApplication.IsExamRoomActive = false;
            base.OnDestroy();
        }

        /// <summary>
        /// Connects with the visit's video credentials; the session's events drive the screen from
        /// here on.
        /// </summary>
        private void JoinVisit()
        {
            VideoProvider provider = _visit.VideoProvider;
            // A missing provider, a provider other than TokBox or an empty session id stops here
            // with the failure status and no connection attempt.
            if (provider?.Provider != VideoProviderTokBox || string.IsNullOrEmpty(provider.SessionId))
            {
                ShowConnectionFailed(Localize.ExamRoomConnectionFailed.t(this));
                return;
            }
            // The microphone is checked first, and when it fails the camera is not checked;
            // missing either one shows the permissions message instead of connecting.
            if (!VideoManager.Instance.CheckMicrophoneAccess(this) || !VideoManager.Instance.CheckCameraAccess(this))
            {
                ShowConnectionFailed(Localize.ExamRoomPermissionsMissing.t(this));
                return;
            }
            VideoManager.Instance.SetLocalVideoView(LocalUserId, _localVideo);
            VideoManager.Instance.InitPlatform(this, provider.SessionId, provider.ApiKey, provider.Token, _visit.PatientVisit?.PatientVisitIdEncrypted);
        }

        /// <summary>
        /// Leaves the session; its end (SessionDisconnected) leaves the screen.
        /// </summary>
        private void EndCall()
        {
            VideoManager.Instance.Disconnect();
        }

        /// <summary>
        /// Views may only be changed on the UI thread, so each session handler does its view work
        /// inside RunOnUiThread.
        /// </summary>
        private void SessionConnected(object sender, UserEventArgs e)
        {
            RunOnUiThread(() =>
            {
                _status.Text = Localize.ExamRoomConnected.t(this);
                _localVideo.SetConnectionStatus(ParticipantConnectionStatus.CONNECTED);
                _btnMute.Enabled = true;
                _btnVideo.Enabled = true;
                _btnSwitchCamera.Enabled = true;
                // Publishing starts on connect, and the manager's local started events then
                // refresh the local view and the labels through UpdateLocalView.
                VideoManager.Instance.StartVideo();
                VideoManager.Instance.UnmuteAudio();
            });
        }

        private void SessionConnectionFailed(object sender, VideoPlatformErrorEventArgs e)
        {
            // The error code and message go to the log at Info level; the user sees only the
            // general failure text.
            Logger.Instance.Info("ExamRoomActivity: connection failed with {0}: {1}", e.ErrorCode, e.ErrorMessage);
            RunOnUiThread(() => ShowConnectionFailed(Localize.ExamRoomConnectionFailed.t(this)));
        }

        private void ShowConnectionFailed(string text)
        {
            _status.Text = text;
            _localVideo.SetConnectionStatus(ParticipantConnectionStatus.DISCONNECTED);
        }

        private void SessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                // A screen that is already finishing starts no exam-complete screen.
                if (IsFinishing)
                    return;
                var intent = new Intent(this, typeof(ExamCompleteActivity));
                // The participant token is passed on only when the visit has one.
                if (_visit.ParticipantToken != null)
                    intent.PutExtra(ApplicationSession.EXTRA_PARTICIPANT_TOKEN, _visit.ParticipantToken);
                StartActivity(intent);
                // Finishing takes the exam room off the back stack, so going back from
                // exam-complete does not return to the call.
                Finish();
            });
        }

        private void RemoteUserConnected(object sender, RemoteUserConnectedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                string userId = e.RemotePartyVideoData.userId;
                // A repeated connect event for a user already shown is ignored.
                if (_remoteViews.ContainsKey(userId))
                    return;
                var view = new ExamRoomVideoView(this, null);
                view.VisitParticipant = new VisitParticipant { ParticipantName = userId, VideoId = userId };
                view.SetConnectionStatus(ParticipantConnectionStatus.CONNECTING);
                _remoteViews.Add(userId, view);
                _remoteVideos.AddView(view);
                // The view joins _remoteVideos in the order participants connect, and only then is
                // it handed to the manager for that participant's video.
                VideoManager.Instance.InitializeRemoteUser(userId, view);
            });
        }

        private void RemoteUserDisconnected(object sender, RemoteUserEventArgs e)
        {
            RunOnUiThread(() =>
            {
                string userId = e.RemotePartyVideoData.userId;
                // An unknown user id skips the removal, but the left message still shows.
                if (_remoteViews.TryGetValue(userId, out ExamRoomVideoView view))
                {
                    _remoteVideos.RemoveView(view);
                    _remoteViews.Remove(userId);
                }
                Toast.MakeText(this, string.Format(Localize.ExamRoomLeftFormat.t(this), userId), ToastLength.Long).Show();
            });
        }

        /// <summary>
        /// What a participant sends has changed; their video is connected by then.
        /// </summary>
        private void UpdateRemoteView(RemoteUserEventArgs e, Action<ExamRoomVideoView> change)
        {
            RunOnUiThread(() =>
            {
                // Events for a user who has no view are dropped.
                if (_remoteViews.TryGetValue(e.RemotePartyVideoData.userId, out ExamRoomVideoView view))
                {
                    change(view);
                    // The first media event for a participant moves their view from connecting to
                    // connected; later events set the same status again.
                    view.SetConnectionStatus(ParticipantConnectionStatus.CONNECTED);
                }
            });
        }

        /// <summary>
        /// What this phone sends has changed (the user's buttons or the provider's mute).
        /// </summary>
        private void UpdateLocalView()
        {
            RunOnUiThread(() =>
            {
                // The state is read back from the manager, not from the event, so the labels
                // always match it: with video on and audio off, the video button shows
                // ExamRoomStopVideo and the mute button shows ExamRoomUnmute.
                bool video = VideoManager.Instance.PublishingVideo;
                bool audio = VideoManager.Instance.PublishingAudio;
                _localVideo.IsPublishingVideo = video;
                _localVideo.IsPublishingAudio = audio;
                _btnVideo.Text = (video ? Localize.ExamRoomStopVideo : Localize.ExamRoomStartVideo).t(this);
                _btnMute.Text = (audio ? Localize.ExamRoomMute : Localize.ExamRoomUnmute).t(this);
            });
        }
    }
}
