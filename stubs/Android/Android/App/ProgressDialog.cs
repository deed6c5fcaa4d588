// Stand-in for Android's android.app.ProgressDialog: an AlertDialog showing a spinner and a
// message while work goes on; on the device screen it reads "progress: message".
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        internal override IEnumerable<string> Describe()
        {
            yield return "progress: " + (Title == null ? "" : "\"" + Title + "\" ") + "\"" + Message + "\"";
        }
    }
}
