namespace Mobile.DOL.Common
{
    public class PatientVisit
    {
        public string PatientVisitIdEncrypted { get; set; }
    }
}
