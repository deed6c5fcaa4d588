// Stand-in for Android's android.content.ContextWrapper: a Context that hands every call to the
// base context it wraps.
using System;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public class ContextWrapper : Context
    {
        private Context baseContext;

        public ContextWrapper(Context context)
        {
            baseContext = context;
        }

        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Context BaseContext => baseContext;

        internal void Attach(Context @base)
        {
            if (baseContext != null)
                throw new Java.Lang.IllegalStateException("Base context already set");
            baseContext = @base;
        }

        public override Resources Resources => baseContext.Resources;

        public override Context ApplicationContext => baseContext.ApplicationContext;

        public override string PackageName => baseContext.PackageName;

        public override Android.Content.PM.PackageManager PackageManager => baseContext.PackageManager;

        public override Java.IO.File CacheDir => baseContext.CacheDir;

        public override Java.Lang.Object GetSystemService(string name)
        {
            return baseContext.GetSystemService(name);
        }

        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return baseContext.GetSharedPreferences(name, mode);
        }

        public override void StartActivity(Intent intent)
        {
            baseContext.StartActivity(intent);
        }
    }
}
