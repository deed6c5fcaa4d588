// Stand-in for Android's android.content.pm.PackageManager: the installed app's own package
// information, read from its manifest.
namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        private readonly string packageName;
        private readonly PackageInfo info;

        internal PackageManager(string packageName, string versionName, int versionCode)
        {
            this.packageName = packageName;
            info = new PackageInfo { PackageName = packageName, VersionName = versionName, VersionCode = versionCode };
        }

        /// <summary>
        /// Only the app's own package answers in this stub, while Android also answers for other
        /// installed packages. The flags are ignored.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != this.packageName)
                throw new NameNotFoundException(packageName);
            return info;
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    public enum PackageInfoFlags
    {
        None = 0
    }
}
