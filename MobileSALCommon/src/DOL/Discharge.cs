namespace Mobile.DOL.Common
{
    public class Discharge
    {
        /// <summary>
        /// The provider's summary of the visit for the patient.
        /// </summary>
        public string Summary { get; set; }
    }
}
