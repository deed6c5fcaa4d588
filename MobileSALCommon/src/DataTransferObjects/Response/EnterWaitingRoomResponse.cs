/*
 * A service response that adds a doctor, plan information, a video provider and two on-demand
 * visit message strings to the shared success flag and messages.
 */
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class EnterWaitingRoomResponse : ServiceResponse
    {
        public Doctor Doctor { get; set; }
        public PlanInfo PlanInfo { get; set; }
        public VideoProvider VideoProvider { get; set; }
        public string PatientExamClientProviderOnDemandVisitMessage { get; set; }
        public string PatientExamDorvoraProviderOnDemandVisitMessage { get; set; }
    }
}
