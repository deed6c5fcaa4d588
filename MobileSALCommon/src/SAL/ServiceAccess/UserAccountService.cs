/*
 * Each method sends one account request with the basic credentials given at construction. It
 * returns the reply as a typed response, or Failed's unsuccessful reply when anything throws.
 * LogIn alone parses through ValidateLoginResponse, which is handed the user name; the others use
 * ValidateResponse or ValidateGenericResponse. No method here checks that a reply holds the values
 * it is for, so a successful reply may still lack them.
 */
using System;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// The account calls: app version, login, password change, and the reset-password and
    /// registration-invite links.
    /// </summary>
    public class UserAccountService : ServiceBase
    {
        public UserAccountService(string userName, string password) : base(userName, password)
        {
        }

        public async Task<AppVersionInfoResponse> GetAppVersionInfo(string appVersion)
        {
            try
            {
                // A null version is sent as an empty query value; other text is percent-escaped,
                // so a space becomes %20.
                var url = ServiceConfiguration.GetServiceUrl("api/appversion?appVersion=" + Uri.EscapeDataString(appVersion ?? ""));
                return ValidateResponse<AppVersionInfoResponse>(await Provider.GetAsync(url, AuthorizationToken));
            }
            catch (Exception ex)
            {
                return Failed<AppVersionInfoResponse>(ex, "Get app version info failed");
            }
        }

        public async Task<UserAccountResponse> LogIn(string appVersion, bool ssoLogin, string scheduledVisitToken)
        {
            try
            {
                // SsoLogin and ScheduledVisitToken are sent along with the version; a null token
                // is written as JSON null.
                var body = JsonConvert.SerializeObject(new { AppVersion = appVersion, SsoLogin = ssoLogin, ScheduledVisitToken = scheduledVisitToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/account/login"), body, AuthorizationToken);
                // The user name comes from the credentials this service was built with, not from
                // the reply.
                return ValidateLoginResponse(json, AuthorizationToken.UserName);
            }
            catch (Exception ex)
            {
                return Failed<UserAccountResponse>(ex, "Login failed");
            }
        }

        public async Task<ServiceResponse> ChangePassword(string currentPassword, string newPassword, string confirmPassword)
        {
            try
            {
                // All three passwords go to the server as given; the new and confirm values are
                // not compared here.
                var body = JsonConvert.SerializeObject(new { CurrentPassword = currentPassword, NewPassword = newPassword, ConfirmPassword = confirmPassword });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/account/changepassword"), body, AuthorizationToken, false);
                return ValidateGenericResponse(json);
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Change password failed");
            }
        }

        public async Task<ResetPasswordInfoResponse> GetResetPasswordInfo(string resetToken, string encryptedUserId)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { Token = resetToken, UserIdEncrypted = encryptedUserId });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/account/passwordreset"), body, AuthorizationToken, false);
                // There is no Require here, so a reply missing the id, token or questions still
                // counts as successful. ResetPasswordInfoResponse.Validate is what turns that case
                // into the call-support text.
                return ValidateResponse<ResetPasswordInfoResponse>(json);
            }
            catch (Exception ex)
            {
                return Failed<ResetPasswordInfoResponse>(ex, "Get reset password info failed");
            }
        }

        public async Task<PatientRegistrationResponse> GetRegistrationInvite(string inviteToken)
        {
            try
            {
                // Only the invite token is sent, under the key Token.
                var body = JsonConvert.SerializeObject(new { Token = inviteToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/registration/invite"), body, AuthorizationToken, false);
                return ValidateResponse<PatientRegistrationResponse>(json);
            }
            catch (Exception ex)
            {
                return Failed<PatientRegistrationResponse>(ex, "Get registration invite failed");
            }
        }
    }
}
