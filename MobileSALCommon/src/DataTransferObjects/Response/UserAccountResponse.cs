/*
 * A service response that carries login results: login data, plan, optional user and patient ids,
 * settings, user info, active visits and patients.
 */
using Mobile.DOL.Common;

using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UserAccountResponse : ServiceResponse
    {
        public Login Login { get; set; }
        public PlanInfo PlanInfo { get; set; }
        /// <summary>
        /// UserId and PatientId are nullable, so a missing or null JSON value stays null and does
        /// not become zero.
        /// </summary>
        public Int64? UserId { get; set; }
        public Int64? PatientId{ get; set; }
        /// <summary>
        /// The JSON field Settings fills LoginSettings.
        /// </summary>
        [JsonProperty(PropertyName = "Settings")]
        public LoginSettings LoginSettings { get; set; }
        public UserInfo UserInfo { get; set; }
        /// <summary>
        /// The JSON field ActiveVisits fills ActiveVisists; the attribute keeps the JSON name apart
        /// from the C# spelling.
        /// </summary>
        [JsonProperty("ActiveVisits")]
        public List<PatientVisit> ActiveVisists { get; set; }
        public List<Patient> Patients { get; set; }
    }
}
