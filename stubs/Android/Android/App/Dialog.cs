// Stand-in for Android's android.app.Dialog: a window shown over its activity. While showing it is
// on the device screen and takes the taps; back cancels it when it is cancelable. Dismiss may be
// called from any thread (it posts itself to the UI thread, as Android's does); Show only from the
// UI thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        /// <summary>The activity whose window the dialog belongs to, if any.</summary>
        internal Activity Owner
        {
            get
            {
                for (Context c = Context; c != null; c = (c as ContextWrapper)?.BaseContext)
                {
                    if (c is Activity a)
                        return a;
                }
                return null;
            }
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public virtual void Show()
        {
            if (!Looper.Main.IsCurrentThread)
                throw new Java.Lang.Exception("Can't create handler inside thread that has not called Looper.prepare()");
            if (IsShowing)
                return;
            IsShowing = true;
            Device.Current.Screen.ShowDialog(this);
        }

        public void Dismiss()
        {
            if (!Looper.Main.IsCurrentThread)
            {
                Looper.Main.Post(Dismiss);
                return;
            }
            if (!IsShowing)
                return;
            IsShowing = false;
            Device.Current.Screen.RemoveDialog(this);
            Dismissed?.Invoke();
        }

        /// <summary>Raised after the dialog is dismissed (the dismiss listener a DialogFragment sets).</summary>
        internal event Action Dismissed;

        public void Cancel()
        {
            Dismiss();
        }

        /// <summary>The window the dialog shows in.</summary>
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        /// <summary>The views the dialog shows (typed into with the device's `type`), if any.</summary>
        internal virtual Android.Views.View ContentView => null;

        /// <summary>The dialog's lines on the device screen.</summary>
        internal virtual IEnumerable<string> Describe()
        {
            yield return "dialog";
        }

        /// <summary>The buttons a tap can find by their text.</summary>
        internal virtual IEnumerable<KeyValuePair<string, Action>> Buttons => Array.Empty<KeyValuePair<string, Action>>();
    }
}
