/*
 * A service response that adds a list of patient visits to the shared status.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetVisitsResponse : ServiceResponse
    {
        public List<PatientVisit> PatientVisits { get; set; }
    }
}
