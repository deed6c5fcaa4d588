// Stands in for the product's backend, which can't be had: a visit's discharge, the provider's
// summary the patient gets when the visit is over (the push DISCHARGE_READY announces it).
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        /// <summary>
        /// Only the user whose visit it is may read it, once the provider has written it.
        /// </summary>
        public IResult Discharge(HttpRequest request)
        {
            lock (_lock)
            {
                var refusal = UsersVisit(request, (string)request.Query["patientVisitIdEncrypted"], out SeedUser user, out var visit);
                if (refusal != null)
                    return refusal;
                if (visit.DischargeSummary == null)
                    return Replies.Error(StatusCodes.Status404NotFound, "discharge_not_ready", "The summary of this visit is not ready yet.");

                return Replies.Json(new { Discharge = new { Summary = visit.DischargeSummary } });
            }
        }
    }
}
