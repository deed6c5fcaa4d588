/*
 * Converts raw JSON response text into ServiceResponse objects and decides whether each call
 * succeeded. Each Validate method parses the text into a JObject and may deserialize a typed body.
 * It then calls ParseErrorMessages, which reads the ErrorMessages array first and the UserMessages
 * array only when nothing was kept from it. Success depends on how many messages were kept. The
 * JToken helpers accept only the exact token type they expect and throw InvalidCastException
 * otherwise, and any exception, whether from bad JSON or a mistyped field, is caught, logged and
 * turned into a failed response that carries the ParseResponseException code.
 */
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Mobile.SAL.Common.REST
{
    public abstract class AService
    {
        /// <summary>
        /// Message code added, flagged as an error with no values or texts, whenever a response
        /// cannot be parsed.
        /// </summary>
        protected const string ParseResponseException = "error_parse_service_response";

        /// <summary>
        /// Reads only the messages and no typed body. For example, {"ErrorMessages":[]} keeps no
        /// messages and so succeeds.
        /// </summary>
        public ServiceResponse ValidateGenericResponse(string response)
        {
            var result = new ServiceResponse();
            try
            {
                Logger.Instance.Debug("Response: {0}", response);
                var jObject = JObject.Parse(response);
                ParseErrorMessages(result, jObject);
                // Filtered codes such as gen_success are never added, so they do not count against
                // success.
                result.Successful = result.Messages.Count < 1;
                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed validating response.");
                result.Successful = false;
                result.AddMessage(ParseResponseException, null, true, null);
            }
            // Reached only after the catch block.
            return result;
        }

        /// <summary>
        /// The new() constraint is needed so that the failure path can build an empty T.
        /// </summary>
        public T ValidateResponse<T>(string response) where T : ServiceResponse, new()
        {
            try
            {
                Logger.Instance.Debug("Response: {0}", response);

                var jObject = JObject.Parse(response);
                var resp = jObject.ToObject<T>();
                ParseErrorMessages(resp, jObject);
                // Set after deserialization, so any Successful value in the JSON is overwritten by
                // the message count.
                resp.Successful = resp.Messages.Count < 1;

                return resp;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed parsing response.");
                var resp = new T();
                resp.Successful = false;
                resp.AddMessage(ParseResponseException, null, true, null);
                return resp;
            }
        }

        /// <summary>
        /// A login needs a non-null UserInfo with a non-blank UserIdEncrypted and no kept
        /// message.
        /// </summary>
        public UserAccountResponse ValidateLoginResponse(string response, string userName)
        {
            // Without a UserInfo token this empty object is returned, marked as failed but still
            // given any messages.
            var result = new UserAccountResponse();
            try
            {
                Logger.Instance.Debug("Login response: {0}", response);

                var jObject = JObject.Parse(response);

                var jToken = jObject["UserInfo"];

                // A missing UserInfo key and an explicit JSON null both count as absent.
                if (IsJTokenNull(jToken))
                {
                    result.Successful = false;
                    Logger.Instance.Info("Login failed for user {0}.  UserInfo not found.", userName);
                }
                else
                {
                    if (jObject != null)
                        result = jObject.ToObject<UserAccountResponse>();

                    // Example: UserInfo present with UserIdEncrypted set to "  " counts as a
                    // failure because blank and whitespace ids are rejected.
                    if (result.UserInfo != null && !String.IsNullOrWhiteSpace(result.UserInfo.UserIdEncrypted))
                    {
                        result.Successful = true;
                    }
                    else
                    {
                        result.Successful = false;
                        Logger.Instance.Info("Login failed for user {0}.  Invalid UserId.", userName);
                    }
                }

                // Messages are parsed on both branches, so a failed login still reports the
                // server's error text.
                ParseErrorMessages(result, jObject);
                // The AND means messages can only turn success into failure; an earlier failure is
                // never undone.
                result.Successful = result.Successful && result.Messages.Count < 1;
                return result;
            }
            catch (Exception ex)
            {
                // The raw response is logged here so that a failed parse can be inspected.
                Logger.Instance.Error(ex, "Failed to parse login response.  Raw response [{0}].", response);
                var resp = new UserAccountResponse { Successful = false };
                resp.AddMessage(ParseResponseException, null, true, null);
                return resp;
            }
        }

        /// <summary>
        /// The whole object is deserialized first; Doctor and CurrentSchedule are then read
        /// separately, the schedule times relabelled as UTC.
        /// </summary>
        public DoctorAccountResponse ValidateDoctorLoginResponse(string response, string userName)
        {
            var result = new DoctorAccountResponse();
            try
            {
                Logger.Instance.Debug("Login response: {0}", response);

                var jObject = JObject.Parse(response);

                if (jObject != null)
                    result = jObject.ToObject<DoctorAccountResponse>();

                // Doctor is read again from its own token and replaces whatever the whole-object
                // deserialization set; if the token is missing or null, the earlier value is kept.
                var jToken = jObject["Doctor"];
                if (!IsJTokenNull(jToken))
                {
                    result.Doctor = jToken.ToObject<Doctor>();
                }

                jToken = jObject["CurrentSchedule"];
                if (!IsJTokenNull(jToken))
                {
                    result.CurrentSchedule = jToken.ToObject<Schedule>();
                    // SpecifyKind changes only the Kind label and not the clock value: 09:00 stays
                    // 09:00 and is now treated as UTC, with no offset applied.
                    result.CurrentSchedule.StartTime = DateTime.SpecifyKind(result.CurrentSchedule.StartTime, DateTimeKind.Utc);
                    result.CurrentSchedule.EndTime = DateTime.SpecifyKind(result.CurrentSchedule.EndTime, DateTimeKind.Utc);
                }

                ParseErrorMessages(result, jObject);
                // Unlike the user login, a missing Doctor or schedule does not cause failure here;
                // only kept messages do.
                result.Successful = result.Messages.Count < 1;
                return result;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse login response");
                var resp = new DoctorAccountResponse { Successful = false };
                resp.AddMessage(ParseResponseException, null, true, null);
                return resp;
            }
        }


        /// <summary>
        /// UserMessages is read only when ErrorMessages adds nothing. That includes an empty array,
        /// an array that holds only filtered codes, or no array at all with no flat message either.
        /// Example: ErrorMessages holding only GEN_SUCCESS leads to UserMessages being read.
        /// </summary>
        protected void ParseErrorMessages(ServiceResponse serviceResponse, JObject jObject)
        {
            if (ParseMessages(serviceResponse, jObject, "ErrorMessages") == false)
                ParseMessages(serviceResponse, jObject, "UserMessages");
        }

        /// <summary>
        /// Handles two shapes. One is an array under msgType of objects with Code,
        /// AssociatedValueList, IsError and Messages. The other, used when that key is missing or
        /// null, is a flat message or Message with an optional errorCode on the root object.
        /// </summary>
        private bool ParseMessages(ServiceResponse serviceResponse, JObject jObject, string msgType)
        {
            // If msgType is present but is not an array, this throws, and the calling Validate
            // method reports a parse failure.
            var msgs = GetArrayFromJToken(jObject[msgType]);
            bool itemsAdded = false;

            if (msgs != null)
            {
                foreach (var msg in msgs)
                {
                    // A Code that is not a string throws. A null Code makes CanAdd throw, which
                    // also ends in a parse failure.
                    var code = GetStringFromJToken(msg["Code"]);
                    var assosiatedValues = GetArrayFromJToken(msg["AssociatedValueList"])?.ToObject<List<string>>();
                    // IsError is required: this overload throws when it is missing or null, so
                    // such a message object makes the whole response fail to parse.
                    var isError = GetBoolFromJToken(msg["IsError"]);
                    List<string> messages = null;

                    var messageTexts = GetArrayFromJToken(msg["Messages"]);
                    if (messageTexts != null)
                        messages = messageTexts.ToObject<List<string>>();

                    // Logged before filtering, so dropped success codes still appear in the log.
                    Logger.Instance.Info("Service Error Message.  Code:[{0}] AssociatedValues:[{1}] IsError:[{2}] Messages:[{3}]", code, assosiatedValues, isError, messages);

                    if (CanAdd(code))
                    {
                        serviceResponse.AddMessage(code, assosiatedValues, isError, messages);
                        itemsAdded = true;
                    }
                }
            }
            else
            {
                // The flat fallback can match in both calls from ParseErrorMessages. If it adds a
                // message when ErrorMessages is absent, UserMessages is never read.
                var msg = GetStringFromJToken(jObject["message"]);
                // The lowercase key wins. Message is used only when message is missing, null or
                // blank.
                if (string.IsNullOrWhiteSpace(msg))
                    msg = GetStringFromJToken(jObject["Message"]);

                var code = GetStringFromJToken(jObject["errorCode"]);

                if (!String.IsNullOrWhiteSpace(msg))
                {
                    Logger.Instance.Error(msg);

                    // Example: {"Message":"Not found"} with no errorCode adds code http_error,
                    // flagged as an error, with the messages ["Not found"].
                    code = string.IsNullOrWhiteSpace(code) ? "http_error" : code;
                    serviceResponse.AddMessage(code, null, true, new List<string> { msg });
                    itemsAdded = true;
                }
            }

            return itemsAdded;
        }

        /// <summary>
        /// Comparison ignores case and surrounding whitespace, so " GEN_SUCCESS " is dropped. Every
        /// other code, including an empty one, is kept.
        /// </summary>
        private bool CanAdd(string code)
        {
            code = code.ToLower().Trim();
            if (code.Equals("gen_success") || code.Equals("pwdres_emailsent"))
                return false;

            return true;
        }

        #region JToken Helpers

        /// <summary>
        /// Treats both a missing key (a C# null) and an explicit JSON null as null.
        /// </summary>
        protected bool IsJTokenNull(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return true;

            return false;
        }

        /// <summary>
        /// Strict: a number token such as 5 throws instead of becoming "5".
        /// </summary>
        protected string GetStringFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                return null;

            if (token.Type != JTokenType.String)
                throw new InvalidCastException("Cannot cast token as a string");

            return (string)token;
        }

        /// <summary>
        /// Differs from the next overload only on null: this one throws, while that one returns the
        /// default.
        /// </summary>
        protected bool GetBoolFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                throw new InvalidCastException("Cannot cast a null token as a bool");

            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        protected bool GetBoolFromJToken(JToken token, bool defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        /// <summary>
        /// Returns null on a missing or null token, so callers can tell that apart from false.
        /// </summary>
        protected bool? GetBoolFromJTokenNullable(JToken token)
        {
            if (IsJTokenNull(token))
                return null;

            if (token.Type != JTokenType.Boolean)
                throw new InvalidCastException("Cannot cast token as a bool");

            return (bool)token;
        }

        /// <summary>
        /// Only Integer tokens are accepted, so a float such as 2.0 throws even though its value is
        /// whole.
        /// </summary>
        protected long GetLongFromJToken(JToken token, long defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            if (token.Type != JTokenType.Integer)
                throw new InvalidCastException("Cannot cast token as a long");

            return (long)token;
        }

        protected int GetIntFromJToken(JToken token, int defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            if (token.Type != JTokenType.Integer)
                throw new InvalidCastException("Cannot cast token as a int");

            return (int)token;
        }

        /// <summary>
        /// A missing or null token gives defaultValue.
        /// </summary>
        protected float GetFloatFromJToken(JToken token, float defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            // An integer token such as 3 is converted too.
            if (token.Type != JTokenType.Float && token.Type != JTokenType.Integer)
                throw new InvalidCastException("Cannot cast token as a float");

            return (float)token;
        }

        /// <summary>
        /// Only tokens already parsed as dates are accepted. A value kept as a String token throws,
        /// even if it looks like a date.
        /// </summary>
        protected DateTime GetDateFromJToken(JToken token, DateTime defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            if (token.Type != JTokenType.Date)
                throw new InvalidCastException("Cannot cast token as a date");

            return (DateTime)token;
        }

        /// <summary>
        /// The default returned for a missing or null token may itself be null.
        /// </summary>
        protected DateTime? GetDateFromJTokenNullable(JToken token, DateTime? defaultValue)
        {
            if (IsJTokenNull(token))
                return defaultValue;

            if (token.Type != JTokenType.Date)
                throw new InvalidCastException("Cannot cast token as a date");

            return (DateTime)token;
        }

        /// <summary>
        /// Returns null for a missing or null token, so callers use a null check rather than a
        /// count to skip missing arrays.
        /// </summary>
        protected JArray GetArrayFromJToken(JToken token)
        {
            if (IsJTokenNull(token))
                return null;

            if (token.Type != JTokenType.Array)
                throw new InvalidCastException("Cannot cast token as an array");

            return (JArray)token;
        }

        #endregion
    }
}
