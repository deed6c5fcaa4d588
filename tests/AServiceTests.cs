/*
 * Pins down how AService turns a reply's JSON text into a result. The tests expect the following:
 * an empty object succeeds, error messages override user messages, and a GEN_SUCCESS code does not
 * count as an error. A top-level message becomes http_error or its own errorCode. Unparseable text
 * gives error_parse_service_response. The login validators add their own checks. Each test feeds a
 * literal string to one Validate method and asserts the Successful flag and the Messages list.
 */
using System;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.REST;
using Xunit;

namespace Mobile.Tests
{
    public class AServiceTests
    {
        /// <summary>
        /// An empty subclass, so the tests can create an instance and call AService's validation
        /// methods directly.
        /// </summary>
        private class ReplyService : AService
        {
        }

        /// <summary>
        /// xUnit builds a new test class for each fact, so each test gets its own instance and no
        /// state carries between tests.
        /// </summary>
        private readonly ReplyService service = new ReplyService();

        [Fact]
        public void EmptyReplyIsSuccessful()
        {
            var r = service.ValidateGenericResponse("{}");
            Assert.True(r.Successful);
            Assert.Empty(r.Messages);
        }

        [Fact]
        public void ErrorMessagesWinOverUserMessages()
        {
            // One real error is present, so the reply fails. Single checks that only the error is
            // reported and the user message "hello" is dropped. The code, the associated values
            // and the texts are all copied over.
            var r = service.ValidateGenericResponse(
                "{\"ErrorMessages\":[{\"Code\":\"bad_pwd\",\"AssociatedValueList\":[\"x\"],\"IsError\":true,\"Messages\":[\"Wrong password\"]}]," +
                "\"UserMessages\":[{\"Code\":\"hello\",\"AssociatedValueList\":[],\"IsError\":false}]}");
            Assert.False(r.Successful);
            var m = Assert.Single(r.Messages);
            Assert.Equal("bad_pwd", m.Code);
            Assert.Equal(new[] { "x" }, m.AssociatedValueList);
            Assert.Equal("Wrong password", Assert.Single(m.Messages));
        }

        [Fact]
        public void SuccessCodesDoNotCountSoUserMessagesAreRead()
        {
            // The only ErrorMessages entry has a space-padded GEN_SUCCESS code, so the check must
            // tolerate surrounding whitespace. The result stays successful, and Messages stays
            // empty even though a user message is present.
            var r = service.ValidateGenericResponse(
                "{\"ErrorMessages\":[{\"Code\":\" GEN_SUCCESS \",\"AssociatedValueList\":[],\"IsError\":false}]," +
                "\"UserMessages\":[{\"Code\":\"pwdres_emailsent\",\"AssociatedValueList\":[],\"IsError\":false}]}");
            Assert.True(r.Successful);
            Assert.Empty(r.Messages);
        }

        [Fact]
        public void TopLevelMessageFallsBackToHttpErrorOrItsCode()
        {
            // A lower-case message key with no code is expected to become one message coded
            // http_error that carries the text.
            var plain = service.ValidateGenericResponse("{\"message\":\"Not found\"}");
            Assert.False(plain.Successful);
            Assert.Equal("http_error", plain.Messages[0].Code);
            Assert.Equal("Not found", plain.Messages[0].Messages[0]);

            // With a capitalised Message plus errorCode, the code comes from errorCode instead, so
            // both key spellings are read.
            var coded = service.ValidateResponse<UserAccountResponse>("{\"Message\":\"Locked\",\"errorCode\":\"acct_locked\"}");
            Assert.False(coded.Successful);
            Assert.Equal("acct_locked", coded.Messages[0].Code);
        }

        [Fact]
        public void TextThatDoesNotParseGivesTheParseError()
        {
            // HTML, null and plain words all fail to parse as JSON. The generic, typed and login
            // validators alike map them to the same code.
            Assert.Equal("error_parse_service_response", service.ValidateGenericResponse("<html>").Messages[0].Code);
            Assert.Equal("error_parse_service_response", service.ValidateResponse<GetVisitsResponse>(null).Messages[0].Code);
            var login = service.ValidateLoginResponse("nope", "jane");
            Assert.False(login.Successful);
            Assert.Equal("error_parse_service_response", login.Messages[0].Code);
            // A message without its required IsError flag cannot be read either.
            Assert.False(service.ValidateGenericResponse("{\"ErrorMessages\":[{\"Code\":\"c\",\"AssociatedValueList\":[]}]}").Successful);
        }

        [Fact]
        public void ValidateResponseFillsTheReplyAndOverridesItsFlag()
        {
            // The body's own Successful false is overwritten: with no messages the result counts
            // as successful, while the rest of the body, such as PatientVisits, is still filled
            // in.
            var r = service.ValidateResponse<GetVisitsResponse>(
                "{\"Successful\":false,\"PatientVisits\":[{\"PatientVisitIdEncrypted\":\"v1\"}]}");
            Assert.True(r.Successful);
            Assert.Equal("v1", r.PatientVisits[0].PatientVisitIdEncrypted);
        }

        [Fact]
        public void LoginNeedsAUserId()
        {
            // Success needs a non-blank UserInfo.UserIdEncrypted. A missing UserInfo and a
            // whitespace-only id both fail.
            Assert.True(service.ValidateLoginResponse("{\"UserInfo\":{\"UserIdEncrypted\":\"u1\"}}", "jane").Successful);
            Assert.False(service.ValidateLoginResponse("{}", "jane").Successful);
            Assert.False(service.ValidateLoginResponse("{\"UserInfo\":{\"UserIdEncrypted\":\" \"}}", "jane").Successful);
        }

        [Fact]
        public void DoctorLoginKeepsScheduleTimesAsUtc()
        {
            // Times with no offset or Z are expected back with Kind Utc and the same clock value
            // (17:00 stays 17:00), not shifted. An empty Doctor object still gives a non-null
            // Doctor.
            var r = service.ValidateDoctorLoginResponse(
                "{\"Doctor\":{},\"CurrentSchedule\":{\"StartTime\":\"2026-12-13T08:00:00\",\"EndTime\":\"2026-12-13T17:00:00\"}}", "doc");
            Assert.True(r.Successful);
            Assert.NotNull(r.Doctor);
            Assert.Equal(DateTimeKind.Utc, r.CurrentSchedule.StartTime.Kind);
            Assert.Equal(new DateTime(2026, 12, 13, 17, 0, 0), r.CurrentSchedule.EndTime);
            Assert.Equal(DateTimeKind.Utc, r.CurrentSchedule.EndTime.Kind);
        }
    }
}
