// Part of the Android stand-in's host (the phone): the app's base Context (Android's ContextImpl),
// which the Application and every Activity wrap: the app's resources, package name, system
// services (input method, notifications, vibrator), SharedPreferences, and activity starts from
// outside an activity.
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.Host
{
    internal sealed class ContextImpl : Context
    {
        private readonly Device device;
        private LayoutInflater inflater;

        internal ContextImpl(Device device)
        {
            this.device = device;
        }

        public override Resources Resources => device.Resources;

        public override Context ApplicationContext => device.Application;

        public override string PackageName => device.Manifest.Package;

        public override Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager(device.Manifest.Package, device.Manifest.VersionName, device.Manifest.VersionCode);

        public override Java.IO.File CacheDir => new Java.IO.File(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(device.DataDir, "cache")).FullName);

        private readonly Android.Views.InputMethods.InputMethodManager inputMethodManager = new Android.Views.InputMethods.InputMethodManager();

        internal NotificationManager NotificationManager { get; } = new NotificationManager();

        public override Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return inflater ??= new LayoutInflater(device.Application);
                case InputMethodService:
                    return inputMethodManager;
                case NotificationService:
                    return NotificationManager;
                case VibratorService:
                    return new Android.OS.Vibrator();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The mode argument is ignored in this stub, unlike Android, whose newer releases throw
        /// SecurityException for the world-readable and world-writeable modes.
        /// </summary>
        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return device.Preferences(name);
        }

        public override void StartActivity(Intent intent)
        {
            device.Stack.Start(intent, null, -1);
        }
    }
}
