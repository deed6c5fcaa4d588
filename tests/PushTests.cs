/*
 * Exercises push handling on an AppDevice. The push command carries a message type, alert text and
 * visit id. Tests check whether the app shows a dialog activity while in front, posts a
 * notification after the home command, or drops the message. Some tests first log in through
 * ScheduledLink so that a visit is active. The inactivity test passes short timeout settings to
 * the device and reads the screen at fixed waits.
 */
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// Push notifications (the device's push command plays Firebase), the notification dialog, the
    /// discharge screen and the inactivity timeout on the device against the server replacement;
    /// then the push service's rules: each type's notification id and dialog, and the drops.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class PushTests
    {
        /// <summary>Logging in through this link makes jane's visit V-1002 active.</summary>
        private const string ScheduledLink = "start LoginActivity BranchLinkAction=viewscheduledvisit PatientVisitIdEncrypted=V-1002 VisitToken=scheduled-jane-1002";

        /// <summary>
        /// The visit id is always quoted, so blank and empty ids reach the device unchanged, as the
        /// drop test needs.
        /// </summary>
        private static string Push(string type, string visit, string alert = "News")
        {
            return "push MsgType=" + type + " alert=\"" + alert + "\" PatientVisitIdEncrypted=\"" + visit + "\"";
        }

        [Fact]
        public void DoctorReadyRingsAndOkStartsTheVisitWhichDropsTheSamePush()
        {
            using (var app = new AppDevice())
            {
                app.Run(ScheduledLink);
                app.LogIn();
                // In front, a ready push for the active visit opens the dialog activity with its
                // alert text, sound and vibration pattern; Cancel returns to Home without starting
                // anything.
                var screen = app.Run(Push("DOCTOR_READY", "V-1002", "Your doctor is ready"));
                Assert.StartsWith("AppDialogActivity", screen);
                Assert.Contains("description: TextView \"Your doctor is ready\"", screen);
                Assert.Contains("sound: content://settings/system/notification_sound", screen);
                Assert.Contains("vibration: 1, 200, 400, 200, 400, 200, 400 ms", screen);
                Assert.StartsWith("HomeActivity", app.Run("tap Cancel"));

                // OK starts the visit in the exam room; once the visit is joined, the same push
                // leaves the exam room on top instead of opening another dialog.
                screen = app.Run(Push("DOCTOR_READY", "V-1002"), "tap OK");
                Assert.StartsWith("ExamRoomActivity", screen);
                Assert.Contains("dialog: \"Your Provider Is Ready\"", screen);
                app.Run("tap \"Join Visit\"");
                Assert.StartsWith("ExamRoomActivity", app.Run(Push("DOCTOR_READY", "V-1002")));
            }
        }

        [Fact]
        public void ARefusedVisitStartIsShownBeforeTheDialogCloses()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // The dialog is started directly with type 1 and a visit the server does not know;
                // the refusal is shown inside the still-open dialog, which closes only on the next
                // OK.
                var screen = app.Run("start AppDialogActivity NotifType=1 PatientVisit=\"{'PatientVisitIdEncrypted':'V-1003'}\"", "tap okButton");
                Assert.StartsWith("AppDialogActivity", screen);
                Assert.Contains("This visit was not found.", screen);
                Assert.StartsWith("HomeActivity", app.Run("tap OK"));
            }
        }

        [Fact]
        public void DischargeReadyOpensTheServersSummary()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                var screen = app.Run(Push("DISCHARGE_READY", "V-1001"), "tap \"View Details\"");
                Assert.StartsWith("DischargeActivity: \"Visit Summary\"", screen);
                Assert.Contains("dischargeSummary: TextView \"Diagnosis: acute bronchitis.", screen);

                // A result-ready push for a visit with no summary yet ends on the not-ready
                // message instead of summary text.
                screen = app.Run("back", Push("DIAGNOSTIC_RESULT_READY", "V-2001"), "tap \"View Details\"");
                Assert.Contains("The summary of this visit is not ready yet.", screen);
            }
        }

        [Fact]
        public void InTheBackgroundAPushPostsANotificationWhoseTapOpensHome()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // home sends the app to the background, so the push becomes notification 10000
                // with sound and vibration instead of a dialog.
                var screen = app.Run("home", Push("DOCTOR_READY", "V-2001", "Your doctor is ready"));
                Assert.Contains("notification 10000: \"ZenraTia\" \"Your doctor is ready\" [sound] [vibration]", screen);

                // Tapping the notification opens Home with the visit id and type 1 as extras and
                // removes the notification.
                screen = app.Run("tap \"Your doctor is ready\"");
                Assert.StartsWith("HomeActivity", screen);
                Assert.Contains("NotifEncryptedVisitId: V-2001", screen);
                Assert.Contains("NotifType: 1", screen);
                Assert.DoesNotContain("notification", screen);
            }
        }

        [Fact]
        public void TappingADoctorReadyNotificationStartsTheActiveVisitOnce()
        {
            using (var app = new AppDevice())
            {
                app.Run(ScheduledLink);
                app.LogIn();
                var screen = app.Run("home", Push("DOCTOR_READY", "V-1002", "Your doctor is ready"), "tap \"Your doctor is ready\"");
                Assert.StartsWith("ExamRoomActivity", screen);
                Assert.Contains("dialog: \"Your Provider Is Ready\"", screen);
                // Joining, ending the call and finishing the exam brings the app back to Home.
                Assert.StartsWith("HomeActivity", app.Run("tap \"Join Visit\"", "tap examRoomEndCallButton", "tap ExamComplete_BtnFinish"));
            }
        }

        [Fact]
        public void InactivityWarnsThenLogsOutAndATouchRestartsTheCount()
        {
            // Warning at 3 s and logout at 5 s of idle time. Trace: the tap at 1.5 s restarts the
            // count, so Home is still shown 1.5 s later. At 3 s idle the warning appears, then 2 s
            // more reaches 5 s and logs out.
            using (var app = new AppDevice(null, ("inactivity_warning_seconds", "3"), ("inactivity_logout_seconds", "5")))
            {
                app.LogIn();
                app.Run("wait 1500", "tap listView_extras");
                Assert.StartsWith("HomeActivity", app.Run("wait 1500"));

                var screen = app.Run("wait 1500");
                Assert.StartsWith("AppDialogActivity", screen);
                Assert.Contains("okButton", screen);
                // The warning offers only OK, no cancel button.
                Assert.DoesNotContain("cancelButton", screen);

                screen = app.Run("wait 2000");
                Assert.StartsWith("LoginActivity", screen);
                Assert.Contains("dialog: \"Logged Out\"", screen);
            }
        }

        /// <summary>
        /// Ids run from 10000 to 10003 for the four visit types, and SURVEY posts with 0. With no
        /// okButton given, the app stays on Home in front; this covers SURVEY and the order-ready
        /// type.
        /// </summary>
        [Theory]
        [InlineData("DOCTOR_READY", 10000, "okButton: Button \"OK\"")]
        [InlineData("DISCHARGE_READY", 10001, "okButton: Button \"View Details\"")]
        [InlineData("DIAGNOSTIC_ORDER_READY", 10002, null)]
        [InlineData("DIAGNOSTIC_RESULT_READY", 10003, "okButton: Button \"View Details\"")]
        [InlineData("SURVEY", 0, null)]
        public void EachTypeHasItsNotificationIdAndItsDialog(string type, int id, string okButton)
        {
            using (var app = new AppDevice())
            {
                app.Run(ScheduledLink);
                app.LogIn();
                var screen = app.Run(Push(type, "V-1002"));
                Assert.Contains(okButton ?? "HomeActivity", screen);
                // back dismisses the dialog; with no dialog, screen only reads the dump, so the
                // home command below starts from Home either way.
                app.Run(okButton == null ? "screen" : "back");
                Assert.Contains("notification " + id + ": ", app.Run("home", Push(type, "V-1002")));
            }
        }

        [Fact]
        public void APushWithoutAVisitOrForAnInactiveVisitIsDroppedButTheExamRoomStillShowsADischarge()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // A blank visit id is dropped in front, and so is a doctor-ready push for a visit
                // that is not active.
                Assert.StartsWith("HomeActivity", app.Run(Push("DISCHARGE_READY", " ")));
                Assert.StartsWith("HomeActivity", app.Run(Push("DOCTOR_READY", "V-2001")));
                // An empty visit id also posts no notification in the background.
                Assert.DoesNotContain("notification", app.Run("home", Push("DISCHARGE_READY", "")));

                // After the participant link for visit V-1001, a discharge push for that visit is
                // no longer dropped and opens the dialog.
                app.Run("start LoginActivity BranchLinkAction=connectparticipant ParticipantToken=participant-1001");
                Assert.StartsWith("AppDialogActivity", app.Run(Push("DISCHARGE_READY", "V-1001")));
            }
        }
    }
}
