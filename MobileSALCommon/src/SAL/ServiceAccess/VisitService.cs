/*
 * Each method posts or gets one visit request and returns a typed reply, or Failed's unsuccessful
 * reply if anything throws. Three calls hand back something the caller must have: the
 * participant's visit id, the video session id and the discharge summary. These go through
 * Require, so a reply lacking that value fails. EnterWaitingRoom, InviteParticipant and
 * ValidateScheduledVisitToken return the reply as parsed. The two token checks pass false as
 * PostAsync's last argument, while StartPatientVisit, InviteParticipant and EnterWaitingRoom use
 * its default.
 */
using System;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.DOL.Communication.Requests;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// The visit links (an invited participant's token and a scheduled visit's token), the
    /// invitation of a participant to a visit, the patient's entry into the waiting room, the
    /// start of the patient's visit and its discharge.
    /// </summary>
    public class VisitService : ServiceBase
    {
        public VisitService(string userName, string password) : base(userName, password)
        {
        }

        public async Task<ValidateParticipantTokenResponse> ValidateParticipantToken(string participantToken)
        {
            try
            {
                // A named request type is used here instead of an anonymous object; its Token is
                // the only value set.
                var body = JsonConvert.SerializeObject(new ValidateParticipantTokenRequest { Token = participantToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/participant"), body, AuthorizationToken, false);
                var response = ValidateResponse<ValidateParticipantTokenResponse>(json);
                // The ?. makes a missing PatientVisit count like a missing id; for example,
                // {"Successful":true,"PatientVisit":null} comes back with Successful false.
                return Require(response, response.PatientVisit?.PatientVisitIdEncrypted);
            }
            catch (Exception ex)
            {
                return Failed<ValidateParticipantTokenResponse>(ex, "Validate participant token failed");
            }
        }

        /// <summary>
        /// Starts the user's visit; the reply carries the visit's video credentials.
        /// </summary>
        public async Task<StartPatientVisitResponse> StartPatientVisit(string patientVisitIdEncrypted)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { PatientVisitIdEncrypted = patientVisitIdEncrypted });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/start"), body, AuthorizationToken);
                var response = ValidateResponse<StartPatientVisitResponse>(json);
                // Only the session id is checked; a reply with a session id but no api key or
                // token still succeeds.
                return Require(response, response.VideoProvider?.SessionId);
            }
            catch (Exception ex)
            {
                return Failed<StartPatientVisitResponse>(ex, "Start patient visit failed");
            }
        }

        /// <summary>
        /// Adds the person to the visit; the server sends the invitation with the participant's token.
        /// </summary>
        public async Task<ServiceResponse> InviteParticipant(string patientVisitIdEncrypted, VisitParticipant participant)
        {
            try
            {
                // The projection initializers send ParticipantName and ParticipantEmail under
                // those keys, and VideoId is not sent. A null participant throws here and ends in
                // Failed.
                var body = JsonConvert.SerializeObject(new { PatientVisitIdEncrypted = patientVisitIdEncrypted, participant.ParticipantName, participant.ParticipantEmail });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/participant/invite"), body, AuthorizationToken);
                return ValidateGenericResponse(json);
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Invite participant failed");
            }
        }

        /// <summary>
        /// The patient waits for the visit's provider: the server marks the visit waiting.
        /// </summary>
        public async Task<EnterWaitingRoomResponse> EnterWaitingRoom(string patientVisitIdEncrypted)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { PatientVisitIdEncrypted = patientVisitIdEncrypted });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/waitingroom"), body, AuthorizationToken);
                return ValidateResponse<EnterWaitingRoomResponse>(json);
            }
            catch (Exception ex)
            {
                return Failed<EnterWaitingRoomResponse>(ex, "Enter waiting room failed");
            }
        }

        /// <summary>
        /// Fetches the visit's discharge by GET, with the id in the query string.
        /// </summary>
        public async Task<GetDischargeResponse> GetDischarge(string patientVisitIdEncrypted)
        {
            try
            {
                // A null visit id becomes an empty query value instead of an exception from
                // Uri.EscapeDataString.
                var url = ServiceConfiguration.GetServiceUrl("api/visit/discharge?patientVisitIdEncrypted=" + Uri.EscapeDataString(patientVisitIdEncrypted ?? ""));
                var response = ValidateResponse<GetDischargeResponse>(await Provider.GetAsync(url, AuthorizationToken));
                // A discharge whose Summary is null, empty or whitespace, or no Discharge at all,
                // counts as failed.
                return Require(response, response.Discharge?.Summary);
            }
            catch (Exception ex)
            {
                return Failed<GetDischargeResponse>(ex, "Get discharge failed");
            }
        }

        public async Task<ValidateScheduledVisitTokenResponse> ValidateScheduledVisitToken(string patientVisitIdEncrypted, string visitToken)
        {
            try
            {
                // The visit id and its token travel together in the body.
                var body = JsonConvert.SerializeObject(new { PatientVisitIdEncrypted = patientVisitIdEncrypted, Token = visitToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/scheduled"), body, AuthorizationToken, false);
                // Flags the reply leaves out stay false, their default, so absent data reads as no
                // existing user.
                return ValidateResponse<ValidateScheduledVisitTokenResponse>(json);
            }
            catch (Exception ex)
            {
                return Failed<ValidateScheduledVisitTokenResponse>(ex, "Validate scheduled visit token failed");
            }
        }
    }
}
