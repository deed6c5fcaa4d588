using Android.Content;
using Mobile.Util.Common.Logging;

namespace Mobile.Util.Common.Analytics
{
    /// <summary>
    /// Records the app's analytics events; the analytics service itself is not part of the app,
    /// so each event is written to the log under the tracker id.
    /// </summary>
    public class GoogleAnalyticsManager
    {
        public enum EventCategories
        {
            LOGIN,
            VISIT_REQUEST
        }

        public enum Events
        {
            BEGIN,
            CANCEL,
            FAILURE,
            FAILURE_EXCEPTION,
            SUCCESS
        }

        public static GoogleAnalyticsManager Instance { get; } = new GoogleAnalyticsManager();

        private string _trackerId;

        public void Initialize(string trackerId, Context context)
        {
            _trackerId = trackerId;
            Logger.Instance.Info("Analytics tracker {0} initialized", trackerId);
        }

        public void Track_App_Event(string category, string action, string label = null)
        {
            Logger.Instance.Info("Analytics event [{0}] {1}/{2} {3}", _trackerId, category, action, label);
        }
    }
}
