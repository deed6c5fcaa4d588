/*
 * A service response that carries registration data: invite and primary flags, an encrypted
 * patient id, eligibility status, policy links, relationship types, security questions and plan
 * information.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientRegistrationResponse : ServiceResponse
    {
        /// <summary>
        /// IsEmailInvite, IsPrimary and PatientIdEncrypted are public fields, not properties;
        /// Json.NET binds public fields by default, so they are filled like the properties.
        /// </summary>
        public bool IsEmailInvite;
        public bool IsPrimary;
        public bool CheckForPrimary { set; get; }
        public string PatientIdEncrypted;
        public string Code { get; set; }
        public EligibilityStatus EligibilityStatus { get; set; }
        public string HipaaUrl { get; set; }
        public string TermsAndConditionsUrl { get; set; }
        public PatientRegistration PatientRegistration { get; set; }
        public List<Relationship> RelationshipTypes { get; set; }
        public List<SecurityQuestion> SecurityQuestions { get; set; }
        public PlanInfo PlanInfo { get; set; }
    }
}
