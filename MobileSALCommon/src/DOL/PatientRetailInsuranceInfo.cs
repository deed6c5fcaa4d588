namespace Mobile.DOL.Common
{
    /// <summary>
    /// One of the patient's insurances a visit can be billed to: the payer and the member id. A
    /// visit's list ends with an add row (IsAddRow), which stands for adding another.
    /// </summary>
    public class PatientRetailInsuranceInfo
    {
        public string PatientInsuranceIdEncrypted { get; set; }
        public string PayerName { get; set; }
        public string MemberId { get; set; }
        public bool IsAddRow { get; set; }

        /// <summary>
        /// The payer or the member id is not on file, so the insurance cannot be billed yet.
        /// </summary>
        public bool IsMissingRequiredInformation
        {
            get { return string.IsNullOrWhiteSpace(PayerName) || string.IsNullOrWhiteSpace(MemberId); }
        }

        /// <summary>
        /// The same insurance: the same object, or the same id (a visit's current insurance arrives
        /// as its own copy).
        /// </summary>
        public bool IsSameInsurance(PatientRetailInsuranceInfo other)
        {
            if (ReferenceEquals(this, other))
                return true;
            return other != null && PatientInsuranceIdEncrypted != null && PatientInsuranceIdEncrypted == other.PatientInsuranceIdEncrypted;
        }
    }
}
