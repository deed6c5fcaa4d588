using IXROVELClinicalClientBasic.Common;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// The user's settings from the login reply (its Settings object).
    /// </summary>
    public class LoginSettings
    {
        /// <summary>
        /// How the primary care physician screen lets the user give a physician.
        /// </summary>
        public PrimaryPhysicianEntryType PrimaryPhysicianEntryType { get; set; }
        /// <summary>
        /// The e-visit profile update asks for the primary care physician after the medical
        /// history.
        /// </summary>
        public bool MandatoryPrimaryPhysicianCapture { get; set; }
    }
}
