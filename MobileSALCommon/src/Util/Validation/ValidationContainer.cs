using System.Collections.Generic;

namespace Mobile.Util.Common.Validation
{
    /// <summary>
    /// The outcome of checking one field: valid when no message was added. A password check also
    /// carries the password's strength.
    /// </summary>
    public class ValidationContainer
    {
        public List<ValidationMessage> Messages { get; } = new List<ValidationMessage>();
        public PasswordStrength Strength { get; set; }

        public bool IsValid
        {
            get { return Messages.Count == 0; }
        }

        public void AddMessage(string code, string text)
        {
            Messages.Add(new ValidationMessage(code, text));
        }
    }
}
