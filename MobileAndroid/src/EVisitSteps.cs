namespace Mobile.Android
{
    /// <summary>
    /// The steps required to complete an e-visit
    /// </summary>
    public enum EVisitSteps
    {
        /// <summary>
        /// Steps start at 1 and follow the order in which a visit is completed.
        /// </summary>
        Patient = 1,
        Medical = 2,
        Pharmacy = 3,
        Payment = 4,
        Review = 5,
    }
}
