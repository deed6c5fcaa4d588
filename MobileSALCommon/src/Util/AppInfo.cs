using Android.App;
using Android.Content.PM;

namespace Mobile.Util.Common
{
    public static class AppInfo
    {
        /// <summary>
        /// The version name from the app's manifest, e.g. "5.2.0".
        /// </summary>
        public static string GetAppVersion()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.None).VersionName;
        }
    }
}
