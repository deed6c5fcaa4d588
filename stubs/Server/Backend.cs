// Stands in for the product's backend, which can't be had: accounts, passwords, the tokens the
// app's links carry and a plain sign-in service for the Epic and OpenID flows, all in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        private readonly SeedData _data;
        private readonly object _lock = new object();
        // Access tokens this server issued, to the user each signs in.
        private readonly Dictionary<string, string> _accessTokens = new Dictionary<string, string>();

        public Backend(SeedData data)
        {
            _data = data;
        }

        #region App endpoints

        public IResult AppVersion(HttpRequest request)
        {
            return Replies.Json(new
            {
                AvailableAppVersion = _data.NewestAppVersion,
                MinimumSupportedVersion = _data.MinimumAppVersion,
                _data.GoogleAnalyticsId,
                _data.SupportPhoneNumber,
                IdentityProviders = _data.IdentityProviders.Select(p => new
                {
                    p.Type,
                    p.ButtonName,
                    AuthorityUrl = Issuer(request, p) + "/.well-known/openid-configuration",
                    p.ClientId,
                    p.RedirectUri
                })
            });
        }

        public async Task<IResult> LogIn(HttpRequest request)
        {
            var body = await ReadBody(request);
            lock (_lock)
            {
                var user = Authenticate(request);
                if (user == null)
                    return Replies.Error(StatusCodes.Status401Unauthorized, "auth_failed", "The user name or password is incorrect.");

                if (DateTime.TryParse(user.BenefitsStartDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out var start) && start > DateTime.Today)
                    return Replies.Error(StatusCodes.Status403Forbidden, "ben_future", "Your benefits start on " + user.BenefitsStartDate + ".", user.BenefitsStartDate);

                var scheduled = Find(_data.ScheduledVisitTokens, Text(body, "ScheduledVisitToken"));
                // Active: the scheduled visit the login's link names, and the user's visits waiting
                // in the waiting room.
                var activeVisits = _data.Visits.Where(v => (scheduled != null && scheduled.UserName == user.UserName && v.PatientVisitIdEncrypted == scheduled.PatientVisitIdEncrypted)
                    || (v.WaitingSince != null && v.UserName == user.UserName));

                return Replies.Json(new
                {
                    UserInfo = new
                    {
                        user.UserIdEncrypted,
                        user.Patients.First().PatientIdEncrypted,
                        user.PasswordChangeRequired
                    },
                    Patients = user.Patients,
                    Settings = user.Settings,
                    ActiveVisits = activeVisits.Select(v => new { v.PatientVisitIdEncrypted })
                });
            }
        }

        public async Task<IResult> ChangePassword(HttpRequest request)
        {
            var body = await ReadBody(request);
            var current = Text(body, "CurrentPassword");
            var newPassword = Text(body, "NewPassword");
            lock (_lock)
            {
                var user = Authenticate(request);
                if (user == null)
                    return Replies.Error(StatusCodes.Status401Unauthorized, "auth_failed", "The user name or password is incorrect.");
                if (current != user.Password)
                    return Replies.Error(StatusCodes.Status400BadRequest, "pwd_current_invalid", "The current password is incorrect.");
                if (newPassword != Text(body, "ConfirmPassword"))
                    return Replies.Error(StatusCodes.Status400BadRequest, "pwd_mismatch", "The new password and its confirmation differ.");
                if (!MeetsPasswordRules(newPassword))
                    return Replies.Error(StatusCodes.Status400BadRequest, "pwd_rules", "The new password needs at least 8 characters, an upper-case letter, a lower-case letter and a digit.");
                if (newPassword == user.Password)
                    return Replies.Error(StatusCodes.Status400BadRequest, "pwd_reuse", "The new password must differ from the current one.");

                user.Password = newPassword;
                user.PasswordChangeRequired = false;
                return Replies.Json(new { UserMessages = new[] { Replies.Message("gen_success", false, "Your password was changed.") } });
            }
        }

        public async Task<IResult> PasswordResetInfo(HttpRequest request)
        {
            var body = await ReadBody(request);
            lock (_lock)
            {
                var token = Find(_data.PasswordResetTokens, Text(body, "Token"));
                var user = token == null ? null : FindUser(token.UserName);
                var userId = Text(body, "UserIdEncrypted");
                if (user == null || (!string.IsNullOrEmpty(userId) && userId != user.UserIdEncrypted))
                    return Replies.Error(StatusCodes.Status404NotFound, "pwdres_token_invalid", "This password reset link is not valid.");

                return Replies.Json(new
                {
                    EncryptedUserId = user.UserIdEncrypted,
                    PasswordResetToken = token.Token,
                    user.SecurityQuestions
                });
            }
        }

        public async Task<IResult> RegistrationInvite(HttpRequest request)
        {
            var body = await ReadBody(request);
            var invite = Find(_data.RegistrationInvites, Text(body, "Token"));
            if (invite == null)
                return Replies.Error(StatusCodes.Status404NotFound, "reg_invite_invalid", "This registration invitation is not valid.");

            return Replies.Json(new
            {
                invite.IsPrimary,
                invite.PatientIdEncrypted,
                PatientRegistration = new { invite.FirstName, invite.LastName, invite.Email }
            });
        }

        public async Task<IResult> ParticipantToken(HttpRequest request)
        {
            var body = await ReadBody(request);
            SeedToken token;
            // Invitations add participant tokens while the server runs.
            lock (_lock)
            {
                token = Find(_data.ParticipantTokens, Text(body, "Token"));
            }
            var visit = token == null ? null : _data.Visits.FirstOrDefault(v => v.PatientVisitIdEncrypted == token.PatientVisitIdEncrypted);
            if (visit == null)
                return Replies.Error(StatusCodes.Status404NotFound, "participant_token_invalid", "This visit invitation is not valid.");

            return Replies.Json(new
            {
                PatientVisit = new { visit.PatientVisitIdEncrypted },
                VideoProvider = ParticipantVideoCredentials(visit, token)
            });
        }

        public async Task<IResult> ScheduledVisitToken(HttpRequest request)
        {
            var body = await ReadBody(request);
            var token = Find(_data.ScheduledVisitTokens, Text(body, "Token"));
            var visitId = Text(body, "PatientVisitIdEncrypted");
            if (token == null || (!string.IsNullOrEmpty(visitId) && visitId != token.PatientVisitIdEncrypted))
                return Replies.Error(StatusCodes.Status404NotFound, "visit_token_invalid", "This scheduled visit link is not valid.");

            return Replies.Json(new
            {
                UserExists = token.UserName != null,
                token.HasRequestingPersonId
            });
        }

        public async Task<IResult> EpicLaunch(HttpRequest request)
        {
            var body = await ReadBody(request);
            var launch = Find(_data.EpicLaunchTokens, Text(body, "LaunchToken"));
            var fhirBaseUrl = Text(body, "FhirBaseUrl");
            if (launch == null || fhirBaseUrl != launch.FhirBaseUrl)
                return Replies.Error(StatusCodes.Status401Unauthorized, "sso_token_invalid", "The sign-in link is not valid.");

            return Replies.Json(new { AccessToken = IssueAccessToken(launch.UserName) });
        }

        public async Task<IResult> EpicCode(HttpRequest request)
        {
            var body = await ReadBody(request);
            var provider = _data.IdentityProviders.FirstOrDefault(p => p.Type == "epic");
            lock (_lock)
            {
                var code = Find(_data.AuthorizationCodes, Text(body, "AuthorizationCode"));
                if (code == null || provider == null || code.Provider != provider.Name
                    || Text(body, "ClientId") != provider.ClientId || Text(body, "RedirectUri") != provider.RedirectUri)
                    return Replies.Error(StatusCodes.Status401Unauthorized, "sso_token_invalid", "The sign-in code is not valid.");

                _data.AuthorizationCodes.Remove(code);
                return Replies.Json(new { AccessToken = IssueAccessToken(code.UserName) });
            }
        }

        public IResult HelpPage()
        {
            var phone = WebUtility.HtmlEncode(_data.SupportPhoneNumber);
            var email = WebUtility.HtmlEncode(_data.SupportEmail);
            var html = "<!DOCTYPE html>\n<html><head><title>Help</title></head><body>\n"
                + "<h1>Help</h1>\n<p>Questions about your account or a visit? We are here to help.</p>\n"
                + "<p>Call us: <a href=\"tel:" + phone + "\">" + phone + "</a></p>\n"
                + "<p>Write to us: <a href=\"mailto:" + email + "\">" + email + "</a></p>\n"
                + "</body></html>\n";
            return Results.Content(html, "text/html; charset=utf-8");
        }

        #endregion

        #region Sign-in stand-in (OpenID Connect shaped)

        public IResult Discovery(HttpRequest request, string name)
        {
            var provider = _data.IdentityProviders.FirstOrDefault(p => p.Name == name);
            if (provider == null)
                return Replies.Error(StatusCodes.Status404NotFound, "sso_provider_unknown", "No such sign-in provider.");

            var issuer = Issuer(request, provider);
            // The discovery document names only these two endpoints, unlike an OpenID Connect
            // provider's, which also gives the issuer, the jwks_uri and the response types,
            // subject types and signing algorithms it supports.
            return Replies.Json(new Dictionary<string, object>
            {
                ["authorization_endpoint"] = issuer + "/authorize",
                ["token_endpoint"] = issuer + "/token"
            });
        }

        /// <summary>
        /// No sign-in page: the provider's user is taken as signed in, and the browser goes
        /// straight back to the redirect URI with a new code.
        /// </summary>
        public IResult Authorize(HttpRequest request, string name)
        {
            var provider = _data.IdentityProviders.FirstOrDefault(p => p.Name == name);
            var query = request.Query;
            if (provider == null || query["client_id"] != provider.ClientId || query["redirect_uri"] != provider.RedirectUri)
                return Replies.OAuthError("invalid_request", "Unknown client or redirect URI.");
            if (query["response_type"] != "code")
                return Replies.OAuthError("unsupported_response_type", "Only the code flow is supported.");

            var code = new SeedToken { Token = NewToken("code"), Provider = provider.Name, UserName = provider.UserName, RedirectUri = provider.RedirectUri };
            lock (_lock)
            {
                _data.AuthorizationCodes.Add(code);
            }

            var redirect = provider.RedirectUri + (provider.RedirectUri.Contains('?') ? "&" : "?")
                + "code=" + Uri.EscapeDataString(code.Token);
            if (!string.IsNullOrEmpty(query["state"]))
                redirect += "&state=" + Uri.EscapeDataString(query["state"]);
            return Results.Redirect(redirect);
        }

        public async Task<IResult> Token(HttpRequest request, string name)
        {
            var provider = _data.IdentityProviders.FirstOrDefault(p => p.Name == name);
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            if (provider == null || form == null || form["grant_type"] != "authorization_code")
                return Replies.OAuthError("unsupported_grant_type", "Only authorization_code is supported.");

            lock (_lock)
            {
                var code = Find(_data.AuthorizationCodes, form["code"]);
                if (code == null || code.Provider != provider.Name || form["client_id"] != provider.ClientId
                    || (code.RedirectUri != null && form["redirect_uri"] != code.RedirectUri))
                    return Replies.OAuthError("invalid_grant", "The code is not valid.");

                _data.AuthorizationCodes.Remove(code);
                // The reply carries only access_token: no token_type and no id_token. An OAuth 2.0
                // token response always includes token_type, and an OpenID Connect provider also
                // returns an id_token from the code flow.
                return Replies.Json(new Dictionary<string, object> { ["access_token"] = IssueAccessToken(code.UserName) });
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The request's JSON object as T, or null when it is not one.
        /// </summary>
        private static T ReadObject<T>(JsonElement body) where T : class
        {
            try
            {
                return body.ValueKind == JsonValueKind.Object ? body.Deserialize<T>(Replies.Options) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// The signed-in user and their own visit of that id; otherwise the refusal to answer.
        /// </summary>
        private IResult UsersVisit(HttpRequest request, string visitId, out SeedUser user, out SeedVisit visit)
        {
            visit = null;
            user = Authenticate(request);
            if (user == null)
                return Replies.Error(StatusCodes.Status401Unauthorized, "auth_failed", "The user name or password is incorrect.");

            var name = user.UserName;
            visit = _data.Visits.FirstOrDefault(v => v.PatientVisitIdEncrypted == visitId && string.Equals(v.UserName, name, StringComparison.OrdinalIgnoreCase));
            return visit == null ? Replies.Error(StatusCodes.Status404NotFound, "visit_not_found", "This visit was not found.") : null;
        }

        /// <summary>
        /// HTTP basic with a matching password, or a bearer token this server issued.
        /// </summary>
        private SeedUser Authenticate(HttpRequest request)
        {
            string header = request.Headers.Authorization;
            if (string.IsNullOrEmpty(header))
                return null;

            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return _accessTokens.TryGetValue(header.Substring(7).Trim(), out var name) ? FindUser(name) : null;
            }

            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string pair;
                try
                {
                    pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                }
                catch (FormatException)
                {
                    return null;
                }
                var colon = pair.IndexOf(':');
                var user = colon < 0 ? null : FindUser(pair.Substring(0, colon));
                return user != null && user.Password == pair.Substring(colon + 1) ? user : null;
            }
            return null;
        }

        private SeedUser FindUser(string userName)
        {
            return string.IsNullOrEmpty(userName) ? null
                : _data.Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        private static SeedToken Find(List<SeedToken> tokens, string token)
        {
            return string.IsNullOrEmpty(token) ? null : tokens.FirstOrDefault(t => t.Token == token);
        }

        private string IssueAccessToken(string userName)
        {
            var token = NewToken("at");
            lock (_lock)
            {
                _accessTokens[token] = userName;
            }
            return token;
        }

        private static string NewToken(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N");
        }

        private static string Issuer(HttpRequest request, SeedProvider provider)
        {
            return request.Scheme + "://" + request.Host + "/sso/" + provider.Name;
        }

        /// <summary>
        /// Same rules as the app's validators: 8 or more characters, upper, lower and a digit.
        /// </summary>
        private static bool MeetsPasswordRules(string password)
        {
            return password != null && password.Length >= 8 && password.Any(char.IsUpper)
                && password.Any(char.IsLower) && password.Any(char.IsDigit);
        }

        private static async Task<JsonElement> ReadBody(HttpRequest request)
        {
            try
            {
                using (var doc = await JsonDocument.ParseAsync(request.Body))
                {
                    return doc.RootElement.Clone();
                }
            }
            catch (JsonException)
            {
                return default;
            }
        }

        private static string Text(JsonElement body, string name)
        {
            return body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var value)
                && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        #endregion
    }
}
