namespace Mobile.Util.Common.Validation
{
    /// <summary>
    /// One broken rule: Code names the string resource to show where the app has one, Text is the
    /// English wording otherwise.
    /// </summary>
    public class ValidationMessage
    {
        public string Code { get; }
        public string Text { get; }

        public ValidationMessage(string code, string text)
        {
            Code = code;
            Text = text;
        }
    }
}
