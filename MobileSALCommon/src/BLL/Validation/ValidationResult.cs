using System.Collections.Generic;

namespace Mobile.BLL.Common.Validation
{
    /// <summary>
    /// The outcome of a field check: the rules the value breaks, in the order checked.
    /// </summary>
    public class ValidationResult
    {
        private readonly List<ValidationError> _errors = new List<ValidationError>();

        public bool HasErrors()
        {
            return _errors.Count > 0;
        }

        public IList<ValidationError> GetErrorMessages()
        {
            return _errors.AsReadOnly();
        }

        internal void AddError(string messageCode)
        {
            _errors.Add(new ValidationError(messageCode));
        }
    }
}
