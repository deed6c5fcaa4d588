namespace Mobile.DOL.Common
{
    /// <summary>
    /// A credit card the patient saved for paying visits: its brand (PaymentOptionTypeId, one of
    /// CreditCardProvider), the masked number, the cardholder's name and the expiry month and year.
    /// </summary>
    public class PaymentOption
    {
        public enum CreditCardProvider
        {
            AmericanExpress = 1,
            Discover = 2,
            Visa = 3,
            MasterCard = 4,
            Invalid = 5,
            Unknown = 6,
        }

        public int PaymentOptionTypeId { get; set; }
        public string CardNumberDisplayName { get; set; }
        public string FullName { get; set; }
        public int ExpirationDateMonth { get; set; }
        public int ExpirationDateYear { get; set; }
    }
}
