using Android.App;

namespace Mobile.Android.Manager
{
    /// <summary>
    /// One step of the visit request: its number (from 1), the header button that stands for it,
    /// its caption, its status and whether it is the step shown.
    /// </summary>
    public class EVisitStep
    {
        private readonly int _captionId;

        public EVisitStep(int number, int resourceId, int captionId)
        {
            Number = number;
            ResourceId = resourceId;
            _captionId = captionId;
        }

        public int Number { get; }

        /// <summary>
        /// The id of the step's button in the header.
        /// </summary>
        public int ResourceId { get; }

        public string Caption
        {
            get { return Application.Context.GetString(_captionId); }
        }

        public EVisitStepStatus Status { get; internal set; }

        public bool IsCurrent { get; internal set; }
    }
}
