/*
 * Drives the visit participant screen with text commands and checks which screen each run ends on,
 * the error marks on its fields, and what mail the server sent. Top returns a screen's first line,
 * which names the activity in front. Mails reads the server's /outbox as JSON and returns each
 * mail's Text, filtered by recipient when an address is given. The tests use it to pull the
 * invitation token out of a mail or to show that no mail went out.
 */
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The visit-participant screen's jobs on the device against the server replacement: inviting
    /// to a visit the user manages, capturing a participant for the caller, and the field checks.
    /// A screen the device starts has no caller: the device shows the result it returns. What the
    /// server holds is seen through the invitation mail in its outbox and the link in it.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class ParticipantDetailsTests
    {
        /// <summary>
        /// In managing mode the invitation goes through the server, for visit V-1001.
        /// </summary>
        private const string Managing = "start ParticipantDetailsActivity PatientVisitIdEncrypted=V-1001 IsManagingParticipants=true";

        private static string Top(string screen)
        {
            return screen.Split('\n')[0];
        }

        /// <summary>The texts of the mails the server sent to the address (all mail for null).</summary>
        private static string[] Mails(AppDevice app, string address = null)
        {
            // .Result blocks until the request completes. ToArray runs inside both using blocks,
            // so the texts are copied out before the client and the parsed document are disposed.
            using (var http = new HttpClient())
            using (var outbox = JsonDocument.Parse(http.GetStringAsync(app.Server.BaseUrl + "/outbox" + (address == null ? "" : "?to=" + address)).Result))
                return outbox.RootElement.EnumerateArray().Select(m => m.GetProperty("Text").GetString()).ToArray();
        }

        [Fact]
        public void InviteStoresTheParticipantWhoseLinkOpensTheExamRoom()
        {
            using (var app = AppDevice.SignedIn())
            {
                app.Run(Managing, "type participantNameText Ann Lee", "type participantEmailText ann@example.com");

                // A sent invitation leaves the screen and returns to home.
                Assert.StartsWith("HomeActivity", Top(app.Run("tap participantSaveButton")));

                // Single fails the test unless exactly one mail went to ann. The token is the
                // non-space text after ParticipantToken=.
                var token = Regex.Match(Mails(app, "ann@example.com").Single(), "ParticipantToken=(\\S+)").Groups[1].Value;
                // Opening the token through the connectparticipant link action lands in the exam
                // room, connected.
                var screen = app.Run("start LoginActivity BranchLinkAction=connectparticipant ParticipantToken=" + token);
                Assert.StartsWith("ExamRoomActivity", Top(screen));
                Assert.Contains("examRoomStatus: TextView \"Connected\"", screen);
            }
        }

        [Fact]
        public void CaptureReturnsTheParticipantHandedInWithoutCallingTheServer()
        {
            using (var app = AppDevice.SignedIn())
            {
                // The participant is passed in as JSON with escaped quotes. With
                // IsManagingParticipants=false the fields are filled from it and the button reads
                // Add Participant.
                var screen = app.Run("start ParticipantDetailsActivity PatientVisitIdEncrypted=V-1001 IsManagingParticipants=false "
                    + "VisitParticipant=\"{\\\"ParticipantName\\\":\\\"Bo Ray\\\",\\\"ParticipantEmail\\\":\\\"bo@example.com\\\"}\"");
                Assert.Contains("participantNameText: EditText \"Bo Ray\"", screen);
                Assert.Contains("participantEmailText: EditText \"bo@example.com\"", screen);
                Assert.Contains("participantSaveButton: Button \"Add Participant\"", screen);

                screen = app.Run("tap participantSaveButton");
                Assert.StartsWith("HomeActivity", Top(screen));
                // Saving hands the entered fields back in the result and sends no mail at all.
                Assert.Contains("ParticipantDetailsActivity returned Ok: InvitedParticipantName=Bo Ray, InvitedParticipantEmail=bo@example.com", screen);
                Assert.Empty(Mails(app));
            }
        }

        [Fact]
        public void BadFieldsShowTheirErrorsAndNothingIsSent()
        {
            using (var app = AppDevice.SignedIn())
            {
                // A name of only spaces is treated as empty, and ann.example.com fails the address
                // check.
                app.Run(Managing, "type participantNameText \"  \"", "type participantEmailText ann.example.com");

                var screen = app.Run("tap participantSaveButton");
                // The form stays in front, with an error on each field.
                Assert.StartsWith("ParticipantDetailsActivity", Top(screen));
                Assert.Contains("participantNameText: EditText \"  \" [error: Please enter the participant's name.]", screen);
                Assert.Contains("participantEmailText: EditText \"ann.example.com\" [error: Please enter a valid e-mail address.]", screen);
                Assert.Empty(Mails(app));

                // Retyping the name clears only the name's error; the address keeps its error.
                var lines = app.Run("type participantNameText Ann Lee").Split('\n').Select(l => l.Trim()).ToList();
                Assert.Contains("participantNameText: EditText \"Ann Lee\"", lines);
                Assert.Contains("participantEmailText: EditText \"ann.example.com\" [error: Please enter a valid e-mail address.]", lines);
            }
        }

        [Fact]
        public void AVisitOfAnotherUserIsRefusedAndTheScreenStays()
        {
            using (var app = AppDevice.SignedIn())
            {
                // V-1003 belongs to another user, so the server refuses the invitation.
                var screen = app.Run("start ParticipantDetailsActivity PatientVisitIdEncrypted=V-1003 IsManagingParticipants=true",
                    "type participantNameText Ann Lee", "type participantEmailText ann@example.com", "tap participantSaveButton");

                Assert.Contains("Invitation Not Sent", screen);
                Assert.Contains("This visit was not found.", screen);
                // OK closes the refusal and leaves the form open, and still no mail was sent.
                Assert.StartsWith("ParticipantDetailsActivity", Top(app.Run("tap OK")));
                Assert.Empty(Mails(app));
            }
        }
    }
}
