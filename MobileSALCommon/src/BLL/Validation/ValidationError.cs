namespace Mobile.BLL.Common.Validation
{
    /// <summary>
    /// One broken rule of a field check; Message is the message code, the name of the string
    /// resource CodeMessageManager shows for it.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
