using System.Collections.Generic;
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// The custom demographic questions the service asks and a patient's answers to them (a
    /// question not yet answered has no answer).
    /// </summary>
    public class CustomDemographicsResponse : ServiceResponse
    {
        public List<DemographicQuestion> Questions { get; set; }
        public List<DemographicAnswer> Answers { get; set; }
    }
}
