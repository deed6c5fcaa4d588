/*
 * Drives a simulated phone through video-visit scenarios: each test sends text commands to an
 * AppDevice, reads back the screen dump it returns, and checks the activity in front, the widgets
 * and the RenderView lines that describe local and remote video. Peer commands act as the other
 * party in the session, while VideoManager.Instance is the single shared video manager behind
 * every exam room. Tests that call into a screen directly first register a ResumedActivity through
 * Track, so the activity in front is known and can run the call on its UI thread. The last part of
 * the class checks VideoManager's signal, pause, stop and teardown rules.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using DORVINIX.Mobile.Core;
using Mobile.Android;
using Mobile.DOL.Common;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The video visit's jobs on the device, through the exam room, the OpenTok stand-in (the peer
    /// commands play the doctor) and the server replacement (which issues the visit's video
    /// credentials); then the rules of VideoManager the call rests on.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class VideoVisitTests
    {
        /// <summary>
        /// Opens the login screen as an invitation link would; every test that joins this way
        /// expects to land in a connected exam room.
        /// </summary>
        private const string JoinAsParticipant = "start LoginActivity BranchLinkAction=connectparticipant ParticipantToken=participant-1001";
        private const string Connected = "examRoomStatus: TextView \"Connected\"";
        private const string ConnectionFailed = "examRoomStatus: TextView \"Unable to connect to the visit.\"";

        /// <summary>
        /// The tests treat the first line of a screen dump as the name of the activity in front, so
        /// callers check it with StartsWith.
        /// </summary>
        private static string Top(string screen)
        {
            return screen.Split('\n')[0];
        }

        /// <summary>An exam room opened with these video credentials, as UIHelper opens it.</summary>
        private static string ExamRoom(string sessionId, string token)
        {
            // The extra is JSON nested inside a quoted value, so each inner quote is written as
            // \\\" in C#, which gives \" in the command; ExamRoom("", "") therefore opens a room
            // with an empty SessionId and Token.
            return "start ExamRoomActivity PatientVisit=\"{\\\"PatientVisit\\\":{\\\"PatientVisitIdEncrypted\\\":\\\"V-1001\\\"},"
                + "\\\"VideoProvider\\\":{\\\"Provider\\\":\\\"TokBox\\\",\\\"ApiKey\\\":\\\"46100001\\\",\\\"SessionId\\\":\\\"" + sessionId + "\\\",\\\"Token\\\":\\\"" + token + "\\\"}}\"";
        }

        [Fact]
        public void ParticipantJoinsAndSeesTheDoctorComeAndTurnVideoOff()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                var screen = app.Run(JoinAsParticipant);
                Assert.StartsWith("ExamRoomActivity", Top(screen));
                Assert.Contains(Connected, screen);
                // Before anyone else joins, the only RenderView is the phone's own, which is why
                // it alone names a camera.
                Assert.Contains("RenderView [front camera, audio on, video on]", screen);

                screen = app.Run("peer join Doctor");
                Assert.Contains("videoName: TextView \"Doctor\"", screen);
                // A remote view carries no camera, so this line can only match the doctor's
                // stream.
                Assert.Contains("RenderView [audio on, video on]", screen);

                screen = app.Run("peer video Doctor off");
                Assert.Contains("videoStatus: TextView \"Video off\"", screen);
                Assert.Contains("RenderView [audio on, video off]", screen);
            }
        }

        [Fact]
        public void StartEvisitStartsThePatientsVisitAfterTheProviderReadyPrompt()
        {
            using (var app = new AppDevice())
            {
                // Tracking starts before logging in, so Current already holds the resumed screen
                // when StartEvisit is called.
                var resumed = Track();
                app.LogIn();

                // StartEvisit has to run on the UI thread of the screen in front, and its result
                // is discarded; the next "screen" command reads what it produced.
                resumed.Current.RunOnUiThread(() => _ = UIHelper.StartEvisit(resumed.Current, new PatientVisit { PatientVisitIdEncrypted = "V-1001", ShowProviderReadyPrompt = true }));
                var screen = app.Run("screen");
                Assert.StartsWith("ExamRoomActivity", Top(screen));
                Assert.Contains("dialog: \"Your Provider Is Ready\"", screen);
                Assert.Contains(Connected, app.Run("tap \"Join Visit\""));

                // Another user's visit is refused, and the screen stays.
                app.Run("tap examRoomEndCallButton", "tap ExamComplete_BtnFinish");
                // The call was ended and finished just before, so HomeActivity is in front when
                // the visit of another user is requested.
                resumed.Current.RunOnUiThread(() => _ = UIHelper.StartEvisit(resumed.Current, new PatientVisit { PatientVisitIdEncrypted = "V-1003" }));
                screen = app.Run("screen");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.Contains("This visit was not found.", screen);
            }
        }

        [Fact]
        public void ButtonsChangeWhatThePhoneSends()
        {
            using (var app = new AppDevice())
            {
                app.Run(JoinAsParticipant);

                // Camera state carries over, so every later local RenderView in this test says
                // back camera.
                Assert.Contains("RenderView [back camera, audio on, video on]", app.Run("tap examRoomSwitchCameraButton"));

                var screen = app.Run("tap examRoomMuteButton");
                Assert.Contains("RenderView [back camera, audio off, video on]", screen);
                Assert.Contains("videoStatus: TextView \"Muted\"", screen);
                Assert.Contains("examRoomMuteButton: Button \"Unmute\"", screen);
                Assert.Contains("RenderView [back camera, audio on, video on]", app.Run("tap examRoomMuteButton"));

                screen = app.Run("tap examRoomVideoButton");
                // Read right after the tap, with no other command in between, so the flag has
                // changed by the time the tap returns.
                Assert.False(VideoManager.Instance.PublishingVideo);
                // No peer has joined, so any RenderView at all would be the local one; its absence
                // shows the local view is removed.
                Assert.DoesNotContain("RenderView", screen);
                Assert.Contains("videoStatus: TextView \"Video off\"", screen);
                Assert.Contains("examRoomVideoButton: Button \"Start Video\"", screen);
                Assert.Contains("RenderView [back camera, audio on, video on]", app.Run("tap examRoomVideoButton"));
                Assert.True(VideoManager.Instance.PublishingVideo);
            }
        }

        [Fact]
        public void TheDoctorMutesLeavesAndEndsTheVisit()
        {
            using (var app = new AppDevice())
            {
                app.Run(JoinAsParticipant, "peer join Doctor");

                var screen = app.Run("peer signal Doctor <<ModeratorMute>>");
                Assert.Contains("RenderView [front camera, audio off, video on]", screen);
                Assert.Contains("examRoomMuteButton: Button \"Unmute\"", screen);
                Assert.Contains("RenderView [front camera, audio on, video on]", app.Run("peer signal Doctor <<ModeratorUnmute>>"));

                screen = app.Run("peer leave Doctor");
                // The quotes keep this exact: the toast text "Doctor left the visit." contains
                // Doctor but never "Doctor" with a closing quote straight after it.
                Assert.DoesNotContain("\"Doctor\"", screen);
                Assert.Contains("toast: \"Doctor left the visit.\"", screen);

                app.Run("peer join Doctor");
                screen = app.Run("peer signal Doctor <<ModeratorDisconnect>>");
                Assert.StartsWith("ExamCompleteActivity", Top(screen));
                // Once the moderator disconnects, peer commands fail, which shows the phone left
                // the session instead of only changing screens.
                Assert.Contains("! no video session is connected", app.Run("peer join Nurse"));
            }
        }

        [Fact]
        public void LeavingTheExamRoomForANotificationLeavesTheSession()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // "home" puts the exam room in the background before the push arrives, and tapping
                // the notification then replaces the call screen.
                app.Run(JoinAsParticipant, "peer join Doctor", "home", "push MsgType=DISCHARGE_READY alert=Summary PatientVisitIdEncrypted=V-1001");
                Assert.StartsWith("DischargeActivity", Top(app.Run("tap Summary")));
                // A signal that fails here proves that leaving for the discharge screen also left
                // the video session.
                Assert.Contains("! no video session is connected", app.Run("peer signal Doctor <<ModeratorMute>>"));
            }
        }

        [Fact]
        public void EndCallThanksAndContinueRejoinsWithTheInvitation()
        {
            using (var app = new AppDevice())
            {
                app.Run(JoinAsParticipant, "peer join Doctor");

                var screen = app.Run("tap examRoomEndCallButton");
                Assert.StartsWith("ExamCompleteActivity", Top(screen));
                Assert.Contains("ExamComplete_Banner: TextView \"Thank you for using ZenraTia.\"", screen);

                // Continue joins again with the same invitation, and the doctor who stayed is
                // shown again.
                screen = app.Run("tap ExamComplete_BtnContinue");
                Assert.Contains(Connected, screen);
                Assert.Contains("videoName: TextView \"Doctor\"", screen);

                app.Run("tap examRoomEndCallButton");
                // This test never logs in, so finishing returns to the login screen.
                Assert.StartsWith("LoginActivity", Top(app.Run("tap ExamComplete_BtnFinish")));

                // A participant token the server does not know; Continue must leave the screen in
                // place and show the error.
                app.Run("start ExamCompleteActivity ParticipantToken=forged");
                screen = app.Run("tap ExamComplete_BtnContinue");
                Assert.StartsWith("ExamCompleteActivity", Top(screen));
                Assert.Contains("This visit invitation is not valid.", screen);
            }
        }

        [Fact]
        public void AnEmptyTokenOrNoSessionShowsTheConnectionFailed()
        {
            using (var app = new AppDevice())
            {
                var screen = app.Run(ExamRoom("session-1001", ""));
                Assert.Contains(ConnectionFailed, screen);
                // With no connection, the call buttons stay disabled.
                Assert.Contains("examRoomMuteButton: Button \"Mute\" [disabled]", screen);
                app.Run("back");

                // Here the token is filled but the session id is empty, and the failure is the
                // same.
                Assert.Contains(ConnectionFailed, app.Run(ExamRoom("", "46100001 session-1001 {}")));
            }
        }

        [Fact]
        public void SignalsActOnlyWhenTheyAreModeratorOrMediaMessages()
        {
            // No device is needed here: the handler is called directly with a null sender.
            var video = VideoManager.Instance;
            var heard = new List<string>();
            System.EventHandler<RemoteUserEventArgs> remote(string what) => (s, e) => heard.Add(e.RemotePartyVideoData.userId + " " + what);
            System.EventHandler moderator(string what) => (s, e) => heard.Add(what);
            var mute = moderator("mute");
            var unmute = moderator("unmute");
            var drop = moderator("drop");
            video.OnModeratorMute += mute;
            video.OnModeratorUnmute += unmute;
            video.OnModeratorDrop += drop;
            video.OnRemoteAudioStarted += remote("audio on");
            video.OnRemoteAudioStopped += remote("audio off");
            video.OnRemoteVideoStarted += remote("video on");
            video.OnRemoteVideoStopped += remote("video off");
            try
            {
                // Every signal is sent with the media type, including the moderator ones; "hello"
                // matches no command, so eight inputs yield the seven entries expected below.
                foreach (var data in new[] { "<<MuteAudio>>", "<<UnmuteAudio>>", "<<StopVideo>>", "<<StartVideo>>", "hello", "<<ModeratorMute>>", "<<ModeratorUnmute>>", "<<ModeratorDisconnect>>" })
                    video.SignalReceivedHandler(null, new SignalReceivedEventArgs(new RemotePartyVideoData { userId = "Doctor" }, new SignalInfo(VideoManager.SIGNAL_TYPE_MEDIA, data)));

                // The order of entries follows the order of the inputs, since each handler fires
                // when its signal is handled.
                Assert.Equal(new[] { "Doctor audio off", "Doctor audio on", "Doctor video off", "Doctor video on", "mute", "unmute", "drop" }, heard);
            }
            finally
            {
                video.OnModeratorMute -= mute;
                video.OnModeratorUnmute -= unmute;
                video.OnModeratorDrop -= drop;
                // Tears down the singleton's platform so later tests start without this session.
                video.DestroyPlatform();
            }
        }

        [Fact]
        public void PausedWithNoLocalViewTheDoctorsVideoComesBackOnResume()
        {
            using (var app = new AppDevice())
            {
                var resumed = Track();
                // With no session in its credentials the exam room sets no local view; the call joins here.
                app.Run(ExamRoom("", ""));
                var video = VideoManager.Instance;
                // Joins the call from the test instead of the screen, with the same credential
                // values the empty-token test passes to ExamRoom.
                resumed.Current.RunOnUiThread(() => video.InitPlatform(resumed.Current, "session-1001", "46100001", "46100001 session-1001 {}", null));
                Assert.Contains("RenderView [audio on, video on]", app.Run("wait", "peer join Doctor"));

                // Pause and Resume run on the UI thread of the screen in front, as a screen's own
                // lifecycle calls would.
                resumed.Current.RunOnUiThread(video.Pause);
                Assert.Contains("RenderView [paused]", app.Run("screen"));
                resumed.Current.RunOnUiThread(() => video.Resume(false));
                Assert.Contains("RenderView [audio on, video on]", app.Run("screen"));
                // After resuming, the manager reports CONNECTED again and the doctor's view is
                // restored even though no local view was ever set.
                Assert.Equal(VideoState.CONNECTED, video.VideoState);
            }
        }

        [Fact]
        public void StopVideoAndDisconnectTellTheCallerWhenDone()
        {
            using (var app = new AppDevice())
            {
                var resumed = Track();
                app.Run(JoinAsParticipant);
                bool stopped = false, disconnected = false;
                resumed.Current.RunOnUiThread(() => VideoManager.Instance.StopVideo(() => stopped = true));
                Assert.Contains("examRoomVideoButton: Button \"Start Video\"", app.Run("screen"));
                // The flag is checked after the screen is read, so the callback has run by the
                // time StopVideo's effect is visible.
                Assert.True(stopped);
                resumed.Current.RunOnUiThread(() => VideoManager.Instance.Disconnect(() => disconnected = true));
                Assert.StartsWith("ExamCompleteActivity", Top(app.Run("screen")));
                Assert.True(disconnected);
            }
        }

        [Fact]
        public void TheExamRoomTurnedWithThePhoneStaysInTheVisitWithoutTheOldScreensHandlers()
        {
            using (var app = new AppDevice())
            {
                var resumed = Track();
                app.Run(JoinAsParticipant, "peer join Doctor");
                bool heard = false;
                // This subscriber stands for a handler of the old screen: after the recreate it
                // must not be called, while the new screen still connects and shows the doctor.
                VideoManager.Instance.OnModeratorMute += (s, e) => heard = true;

                // Turning the phone recreates the screen: the old one destroys the platform, the new one joins again.
                resumed.Current.RunOnUiThread(resumed.Current.Recreate);
                var screen = app.Run("screen");
                Assert.Contains(Connected, screen);
                Assert.Contains("videoName: TextView \"Doctor\"", screen);
                app.Run("peer signal Doctor <<ModeratorMute>>");
                Assert.False(heard);
            }
        }

        /// <summary>Follows the activity in front, for calls made on its UI thread.</summary>
        private static ResumedActivity Track()
        {
            // Registered on the application, so it sees every activity the tests open from here
            // on.
            var resumed = new ResumedActivity();
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(resumed);
            return resumed;
        }

        /// <summary>The activity in front, for calls a screen would make.</summary>
        private sealed class ResumedActivity : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            /// <summary>
            /// Set only on resume, so it keeps the last screen that came to the front until another
            /// one resumes.
            /// </summary>
            public Activity Current { get; private set; }

            public void OnActivityResumed(Activity activity)
            {
                Current = activity;
            }

            /// <summary>
            /// The remaining callbacks are empty because only the resume event is needed to track
            /// Current.
            /// </summary>
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityStarted(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }
        }
    }
}
