using Android.Content;

namespace Mobile.Util.Common.Localization
{
    public static class LocalizeExtensions
    {
        /// <summary>
        /// The text of the string resource named after the key.
        /// </summary>
        public static string t(this Localize key, Context context)
        {
            var id = context.Resources.GetIdentifier(key.ToString(), "string", context.PackageName);
            return context.Resources.GetString(id);
        }
    }
}
