// Stand-in for Android's android.content.Context: access to the app's resources, services,
// preferences and activity starts. The app's real implementation is the host's ContextImpl;
// ContextWrapper, Application and Activity delegate to it.
using System;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public abstract Resources Resources { get; }

        public abstract Context ApplicationContext { get; }

        public abstract string PackageName { get; }

        public abstract Android.Content.PM.PackageManager PackageManager { get; }

        /// <summary>The app's private cache folder.</summary>
        public abstract Java.IO.File CacheDir { get; }

        public abstract Java.Lang.Object GetSystemService(string name);

        public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);

        public abstract void StartActivity(Intent intent);

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>A drawable resource (a file in Resources/drawable).</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            string key = Resources.Table.FileKey(id, "drawable");
            return new Android.Graphics.Drawables.Drawable(key.Substring(key.IndexOf('/') + 1));
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }
    }
}
