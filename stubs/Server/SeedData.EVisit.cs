// Stands in for the product's backend, which can't be had: what a requested visit holds for the
// request wizard (whether it is scheduled, the text shown when the patient asks to leave it, the
// patient's insurances and saved cards) and whether, and since when, the patient waits in the
// waiting room.
using System;
using System.Collections.Generic;

namespace Stubs.Server
{
    internal partial class SeedVisit
    {
        public bool IsScheduledVisit { get; set; }
        public string CancelDialogDescription { get; set; }
        public List<SeedInsurance> PatientRetailInsurances { get; set; } = new List<SeedInsurance>();
        public List<SeedPaymentOption> PaymentOptions { get; set; } = new List<SeedPaymentOption>();

        /// <summary>
        /// When the patient entered the waiting room; null while the patient does not wait.
        /// </summary>
        public DateTime? WaitingSince { get; set; }
    }

    internal class SeedInsurance
    {
        public string PatientInsuranceIdEncrypted { get; set; }
        public string PayerName { get; set; }
        public string MemberId { get; set; }
    }

    /// <summary>
    /// A saved credit card; PaymentOptionTypeId is the brand (1 American Express, 2 Discover,
    /// 3 Visa, 4 MasterCard).
    /// </summary>
    internal class SeedPaymentOption
    {
        public int PaymentOptionTypeId { get; set; }
        public string CardNumberDisplayName { get; set; }
        public string FullName { get; set; }
        public int ExpirationDateMonth { get; set; }
        public int ExpirationDateYear { get; set; }
    }
}
