using System.Collections.Generic;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// One social-history question and its answer: KVP's key names the question (its text is the
    /// string resource of that name), its value is one of the answer constants.
    /// </summary>
    public class SocialHistoryQuestion
    {
        public const string SocialHistoryUnselected = "Unanswered";
        public const string SocialHistoryPositive = "Yes";
        public const string SocialHistoryNegative = "No";

        /// <summary>
        /// Asked of adults only.
        /// </summary>
        public const string KEY_AlcoholUse = "AlcoholUse";
        public const string KEY_DrugUse = "DrugUse";
        public const string KEY_TobaccoUse = "TobaccoUse";
        /// <summary>
        /// Asked of children only.
        /// </summary>
        public const string KEY_IsChildReachingMilestones = "IsChildReachingMilestones";

        public KeyValuePair<string, string> KVP { get; set; }
        /// <summary>
        /// Set when the answer is changed on this device.
        /// </summary>
        public bool HasChanged { get; set; }
    }
}
