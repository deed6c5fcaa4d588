// Stand-in for Android's android.app.Activity: one screen of the app. The host's activity stack
// creates it from an Intent and drives its lifecycle (OnCreate, OnStart, OnResume, OnPause,
// OnStop, OnDestroy, each also reported to the Application's lifecycle callbacks); starting and
// finishing are queued to the UI thread as on Android, and a result set with SetResult reaches
// the caller's OnActivityResult. Its content view hangs under a frame (android:id/content);
// its framework fragments are kept by its FragmentManager.
using System;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        /// <summary>Android's Activity.RESULT_OK, as an int (Result.Ok).</summary>
        public const int RESULT_OK = -1;

        private LayoutInflater inflater;

        public Activity() : base(null)
        {
        }

        /// <summary>Where the activity is in its lifecycle (host bookkeeping).</summary>
        internal enum LifecycleState
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed,
        }

        internal LifecycleState State { get; private set; }

        internal Activity Caller { get; private set; }

        internal int RequestCode { get; private set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal ActivityEntry Entry { get; private set; }

        internal FrameLayout Content { get; private set; }

        internal MenuImpl OptionsMenu { get; private set; }

        internal void Attach(Context baseContext, Application application, Intent intent, ActivityEntry entry, Activity caller, int requestCode)
        {
            Attach(baseContext);
            Application = application;
            Intent = intent;
            Entry = entry;
            Caller = caller;
            RequestCode = requestCode;
            Content = new FrameLayout(this) { Id = 16908290, IsWindowRoot = true };
        }

        public Application Application { get; private set; }

        public Intent Intent { get; set; }

        /// <summary>The view last typed into on this screen.</summary>
        public View CurrentFocus { get; internal set; }

        public string Title { get; set; }

        public bool IsFinishing { get; internal set; }

        public LayoutInflater LayoutInflater => (LayoutInflater)GetSystemService(LayoutInflaterService);

        private FragmentManager fragmentManager;

        /// <summary>The activity's framework fragments.</summary>
        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);

        public MenuInflater MenuInflater => new MenuInflater(this);

        public override Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return inflater ??= new LayoutInflater(this);
            return base.GetSystemService(name);
        }

        public virtual void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return Content.FindViewById<View>(id);
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.Main.IsCurrentThread)
                action();
            else
                Looper.Main.Post(action);
        }

        public override void StartActivity(Intent intent)
        {
            StartActivityForResult(intent, -1);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Current.Stack.Start(intent, this, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
            ResultSet = true;
        }

        /// <summary>Whether SetResult was called (host bookkeeping: a screen started by the
        /// launcher shows its result on the device screen).</summary>
        internal bool ResultSet { get; private set; }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Device.Current.Stack.Finish(this);
        }

        public virtual void Recreate()
        {
            Device.Current.Stack.Recreate(this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart()
        {
            Application.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
            Application.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPause()
        {
            Application.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>Called before each key or touch the user gives this activity.</summary>
        public virtual void OnUserInteraction()
        {
        }

        /// <summary>The user's answer to a permission request the activity made.</summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        // The host's entry points, as Android's performCreate/performStart/... call the On* methods.

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            State = LifecycleState.Created;
        }

        internal void PerformStart()
        {
            OnStart();
            State = LifecycleState.Started;
        }

        internal void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        internal void PerformResume()
        {
            OnResume();
            State = LifecycleState.Resumed;
            if (OptionsMenu == null)
            {
                var menu = new MenuImpl();
                OptionsMenu = menu;
                if (!OnCreateOptionsMenu(menu))
                    menu.Clear();
            }
        }

        internal void PerformPause()
        {
            OnPause();
            State = LifecycleState.Paused;
        }

        internal void PerformStop()
        {
            OnStop();
            State = LifecycleState.Stopped;
        }

        internal void PerformDestroy()
        {
            OnDestroy();
            State = LifecycleState.Destroyed;
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal bool PerformPrepareOptionsMenu()
        {
            return OptionsMenu != null && OnPrepareOptionsMenu(OptionsMenu);
        }

        /// <summary>The action bar's title and whether it shows the up arrow (a plain Activity's
        /// window action bar, unless its theme has none).</summary>
        internal virtual string ActionBarTitle => HasWindowActionBar ? Title : null;

        internal virtual bool ActionBarHomeAsUp => false;

        internal bool HasWindowActionBar => Entry?.Theme == null || !Entry.Theme.Contains("NoActionBar");
    }
}
