using System.Collections.Generic;
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// What a password-reset link leads to: the account, the reset token and the security
    /// questions to answer.
    /// </summary>
    public class ResetPasswordInfoResponse : ServiceResponse
    {
        public string EncryptedUserId { get; set; }
        public string PasswordResetToken { get; set; }
        public List<string> SecurityQuestions { get; set; }

        /// <summary>
        /// Null when the reset can go on in the app; otherwise the text telling the user to call
        /// support, e.g. when the account has no security questions to answer.
        /// </summary>
        public string Validate(string supportPhone)
        {
            if (string.IsNullOrWhiteSpace(EncryptedUserId) || string.IsNullOrWhiteSpace(PasswordResetToken)
                || SecurityQuestions == null || SecurityQuestions.Count == 0)
                return string.Format("Your password can't be reset in the app. Please call support at {0}.", supportPhone);

            return null;
        }
    }
}
