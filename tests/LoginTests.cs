/*
 * Runs the login screen's flows end to end. Each test builds an AppDevice, sends host commands
 * such as tap, type, start and back, and asserts on the text of the returned screen dump. Tests
 * vary the server with version options and stop it with Server.Dispose to make requests fail. They
 * restart the device to test what survives on disk, and start LoginActivity with link extras for
 * the deep-link cases.
 */
using System.Linq;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The login and change-password screens' jobs, run on the device against the server
    /// replacement as a user runs them.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class LoginTests
    {
        /// <summary>
        /// The dump's first line names the foreground activity with its title, or gives the host's
        /// home-screen text when no app screen is open.
        /// </summary>
        private static string Top(string screen)
        {
            return screen.Split('\n')[0];
        }

        [Fact]
        public void PasswordLoginChecksFieldsAndTheServersAnswer()
        {
            using (var app = new AppDevice())
            {
                // Empty fields are checked before any request, and OK closes that dialog. Each
                // later failure is dismissed with back before the next try.
                Assert.Contains("Please enter your user name.", app.Run("tap loginButton"));
                app.Run("tap OK");
                Assert.Contains("The user name or password is incorrect.", app.LogIn("jane", "Wrong123"));
                app.Run("back");
                // lucy is expected to be refused with the date before which she may not log in,
                // even though her password is right.
                Assert.Contains("You can log in from 2040-01-01.", app.LogIn("lucy", "Passw0rd!"));
                app.Run("back");
                Assert.StartsWith("HomeActivity", Top(app.LogIn()));
            }
        }

        [Fact]
        public void RememberedUserNameSurvivesARestart()
        {
            using (var app = new AppDevice())
            {
                // The checkbox state and user name are expected to be stored in the data folder,
                // which Restart keeps while the app's memory is cleared.
                app.Run("check chkRememberUserName");
                app.LogIn();
                app.Restart();
                var screen = app.Run("screen");
                Assert.Contains("userNameText: EditText \"jane\"", screen);
                Assert.Contains("chkRememberUserName: CheckBox \"Remember user name\" [checked]", screen);
            }
        }

        [Fact]
        public void ResetAndRegisterLinksOpenTheirScreens()
        {
            using (var app = new AppDevice())
            {
                Assert.StartsWith("ResetPasswordActivity", Top(app.Run("tap resetLogin")));
                app.Run("back");
                // The registration screen's dump lists its extras; here it was opened from login,
                // not from a scheduled-visit landing page.
                Assert.Contains("FromScheduledVisitLandingPage: false", app.Run("tap registerButton"));
            }
        }

        [Fact]
        public void NewerVersionOffersTheUpgradeAndTheProvidersShow()
        {
            // The option makes the server report a newer version than the app. Since this upgrade
            // is optional, OK opens the store and the login screen stays, with the identity
            // providers' buttons shown.
            using (var app = new AppDevice(new[] { "--newest-version", "6.0.0" }))
            {
                var screen = app.Run("screen");
                Assert.Contains("Version 6.0.0 of the app is available. Would you like to update now?", screen);
                Assert.Contains("Button \"Sign in with MyChart\"", screen);
                Assert.Contains("opened: market://details?id=com.dorvinix.zenratia", app.Run("tap OK"));
                Assert.StartsWith("LoginActivity", Top(app.Run("screen")));
            }
        }

        [Fact]
        public void BelowTheMinimumVersionTheUpgradeIsForced()
        {
            // Below the minimum version the dialog has no Cancel, and OK leaves the app entirely.
            using (var app = new AppDevice(new[] { "--minimum-version", "6.0.0" }))
            {
                Assert.DoesNotContain("[Cancel]", app.Run("screen"));
                Assert.Equal("home screen (no app screen open)", Top(app.Run("tap OK")));
            }
        }

        [Fact]
        public void EpicOpensTheAuthorizePageOrSaysDiscoveryFailed()
        {
            using (var app = new AppDevice())
            {
                // The authorize URL is built on the server's own address. Once the server is
                // disposed, discovery fails and a message shows instead.
                Assert.Contains("opened: " + app.Server.BaseUrl + "/sso/epic/authorize?response_type=code&redirect_uri=", app.Run("tap \"Sign in with MyChart\""));
                app.Server.Dispose();
                Assert.Contains("Unable to open the sign-in page.", app.Run("tap \"Sign in with MyChart\""));
            }
        }

        [Fact]
        public void OpenIdSignsInThroughTheProviderAndLogsIn()
        {
            using (var app = new AppDevice())
            {
                // The provider's redirect completes within the same command, so the screen that
                // reports the opened page already shows home.
                var screen = app.Run("tap \"Sign in with OpenID\"");
                Assert.Contains("opened: " + app.Server.BaseUrl + "/sso/openid/authorize?", screen);
                Assert.StartsWith("HomeActivity", Top(screen));
            }
        }

        [Fact]
        public void OpenIdSaysDiscoveryFailed()
        {
            using (var app = new AppDevice())
            {
                app.Server.Dispose();
                // Carriage returns are stripped so the title and the message on the next line
                // match whatever line endings the dump uses.
                Assert.Contains("dialog: \"Failure\"\n  Unable to launch 3rd party login page.", app.Run("tap \"Sign in with OpenID\"").Replace("\r", ""));
            }
        }

        [Fact]
        public void DeepLinksOpenTheirScreensAndRefuseBadTokens()
        {
            using (var app = new AppDevice())
            {
                // Each BranchLinkAction with its token opens its own screen, and back returns to
                // login between cases.
                Assert.Contains("SecurityQuestionList", app.Run("start LoginActivity BranchLinkAction=resetpassword PasswordResetToken=reset-jane-4821 PatientIdEncrypted=U-jane-7f3a"));
                app.Run("back");
                Assert.Contains("RegistrationInviteToken: invite-sam-3310", app.Run("start LoginActivity BranchLinkAction=registerinvite RegistrationInviteToken=invite-sam-3310"));
                app.Run("back");
                Assert.StartsWith("ExamRoomActivity", Top(app.Run("start LoginActivity BranchLinkAction=connectparticipant ParticipantToken=participant-1001")));
                app.Run("back");
                // The V-1002 link asks for a login first, while the V-1003 link passes its id on
                // as ScheduledVisitId without asking.
                Assert.Contains("toast: \"Please log in to connect to your visit.\"", app.Run("start LoginActivity BranchLinkAction=viewscheduledvisit PatientVisitIdEncrypted=V-1002 VisitToken=scheduled-jane-1002"));
                Assert.Contains("\"ScheduledVisitId\":\"V-1003\"", app.Run("start LoginActivity BranchLinkAction=viewscheduledvisit PatientVisitIdEncrypted=V-1003 VisitToken=scheduled-new-1003"));
                app.Run("back");
                Assert.StartsWith("HomeActivity", Top(app.Run("start LoginActivity BranchLinkAction=epicehrlaunch EpicLaunchToken=epic-launch-jane FhirBaseUrl=https://fhir.epic.example/api/FHIR/R4")));
                app.Run("back");
                Assert.StartsWith("HomeActivity", Top(app.Run("start LoginActivity BranchLinkAction=epicdirectlaunch EpicAuthorizationCode=epic-code-jane")));
                app.Run("back");
                // A token the server does not know is refused with a dialog.
                Assert.Contains("Unable to Join Visit", app.Run("start LoginActivity BranchLinkAction=connectparticipant ParticipantToken=forged"));
                app.Run("tap OK");
                // The message-center link needs a login first, and its flag is carried to the
                // screen shown after logging in.
                Assert.Contains("toast: \"Please log in to view your messages.\"", app.Run("start LoginActivity BranchLinkAction=sdkmessagecenter"));
                Assert.Contains("SdkMessageCenter: true", app.LogIn());
            }
        }

        [Fact]
        public void SplashFlavorAsksForTheInstanceAndUsesIt()
        {
            // These settings come after AppDevice's own northwind URL, so this value is expected
            // to win.
            var flavor = new[] { ("splash_screen_enabled", "true"), ("instance_northwind_url", "http://127.0.0.1:9/") };
            using (var app = new AppDevice(null, flavor))
            {
                Assert.StartsWith("ServerInstanceSelectActivity", Top(app.Run("screen")));
                // Back from the instance chooser leaves the app. Restarting with the same flavor
                // brings the chooser back so Northwind Care can be picked.
                Assert.Equal("home screen (no app screen open)", Top(app.Run("back")));
                app.Restart(flavor);
                app.Run("tap \"Northwind Care\"");
                Assert.Contains("opened: https://care.northwind.example/", app.Run("tap \"More info\""));
                // A link naming a server other than the chosen instance is refused.
                Assert.Contains("This link belongs to another organization", app.Run("start LoginActivity BranchLinkAction=login BranchLinkServerUrl=https://other.example/"));
                app.Run("tap OK", "back");
                // The chosen instance's service, which nothing answers, gets the login.
                Assert.Contains("could not be reached", app.LogIn());
            }
        }

        [Fact]
        public void LoginScreenExtrasAndBack()
        {
            using (var app = new AppDevice())
            {
                // InactivityShowLogout shows the logout notice on arrival.
                Assert.Contains("You were logged out because the app was not used for a while.", app.Run("start LoginActivity InactivityShowLogout=true"));
                app.Run("tap OK", "back");
                // With LoginForNotification, a successful login stays on the login screen instead
                // of opening home, and back then leaves the app.
                app.Run("start LoginActivity LoginForNotification=true");
                var screen = app.LogIn();
                Assert.StartsWith("LoginActivity", Top(screen));
                Assert.DoesNotContain("HomeActivity", screen);
                Assert.Equal("home screen (no app screen open)", Top(app.Run("back")));
            }
        }

        [Fact]
        public void ChangingARequiredPasswordChecksEachFieldThenReachesHome()
        {
            using (var app = new AppDevice())
            {
                // mark must change his password. OK on the notice opens the change screen, whose
                // button stays disabled until the fields are filled.
                app.LogIn("mark", "Temp1234");
                var screen = app.Run("tap OK");
                Assert.Contains("button_change_password: Button \"Change Password\" [disabled]", screen);
                screen = app.Run("type text_current_password Temp1234", "type text_new_password abc");
                // Strength is rated while typing, and "abc" rates weak.
                Assert.Contains("Password strength: weak", screen);
                screen = app.Run("type text_confirm_password abd", "tap button_change_password");
                // Both field errors appear after one tap, so each field is validated on the same
                // press.
                Assert.Contains("text_new_password_error: TextView \"The password needs at least 8 characters.\"", screen);
                Assert.Contains("text_confirm_password_error: TextView \"The passwords do not match.\"", screen);
                // Every field passes the local checks, so the wrong current password is caught by
                // the server and shown as a dialog.
                screen = app.Run("type text_current_password Wrong999", "type text_new_password Better123", "type text_confirm_password Better123", "tap button_change_password");
                Assert.Contains("The current password is incorrect.", screen);
                app.Run("tap OK", "type text_current_password Temp1234");
                // Only the current password was retyped; the new and confirm fields still hold
                // Better123.
                Assert.Contains("Your password has been changed.", app.Run("tap button_change_password"));
                Assert.StartsWith("HomeActivity", Top(app.Run("tap OK")));
            }
        }
    }
}
