/*
 * A service response that adds a doctor, billing details and a video provider to the shared
 * success flag and messages.
 */
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class BillingAuthorizationResponse: ServiceResponse
    {
       public Doctor Doctor { get; set; }
       
        public Billing Billing { get; set; }
        public VideoProvider VideoProvider { get; set; }

    }

}
