namespace Mobile.DOL.Common
{
    /// <summary>
    /// What the account screens start from: an invite's person, or a scheduled visit's link.
    /// </summary>
    public class Registration
    {
        public string PatientIdEncrypted { get; set; }
        public bool IsPrimary { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ScheduledVisitId { get; set; }
        public string ScheduledVisitToken { get; set; }
    }
}
