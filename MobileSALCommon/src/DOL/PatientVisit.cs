namespace Mobile.DOL.Common
{
    public class PatientVisit
    {
        public string PatientVisitIdEncrypted { get; set; }
        /// <summary>
        /// The provider is ready: the exam room asks the patient before joining.
        /// </summary>
        public bool ShowProviderReadyPrompt { get; set; }
    }
}
