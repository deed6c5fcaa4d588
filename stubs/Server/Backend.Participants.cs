// Stands in for the product's backend, which can't be had: a visit's invited participants. An
// invitation is stored on the visit with the person's video id and a new participant token, which
// the connectparticipant link (POST /api/visit/participant) then accepts; the invitation mail
// carrying the token goes to the outbox.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        /// <summary>
        /// Only the user whose visit it is may invite; the fields are checked as the app checks them.
        /// </summary>
        public async Task<IResult> InviteParticipant(HttpRequest request)
        {
            var body = await ReadBody(request);
            var name = Text(body, "ParticipantName")?.Trim();
            var email = Text(body, "ParticipantEmail")?.Trim();
            SeedUser user;
            SeedParticipant participant;
            lock (_lock)
            {
                var refusal = UsersVisit(request, Text(body, "PatientVisitIdEncrypted"), out user, out var visit);
                if (refusal != null)
                    return refusal;
                if (string.IsNullOrEmpty(name))
                    return Replies.Error(StatusCodes.Status400BadRequest, "err_participant_name_required", "Please enter the participant's name.");
                if (email == null || !email.Contains('@'))
                    return Replies.Error(StatusCodes.Status400BadRequest, "err_participant_email_invalid", "Please enter the participant's e-mail address.");

                participant = new SeedParticipant
                {
                    ParticipantName = name,
                    ParticipantEmail = email,
                    VideoId = NewToken("video"),
                    Token = NewToken("participant")
                };
                visit.Participants.Add(participant);
                _data.ParticipantTokens.Add(new SeedToken { Token = participant.Token, PatientVisitIdEncrypted = visit.PatientVisitIdEncrypted, Email = email });
            }

            var patient = user.Patients.FirstOrDefault();
            var inviter = patient == null ? user.UserName : patient.FirstName + " " + patient.LastName;
            SendMail(email, "You are invited to a video visit",
                "Hello " + name + ",\n" + inviter + " invites you to join a video visit.\n"
                + "Open the invitation in the app: BranchLinkAction=connectparticipant ParticipantToken=" + participant.Token);

            return Replies.Json(new
            {
                VisitParticipant = new { participant.ParticipantName, participant.ParticipantEmail, participant.VideoId }
            });
        }
    }
}
