namespace Mobile.DOL.Common
{
    public class Patient
    {
        public string PatientIdEncrypted { get; set; }
    }
}
