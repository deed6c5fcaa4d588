// Stands in for the product's backend, which can't be had: the waiting room of on-demand visits.
// A patient who finishes the visit request enters it: the visit is marked waiting (in the order
// patients entered) and the reply tells the patient's place in line, worded for a provider of the
// patient's own health plan and for a Dorvora provider.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        /// <summary>
        /// Only the user whose visit it is may wait for it; entering again keeps the place in line.
        /// </summary>
        public async Task<IResult> EnterWaitingRoom(HttpRequest request)
        {
            var body = await ReadBody(request);
            lock (_lock)
            {
                var refusal = UsersVisit(request, Text(body, "PatientVisitIdEncrypted"), out SeedUser user, out var visit);
                if (refusal != null)
                    return refusal;

                visit.WaitingSince ??= DateTime.UtcNow;
                var place = _data.Visits.Count(v => v.WaitingSince != null && v.WaitingSince <= visit.WaitingSince);

                return Replies.Json(new
                {
                    PatientExamClientProviderOnDemandVisitMessage = "You are number " + place + " in line. A provider of your health plan will be with you shortly.",
                    PatientExamDorvoraProviderOnDemandVisitMessage = "You are number " + place + " in line. A Dorvora provider will be with you shortly."
                });
            }
        }
    }
}
