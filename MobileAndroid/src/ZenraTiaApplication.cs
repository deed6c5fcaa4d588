using System;

using Android.App;
using Android.OS;
using Android.Runtime;

namespace Mobile.Android
{
    /// <summary>
    /// The app's Application: created before any screen, it reads the build flavor's settings and
    /// follows whether one of the app's screens is in front of the user.
    /// </summary>
    [Application]
    public class ZenraTiaApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// The splash-screen flavor: the user picks the server instance before logging in.
        /// </summary>
        public static bool splashScreenEnabled;

        /// <summary>
        /// Id of the notification shown for an ongoing visit; 0 while none is shown.
        /// </summary>
        public static int _ongoingVisitNotificationId;

        /// <summary>
        /// True while one of the app's screens is resumed, i.e. in front of the user.
        /// </summary>
        public static bool IsAppInForeground { get; private set; }

        /// <summary>
        /// True while the video exam room is showing.
        /// </summary>
        public static bool IsExamRoomActive { get; set; }

        public ZenraTiaApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            splashScreenEnabled = Resources.GetBoolean(Resource.Boolean.splash_screen_enabled);
            RegisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityResumed(Activity activity)
        {
            IsAppInForeground = true;
        }

        public void OnActivityPaused(Activity activity)
        {
            // Moving between two screens pauses one before the next resumes, so this is false
            // only until the next OnActivityResumed.
            IsAppInForeground = false;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
            // No screen of the app is in front any more: the inactivity count stops.
            if (!IsAppInForeground)
                HelperUtilities.ActivityManager.Instance.StopAllTimers(activity);
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }
    }
}
