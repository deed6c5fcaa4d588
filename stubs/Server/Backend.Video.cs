// Stands in for the product's backend, which can't be had: starting a visit's video and the video
// credentials it issues per visit: the video provider (TokBox, i.e. OpenTok), its api key, the
// visit's session and a token for it. The token is the OpenTok stand-in's own form: the api key and
// session it is for and the connection data the other side sees, JSON naming the user
// ({"userId":...,"isSIP":false}), separated by spaces.
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        /// <summary>
        /// The user's own visit starts: its video credentials, the user's patient being the one
        /// seen.
        /// </summary>
        public async Task<IResult> StartPatientVisit(HttpRequest request)
        {
            var body = await ReadBody(request);
            lock (_lock)
            {
                var refusal = UsersVisit(request, Text(body, "PatientVisitIdEncrypted"), out SeedUser user, out var visit);
                if (refusal != null)
                    return refusal;

                return Replies.Json(new
                {
                    PatientVisit = new { visit.PatientVisitIdEncrypted },
                    VideoProvider = VideoCredentials(visit, user.Patients.First().PatientIdEncrypted)
                });
            }
        }

        /// <summary>
        /// The invited person joins under the video id of the invitation; a link the seed holds
        /// without one joins as Guest.
        /// </summary>
        private object ParticipantVideoCredentials(SeedVisit visit, SeedToken token)
        {
            var participant = visit.Participants.FirstOrDefault(p => p.Token == token.Token);
            return VideoCredentials(visit, participant?.VideoId ?? "Guest");
        }

        /// <summary>
        /// A visit without a session yet (a new one) gets one now.
        /// </summary>
        private object VideoCredentials(SeedVisit visit, string userId)
        {
            visit.VideoSessionId ??= NewToken("session");
            return new
            {
                Provider = "TokBox",
                ApiKey = _data.VideoApiKey,
                SessionId = visit.VideoSessionId,
                Token = _data.VideoApiKey + " " + visit.VideoSessionId + " " + JsonSerializer.Serialize(new { userId, isSIP = false })
            };
        }
    }
}
