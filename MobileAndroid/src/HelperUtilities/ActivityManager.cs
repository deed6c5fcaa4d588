using System;
using Android.App;
using Android.Content;
using Mobile.BLL.Common.BusinessObjects;

namespace Mobile.Android.HelperUtilities
{
    /// <summary>
    /// Keeps the app's timers that run across screens: the inactivity count of a signed-in
    /// screen, which warns at the warning time and signs the user out at the logout time.
    /// </summary>
    public class ActivityManager
    {
        public static ActivityManager Instance { get; } = new ActivityManager();

        private MyCountDownTimer _inactivityTimer;

        /// <summary>
        /// Counts the inactivity from now: a signed-in screen came to the front or the user touched
        /// it. Not during a video visit.
        /// </summary>
        public void RestartInactivityTimer(Activity activity)
        {
            StopAllTimers(activity);
            if (User.Instance.Patients == null || ZenraTiaApplication.IsExamRoomActive)
                return;

            var context = activity.ApplicationContext;
            long warning = context.Resources.GetInteger(Resource.Integer.inactivity_warning_seconds) * 1000L;
            long logout = context.Resources.GetInteger(Resource.Integer.inactivity_logout_seconds) * 1000L;
            StartTimer(warning, () =>
            {
                UIHelper.LaunchNotificationDialogActivity(context, NotificationType.InactivityWarning, null, context.GetString(Resource.String.inactivity_warning_message));
                StartTimer(logout - warning, () => SignOut(context));
            });
        }

        private void StartTimer(long millis, Action expired)
        {
            _inactivityTimer = new MyCountDownTimer(millis, millis);
            _inactivityTimer.TimerExpired += (s, e) => expired();
            _inactivityTimer.Start();
        }

        private static void SignOut(Context context)
        {
            User.Instance.SignOut();
            var intent = new Intent(context, typeof(LoginActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra(ApplicationSession.EXTRA_INACTIVITY_SHOW_LOGOUT, true);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Stops every running timer, as when the user reaches the login screen.
        /// </summary>
        public void StopAllTimers(Activity activity)
        {
            if (_inactivityTimer != null)
            {
                _inactivityTimer.Cancel();
                _inactivityTimer = null;
            }
        }
    }
}
