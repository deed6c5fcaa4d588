/*
 * Carries a patient's insurance and subscriber details, which Json.NET maps to and from the
 * camel-case keys set by each JsonProperty attribute.
 */
using Newtonsoft.Json;
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UseSavedOrNewInsuranceInfoRequest
    {
        [JsonProperty(PropertyName = "patientInsuranceId")]
        public string PatientInsuranceId { get; set; }

        [JsonProperty(PropertyName = "insuranceId")]
        public string InsuranceId { get; set; }

        [JsonProperty(PropertyName = "subscriberId")]
        public string SubscriberId { get; set; }

        /// <summary>
        /// Nullable, so a JSON body that omits "save" leaves this null rather than false; the JSON
        /// key is "save", not the property name.
        /// </summary>
        [JsonProperty(PropertyName = "save")]
        public bool? SaveInsurance { get; set; }

        [JsonProperty(PropertyName = "subscriberFirstName")]
        public string SubscriberFirstName { get; set; }
        
        [JsonProperty(PropertyName = "subscriberLastName")]
        public string SubscriberLastName { get; set; }
        
        /// <summary>
        /// Nullable, so an absent or null date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "subscriberDateOfBirth")]
        public DateTime? SubscriberDateOfBirth { get; set; }

        [JsonProperty(PropertyName = "alternateInsuranceName")]
        public string AlternateInsuranceName { get; set; }
        
        [JsonProperty(PropertyName = "subscriberGroupNumber")]
        public string SubscriberGroupNumber { get; set; }
        
        /// <summary>
        /// Read and written under the key relationshipToSubscriber, without the Id suffix that the
        /// property name carries.
        /// </summary>
        [JsonProperty(PropertyName = "relationshipToSubscriber")]
        public string RelationshipToSubscriberId { get; set; }
    }
}
