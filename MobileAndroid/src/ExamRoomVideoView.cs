/*
 * Fills BaseVideoView's hooks for one exam-room participant: a name line and a status line
 * inflated from ExamRoomVideo, with the status text chosen from the participant's state and hidden
 * when asked.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using DORVINIX.Mobile.Core;
using Mobile.Util.Common.Localization;

namespace Mobile.Android
{
    /// <summary>
    /// One participant's video in the exam room: the video the core adds, the participant's name
    /// and, while there is one, a status (connecting, muted, video off).
    /// </summary>
    public class ExamRoomVideoView : BaseVideoView
    {
        private readonly TextView _name;
        private readonly TextView _status;

        public ExamRoomVideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with attachToRoot true makes the layout's views children of this view,
            // which is why FindViewById below finds the name and status fields.
            LayoutInflater.From(context).Inflate(Resource.Layout.ExamRoomVideo, this, true);
            _name = FindViewById<TextView>(Resource.Id.videoName);
            _status = FindViewById<TextView>(Resource.Id.videoStatus);
        }

        protected override void SetName(string name)
        {
            _name.Text = name;
        }

        protected override void ShowStatusImage(ParticipantStatus status)
        {
            // A status with no case here keeps the earlier text, yet the status line is still made
            // visible.
            switch (status)
            {
                case ParticipantStatus.WAITING:
                    _status.Text = Localize.ExamRoomStatusConnecting.t(Context);
                    break;
                case ParticipantStatus.MUTED:
                    _status.Text = Localize.ExamRoomStatusMuted.t(Context);
                    break;
                case ParticipantStatus.AUDIO_ONLY:
                    _status.Text = Localize.ExamRoomStatusVideoOff.t(Context);
                    break;
                case ParticipantStatus.SIP_AUDIO_ONLY:
                    _status.Text = Localize.ExamRoomStatusPhoneAudio.t(Context);
                    break;
            }
            _status.Visibility = ViewStates.Visible;
        }

        protected override void HideStatusImage()
        {
            // Gone rather than Invisible, so the hidden status line takes no room.
            _status.Visibility = ViewStates.Gone;
        }
    }
}
