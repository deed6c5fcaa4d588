using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// The video visit; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ExamRoomActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_exam_room;
    }
}
