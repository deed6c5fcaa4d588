// Stand-in for the support library's android.support.v4.app.DialogFragment: a fragment that shows
// as a dialog over its activity. Show adds it by tag (no view container) through a transaction;
// once that runs, the dialog OnCreateDialog makes shows on the device screen. Dismiss (or the
// dialog's own dismissal: a button, back) dismisses the dialog and removes the fragment.
// OnCreateView is called as for any fragment, but a view it returns is not put in the dialog
// (the app's dialog fragments build their dialog in OnCreateDialog).
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment
    {
        private FragmentManager manager;
        private bool dismissed;

        /// <summary>The dialog OnCreateDialog made, once the fragment is added.</summary>
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public void Show(FragmentManager manager, string tag)
        {
            this.manager = manager;
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public void Dismiss()
        {
            if (dismissed)
                return;
            dismissed = true;
            Dialog?.Dismiss();
            manager?.BeginTransaction().Remove(this).Commit();
        }

        internal override void PerformAdd(FragmentActivity activity, ViewGroup container)
        {
            base.PerformAdd(activity, container);
            if (dismissed)
                return;
            Dialog = OnCreateDialog(null);
            // The dialog's dismiss listener: a dialog closed by itself removes its fragment.
            Dialog.Dismissed += Dismiss;
            Dialog.Show();
        }

        internal override void PerformRemove()
        {
            dismissed = true;
            Dialog?.Dismiss();
            Dialog = null;
            base.PerformRemove();
        }
    }
}
