using Android.App;

namespace Mobile.Android.HelperUtilities
{
    /// <summary>
    /// Keeps the app's timers that run across screens.
    /// </summary>
    public class ActivityManager
    {
        public static ActivityManager Instance { get; } = new ActivityManager();

        private MyCountDownTimer _inactivityTimer;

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
