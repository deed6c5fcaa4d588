/*
 * Checks the login and password validation codes, password strength, the precedence of server URL
 * overrides, and the codes returned when the server replacement refuses forged tokens. The Backend
 * class fixture is built once for the class. It starts a BackendServer and boots a Device whose
 * settings point at that server, so the business objects reach it through ServiceConfiguration.
 * Each test instance clears the bearer token first.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common;
using Mobile.Util.Common.Validation;
using Stubs.Server;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The error paths the login and change-password jobs rest on: the field rules, the server
    /// URL choice, and the server replacement's refusals as the business objects report them.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class ServiceLayerTests : IClassFixture<ServiceLayerTests.Backend>
    {
        private readonly Backend _backend;

        public ServiceLayerTests(Backend backend)
        {
            _backend = backend;
            // xUnit builds a new instance per test, so every test starts with no bearer token.
            ServiceConfiguration.BearerAuthToken = null;
        }

        [Theory]
        [InlineData("   ")]
        public void BlankFieldsAreRefused(string blank)
        {
            // Whitespace-only input counts as blank for every field; the confirmation gets a valid
            // new password so that only the blank rule can fire.
            Assert.Equal("err_username_required", Code(UserAccount.ValidateUserName(blank)));
            Assert.Equal("err_password_required", Code(UserAccount.ValidatePassword(blank)));
            Assert.Equal("err_current_password_required", Code(UserAccount.ValidateCurrentPassword(blank)));
            Assert.Equal("err_new_password_required", Code(UserAccount.ValidateNewPassword(blank)));
            Assert.Equal("err_confirm_password_required", Code(UserAccount.ValidateConfirmPassword(blank, "Passw0rd!")));
        }

        /// <summary>
        /// Each case breaks one rule, e.g. seven characters for length; Code reports the first
        /// failing code, or null when all pass.
        /// </summary>
        [Theory]
        [InlineData("Ab1cdef", "err_password_length")]
        [InlineData("lower123", "err_password_uppercase")]
        [InlineData("UPPER123", "err_password_lowercase")]
        [InlineData("NoDigitsHere", "err_password_digit")]
        [InlineData("Passw0rd", null)]
        public void NewPasswordNamesEachBrokenRule(string password, string code)
        {
            Assert.Equal(code, Code(UserAccount.ValidateNewPassword(password)));
        }

        [Fact]
        public void ConfirmationMustMatchTheNewPassword()
        {
            Assert.Equal("err_password_mismatch", Code(UserAccount.ValidateConfirmPassword("Passw0rd?", "Passw0rd!")));
            Assert.True(UserAccount.ValidateConfirmPassword("Passw0rd!", "Passw0rd!").IsValid);
        }

        /// <summary>
        /// Strength rises from None for empty input through Weak and Medium to Strong as more rules
        /// are met.
        /// </summary>
        [Theory]
        [InlineData("", PasswordStrength.None)]
        [InlineData("abc", PasswordStrength.Weak)]
        [InlineData("Temp1234", PasswordStrength.Medium)]
        [InlineData("Passw0rd!", PasswordStrength.Strong)]
        public void StrengthGrowsWithTheRulesMet(string password, PasswordStrength strength)
        {
            Assert.Equal(strength, UserAccount.ValidatePasswordStrength(password).Strength);
        }

        [Fact]
        public void ServerUrlIsInvitedThenSplashThenTestThenSetting()
        {
            try
            {
                // The setting holds the base URL plus a slash, yet ServerUrl has no trailing
                // slash, just as the test URL below loses its own.
                Assert.Equal(_backend.Server.BaseUrl, ServiceConfiguration.ServerUrl);
                ServiceConfiguration.UpdateTestServerUrl("http://127.0.0.1:1/test/");
                // A test URL overrides the setting, a splash URL overrides the test URL, and an
                // invited-participant URL overrides both.
                Assert.Equal("http://127.0.0.1:1/test", ServiceConfiguration.ServerUrl);
                ServiceConfiguration.UpdateSplashScreenServerUrl("http://127.0.0.1:2");
                Assert.Equal("http://127.0.0.1:2", ServiceConfiguration.ServerUrl);
                ServiceConfiguration.SplashScreenInvitedParticipantServerUrl = "http://127.0.0.1:3";
                Assert.Equal("http://127.0.0.1:3", ServiceConfiguration.ServerUrl);
            }
            finally
            {
                // Clearing every override, even after a failure, brings the setting's URL back, as
                // the final assertion checks.
                ServiceConfiguration.SplashScreenInvitedParticipantServerUrl = null;
                ServiceConfiguration.UpdateSplashScreenServerUrl("");
                ServiceConfiguration.UpdateTestServerUrl("");
            }
            Assert.Equal(_backend.Server.BaseUrl, ServiceConfiguration.ServerUrl);
        }

        [Fact]
        public async Task TokensTheServerDidNotIssueAreRefused()
        {
            var epic = new IdentityProvider { ClientId = "dorvora-epic-client", RedirectUri = "https://dorvora.app.link/epicdirectlaunch" };

            // Single requires exactly one message on each refusal; any other count fails the test.
            Assert.Equal("participant_token_invalid", (await new Visit().ValidateVisitParticipantToken("forged")).Messages.Single().Code);
            Assert.Equal("visit_token_invalid", (await new Visit().ValidateScheduledVisitToken("V-1002", "forged")).Messages.Single().Code);
            Assert.Equal("pwdres_token_invalid", (await UserAccount.ResetPasswordInfo("forged", null)).Messages.Single().Code);
            Assert.Equal("reg_invite_invalid", (await UserAccount.RegisterNewUserInfo("forged")).Messages.Single().Code);
            Assert.Equal("sso_token_invalid", (await new UserAccount().EpicThirdPartyLogIn(null, "forged")).Messages.Single().Code);
            Assert.Equal("sso_token_invalid", (await new UserAccount().EpicDirectLogIn(epic, "forged")).Messages.Single().Code);
            // A forged bearer token with null credentials makes login fail with auth_failed; the
            // token is cleared right after.
            ServiceConfiguration.BearerAuthToken = "forged";
            Assert.Equal("auth_failed", (await new UserAccount().LogIn(null, null, "2.0.0", true, null)).Messages.Single().Code);
            ServiceConfiguration.BearerAuthToken = null;
        }

        private static string Code(ValidationContainer container)
        {
            // Returns null for a valid container, which matches the null InlineData cases.
            return container.Messages.Select(x => x.Code).FirstOrDefault();
        }

        /// <summary>
        /// The server replacement on a free loopback port, and a device whose app is this test
        /// assembly: no activities, only the service_base_url setting naming that server, and its
        /// SharedPreferences in a temporary data folder.
        /// </summary>
        public class Backend : IDisposable
        {
            /// <summary>
            /// A unique temporary folder for each fixture, removed on disposal.
            /// </summary>
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "mobile-sal-" + Guid.NewGuid().ToString("N"));
            private readonly Device _device;

            public BackendServer Server { get; }

            public Backend()
            {
                // Port 0 lets the server pick a free port, which BaseUrl then reports.
                Server = BackendServer.Start(new[] { "--port", "0" });
                var values = Directory.CreateDirectory(Path.Combine(_folder, "Resources", "values")).FullName;
                File.WriteAllText(Path.Combine(values, "settings.xml"),
                    "<resources><string name=\"service_base_url\">" + Server.BaseUrl + "/</string></resources>");
                var manifest = Path.Combine(_folder, "AndroidManifest.xml");
                File.WriteAllText(manifest, "<manifest package=\"com.dorvora.mobile\"><application /></manifest>");
                // The device is booted with this assembly as its app before any test uses the
                // settings.
                _device = new Device(typeof(Backend).Assembly, Path.Combine(_folder, "Resources"), manifest, Path.Combine(_folder, "data"), null);
                _device.Boot();
            }

            public void Dispose()
            {
                // The device is disposed first, then the server, and the folder is deleted last,
                // recursively.
                _device.Dispose();
                Server.Dispose();
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>
        /// What the host calls on an app's Resource class at boot; this bare app has no ids.
        /// </summary>
        public static class Resource
        {
            /// <summary>
            /// Left empty because this app defines no resource ids to update.
            /// </summary>
            public static void UpdateIdValues()
            {
            }
        }
    }
}
