using System.Linq;
using System.Text.RegularExpressions;

namespace Mobile.BLL.Common.Validation.Validators
{
    /// <summary>
    /// Checks of the address and contact fields forms share. A blank value breaks a rule only when
    /// the field is required. The messages are codes of string resources (see CodeMessageManager).
    /// </summary>
    public static class CommonFieldValidator
    {
        public const string ErrorPostalCodeRequired = "ErrorPostalCodeRequired";
        public const string ErrorPostalCodeInvalid = "ErrorPostalCodeInvalid";
        public const string ErrorPhoneNumberRequired = "ErrorPhoneNumberRequired";
        public const string ErrorPhoneNumberInvalid = "ErrorPhoneNumberInvalid";
        public const string ErrorFaxNumberRequired = "ErrorFaxNumberRequired";
        public const string ErrorFaxNumberInvalid = "ErrorFaxNumberInvalid";

        private static readonly Regex PostalCode = new Regex(@"^\d{5}(-?\d{4})?$");
        // What may appear in a typed number besides digits: spaces, brackets, dashes, dots, a plus.
        private static readonly Regex PhoneCharacters = new Regex(@"^[0-9 ()\-.+]+$");

        /// <summary>
        /// A US ZIP code: five digits, or ZIP+4 (with or without the dash).
        /// </summary>
        public static ValidationResult ValidatePostalCode(string postalCode, bool isRequired)
        {
            var result = new ValidationResult();
            var value = postalCode?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                if (isRequired)
                    result.AddError(ErrorPostalCodeRequired);
            }
            else if (!PostalCode.IsMatch(value))
            {
                result.AddError(ErrorPostalCodeInvalid);
            }
            return result;
        }

        /// <summary>
        /// A US number (ten digits, or eleven starting with the country code 1, area code and
        /// exchange not starting with 0 or 1); with allowInternational also a number starting with
        /// + and 8 to 15 digits.
        /// </summary>
        public static ValidationResult ValidatePhoneNumber(string phoneNumber, bool isRequired, bool allowInternational)
        {
            var result = new ValidationResult();
            var value = phoneNumber?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                if (isRequired)
                    result.AddError(ErrorPhoneNumberRequired);
            }
            else if (!IsPhoneNumber(value, allowInternational))
            {
                result.AddError(ErrorPhoneNumberInvalid);
            }
            return result;
        }

        /// <summary>
        /// A US fax number, by the rules of a US phone number.
        /// </summary>
        public static ValidationResult ValidateFaxNumber(string faxNumber, bool isRequired)
        {
            var result = new ValidationResult();
            var value = faxNumber?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                if (isRequired)
                    result.AddError(ErrorFaxNumberRequired);
            }
            else if (!IsPhoneNumber(value, false))
            {
                result.AddError(ErrorFaxNumberInvalid);
            }
            return result;
        }

        /// <summary>
        /// The number as stored: its digits only (a leading + kept), e.g. "(555) 201-3344" gives
        /// "5552013344"; null stays null.
        /// </summary>
        public static string ParsePhoneNumber(string phoneNumber)
        {
            if (phoneNumber == null)
                return null;
            var value = phoneNumber.Trim();
            var digits = new string(value.Where(char.IsDigit).ToArray());
            return value.StartsWith("+") && digits.Length > 0 ? "+" + digits : digits;
        }

        private static bool IsPhoneNumber(string value, bool allowInternational)
        {
            if (!PhoneCharacters.IsMatch(value) || value.IndexOf('+') > 0)
                return false;
            var digits = new string(value.Where(char.IsDigit).ToArray());
            if (value.StartsWith("+"))
            {
                if (allowInternational && !digits.StartsWith("1"))
                    return digits.Length >= 8 && digits.Length <= 15;
                if (!digits.StartsWith("1"))
                    return false;
            }
            if (digits.Length == 11 && digits[0] == '1')
                digits = digits.Substring(1);
            return digits.Length == 10 && digits[0] >= '2' && digits[3] >= '2';
        }
    }
}
