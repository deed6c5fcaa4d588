using Android.App;

namespace Mobile.Util.Common
{
    /// <summary>
    /// Turns message codes (of validators and services) into the texts shown to the user: each
    /// code names a string resource of the app.
    /// </summary>
    public class CodeMessageManager
    {
        /// <summary>
        /// The text of the string resource named after the code; a code with no resource is shown
        /// as it is, so an error never goes unshown.
        /// </summary>
        public string GetDisplayText(string messageCode)
        {
            if (string.IsNullOrEmpty(messageCode))
                return messageCode;
            var context = Application.Context;
            var id = context.Resources.GetIdentifier(messageCode, "string", context.PackageName);
            return id == 0 ? messageCode : context.Resources.GetString(id);
        }
    }
}
