/*
 * A service response that carries setup data for a visit: policy links, selectable patients, visit
 * reasons and states, feature switches, consent wording and restriction messages.
 */
using System.Collections.Generic;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class InitiatePatientVisitResponse : ServiceResponse
    {
        public string TermsAndConditionsUrl { get; set; }
        public string HipaaUrl { get; set; }
        public List<Patient> Patients { get; set; }
        public List<VisitReason> VisitReasons { get; set; }
        public List<State> States { get; set; }
        public bool IsVisitPreventedWithoutVideo { get; set; }
        public bool IsSelectProviderQuestionEnabled { get; set; }
        public bool IsLastDoctorVisitQuestionEnabled { get; set; }
        public bool DisplayMessageForScheduledVisitConnectPeriod { get; set; }
        public bool DisplayMessageForScheduledVisitWarningPeriod { get; set; }
        public bool PharmacySelectionRequired { get; set; }
        public bool AllStatesRequireVideo { get; set; }

        /// <summary>
        /// The JSON field ConsentToTreatmentText is read into ConsentString; a JSON field named
        /// ConsentString would not be bound here.
        /// </summary>
        [JsonProperty("ConsentToTreatmentText")]
        public string ConsentString { get; set; }

        /// <summary>
        /// ConsentValueOne and ConsentValueTwo take the JSON labels TermsAndConditionsLabel and
        /// HipaaLabel, so the C# names must not be used as the JSON names.
        /// </summary>
        [JsonProperty("TermsAndConditionsLabel")]
        public string ConsentValueOne { get; set; }

        [JsonProperty("HipaaLabel")]
        public string ConsentValueTwo { get; set; }

        [JsonProperty("OnDemandVisitExitMessage")]
        public string OnDemandVisitExitMessage { get; set; }

        [JsonProperty("ScheduledVisitExitMessage")]
        public string ScheduledVisitExitMessage { get; set; }

        /// <summary>
        /// These flags and the title and message that follow arrive as separate fields; nothing in
        /// this class links them.
        /// </summary>
        public bool LimitVisitsToRequestingPerson { get; set; }

        public bool VisitRequestsRestricted { get; set; }
        public string VisitRequestRestrictionTitle { get; set; }
        public string VisitRequestRestrictionMessage { get; set; }

    }
}
