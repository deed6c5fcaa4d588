namespace Mobile.DOL.Common
{
    /// <summary>
    /// How often a medication is taken, from the service's list (e.g. "Once a day").
    /// </summary>
    public class MedicationFrequency
    {
        public int MedicationFrequencyDirectionsId { get; set; }
        public string Description { get; set; }
    }
}
