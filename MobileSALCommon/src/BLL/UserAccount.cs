/*
 * Wraps the account service calls and the checks of what the user types. Instance methods build a
 * UserAccountService or IdentityProviderService from the names User.Instance holds; LogIn instead
 * uses the names it is given. When a call succeeds, the result is written back into the shared
 * User.Instance singleton: the version info, the login or the new password. The validation methods
 * are static and touch no state. Each returns a ValidationContainer whose messages are the rules
 * broken. ValidateNewPassword and ValidatePasswordStrength both go through AddBrokenRules, so they
 * report the same four rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Logging;
using Mobile.Util.Common.Validation;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// The account's jobs: version check, login (password or bearer token), password change, the
    /// reset-password and invite links, the Epic sign-ins, and the checks of what the user types.
    /// </summary>
    public class UserAccount
    {
        /// <summary>
        /// A new password needs this many characters, an upper-case letter, a lower-case letter and
        /// a digit; the server checks the same.
        /// </summary>
        public const int MinimumPasswordLength = 8;

        /// <summary>
        /// Compared with each refused login message's Code ignoring case, so "BEN_FUTURE" matches
        /// as well.
        /// </summary>
        private const string BenefitsNotStartedCode = "ben_future";

        /// <summary>
        /// Also fills User.Instance with the reply: analytics id, versions, support phone and the
        /// sign-in providers. False when the check fails.
        /// </summary>
        public async Task<bool> IsNewAppVersionAvailable(string appVersion)
        {
            try
            {
                // The check uses whatever names User.Instance holds, which are null before login.
                var response = await new UserAccountService(User.Instance.UserName, User.Instance.Password).GetAppVersionInfo(appVersion);
                if (!response.Successful)
                    return false;

                // Stored before the version comparison, so User.Instance is filled even when no
                // newer version exists or the server's version string does not parse.
                User.Instance.SetAppVersionInfo(response);
                Version available;
                // True only when the server's version parses and is greater than the running one.
                // For example, running 2.3.1 against an available 2.4 compares to -1 and gives
                // true. Version.Parse throws on a malformed appVersion, and the catch below turns
                // that into false.
                return Version.TryParse(response.AvailableAppVersion, out available) && Version.Parse(appVersion).CompareTo(available) < 0;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Check for a new app version failed");
                // Any exception, a network failure included, is logged and read as "no new
                // version".
                return false;
            }
        }

        /// <summary>
        /// With ssoLogin the bearer token in ServiceConfiguration signs in and the names are null.
        /// A refusal for benefits not started sets User.Instance.BenefitsStartDate.
        /// </summary>
        public async Task<UserAccountResponse> LogIn(string userName, string password, string appVersion, bool ssoLogin, string scheduledVisitToken)
        {
            var response = await new UserAccountService(userName, password).LogIn(appVersion, ssoLogin, scheduledVisitToken);
            if (response.Successful)
            {
                // Success replaces the whole login state (names, patients, active visits,
                // settings) and clears BenefitsStartDate.
                User.Instance.SetLogin(response, userName, password);
            }
            else
            {
                var benefits = response.Messages.FirstOrDefault(x => string.Equals(x.Code, BenefitsNotStartedCode, StringComparison.OrdinalIgnoreCase));
                // The first associated value of the ben_future message is the start date. A
                // refusal without that message sets the date to null, which clears any earlier
                // one.
                User.Instance.BenefitsStartDate = benefits?.AssociatedValueList?.FirstOrDefault();
            }
            return response;
        }

        public async Task<ServiceResponse> ChangePassword(string currentPassword, string newPassword, string confirmPassword)
        {
            var response = await new UserAccountService(User.Instance.UserName, User.Instance.Password).ChangePassword(currentPassword, newPassword, confirmPassword);
            if (response.Successful)
            {
                // The stored password must follow the change, because later service calls are
                // built from User.Instance's names.
                User.Instance.Password = newPassword;
                User.Instance.PasswordChangeRequired = false;
            }
            return response;
        }

        public static Task<ResetPasswordInfoResponse> ResetPasswordInfo(string resetToken, string encryptedUserId)
        {
            // Sent with whatever credentials User.Instance holds, which may be null because no
            // login has happened yet.
            return new UserAccountService(User.Instance.UserName, User.Instance.Password).GetResetPasswordInfo(resetToken, encryptedUserId);
        }

        public static Task<PatientRegistrationResponse> RegisterNewUserInfo(string inviteToken)
        {
            return new UserAccountService(User.Instance.UserName, User.Instance.Password).GetRegistrationInvite(inviteToken);
        }

        public static Registration GetRegistration(PatientRegistrationResponse response)
        {
            // A reply without a PatientRegistration yields a Registration whose names and email
            // are null, rather than throwing.
            var person = response.PatientRegistration ?? new PatientRegistration();
            return new Registration
            {
                PatientIdEncrypted = response.PatientIdEncrypted,
                IsPrimary = response.IsPrimary,
                FirstName = person.FirstName,
                LastName = person.LastName,
                Email = person.Email
            };
        }

        public Task<IdpDiscoveryServiceConfigurationResponse> DiscoverServiceConfigurationForEpic(string authorityUrl, Dictionary<string, string> headers)
        {
            return new IdentityProviderService(User.Instance.UserName, User.Instance.Password).DiscoverServiceConfiguration(authorityUrl, headers);
        }

        public Task<BearerTokenResponse> EpicThirdPartyLogIn(string fhirBaseUrl, string launchToken)
        {
            return new IdentityProviderService(User.Instance.UserName, User.Instance.Password).EpicLaunchLogIn(fhirBaseUrl, launchToken);
        }

        /// <summary>
        /// Null idp (no Epic provider known yet) sends no client, which the server refuses.
        /// </summary>
        public Task<BearerTokenResponse> EpicDirectLogIn(IdentityProvider idp, string authorizationCode)
        {
            return new IdentityProviderService(User.Instance.UserName, User.Instance.Password).EpicCodeLogIn(idp?.ClientId, idp?.RedirectUri, authorizationCode);
        }

        #region Validation

        public static ValidationContainer ValidateUserName(string userName)
        {
            // Whitespace-only input counts as missing; see Required.
            return Required(userName, "err_username_required", "Please enter your user name.");
        }

        /// <summary>
        /// Login only needs a password; the rules apply to new passwords.
        /// </summary>
        public static ValidationContainer ValidatePassword(string password)
        {
            return Required(password, "err_password_required", "Please enter your password.");
        }

        public static ValidationContainer ValidateCurrentPassword(string password)
        {
            return Required(password, "err_current_password_required", "Please enter your current password.");
        }

        public static ValidationContainer ValidateNewPassword(string password)
        {
            // The password rules are checked only once something was typed, so an empty field
            // shows just the "required" message.
            var container = Required(password, "err_new_password_required", "Please enter a new password.");
            if (container.IsValid)
                AddBrokenRules(container, password);
            return container;
        }

        public static ValidationContainer ValidateConfirmPassword(string confirmPassword, string newPassword)
        {
            var container = Required(confirmPassword, "err_confirm_password_required", "Please confirm the new password.");
            // The != operator compares ordinally and case-sensitively. The mismatch is checked
            // only when a confirmation exists, so at most one message results.
            if (container.IsValid && confirmPassword != newPassword)
                container.AddMessage("err_password_mismatch", "The passwords do not match.");
            return container;
        }

        /// <summary>
        /// Weak below three of the rules (length, upper, lower, digit, and a symbol or 12+
        /// characters), Medium for three or four, Strong for all five. The messages are the
        /// broken rules.
        /// </summary>
        public static ValidationContainer ValidatePasswordStrength(string password)
        {
            var container = new ValidationContainer();
            if (string.IsNullOrEmpty(password))
            {
                // None marks an empty field. Unlike Required, this method scores a whitespace-only
                // password instead of treating it as empty.
                container.Strength = PasswordStrength.None;
                container.AddMessage("err_new_password_required", "Please enter a new password.");
                return container;
            }

            AddBrokenRules(container, password);
            // Each broken rule costs one of four points. "abcdefgh" breaks the upper-case and
            // digit rules, scoring 2; with no symbol and a length of 8 it gets no bonus and is
            // Weak. "Abcdefg1" breaks none and scores 4, which is Medium. "Abcdefg1!" scores 5,
            // which is Strong.
            var score = 4 - container.Messages.Count;
            // Any character that is neither a letter nor a digit counts as a symbol here, spaces
            // included.
            if (password.Any(c => !char.IsLetterOrDigit(c)) || password.Length >= 12)
                score++;
            // Strong needs a score of 5, which is reached only with no broken rule plus the bonus.
            container.Strength = score <= 2 ? PasswordStrength.Weak : score <= 4 ? PasswordStrength.Medium : PasswordStrength.Strong;
            return container;
        }

        private static ValidationContainer Required(string value, string code, string text)
        {
            var container = new ValidationContainer();
            // Null, empty and whitespace-only values all fail, so "   " is reported as missing.
            if (string.IsNullOrWhiteSpace(value))
                container.AddMessage(code, text);
            return container;
        }

        /// <summary>
        /// The four rules are checked independently, so one password can break all of them: "!"
        /// gets four messages.
        /// </summary>
        private static void AddBrokenRules(ValidationContainer container, string password)
        {
            if (password.Length < MinimumPasswordLength)
                container.AddMessage("err_password_length", "The password needs at least " + MinimumPasswordLength + " characters.");
            if (!password.Any(char.IsUpper))
                container.AddMessage("err_password_uppercase", "The password needs an upper-case letter.");
            if (!password.Any(char.IsLower))
                container.AddMessage("err_password_lowercase", "The password needs a lower-case letter.");
            if (!password.Any(char.IsDigit))
                container.AddMessage("err_password_digit", "The password needs a digit.");
        }

        #endregion
    }
}
