using System;
using Android.App;
using Android.Content;

namespace Mobile.Android.UIUtilities
{
    /// <summary>
    /// A progress dialog shown from construction until Stop or Dispose, so a using block covers a
    /// service call.
    /// </summary>
    public class ProgressView : IDisposable
    {
        private readonly ProgressDialog _dialog;

        public ProgressView(Context context, string message) : this(context, null, message)
        {
        }

        public ProgressView(Context context, string title, string message)
        {
            _dialog = new ProgressDialog(context);
            _dialog.SetTitle(title);
            _dialog.SetMessage(message);
            _dialog.SetCancelable(false);
            _dialog.Show();
        }

        public void Stop()
        {
            _dialog.Dismiss();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
