/*
 * Carries one logged event's application, severity, message and content, each as a plain string.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class LogGenericEventRequest
    {
        public string Application { get; set; }

        public string Severity { get; set; }

        public string Message { get; set; }

        public string Content { get; set; }
    }
}
