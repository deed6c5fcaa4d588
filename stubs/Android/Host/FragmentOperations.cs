// Part of the Android stand-in: the machinery both fragment libraries share (the framework's
// android.app.FragmentManager and the support library's android.support.v4.app one): a
// transaction's operations, run together on the UI thread after the code that committed them as
// Android's pending transactions are, and the container a fragment's view goes into.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Host
{
    internal sealed class FragmentOperations
    {
        private readonly List<Action> operations = new List<Action>();
        private bool committed;

        internal void Add(Action operation)
        {
            operations.Add(operation);
        }

        /// <summary>Schedules the operations; a transaction may be committed once.</summary>
        internal void Commit()
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            Looper.Main.Post(() => operations.ForEach(operation => operation()));
        }

        /// <summary>The view group of the activity's views a fragment's view is added to.</summary>
        internal static ViewGroup Container(Activity activity, int containerViewId, object fragment)
        {
            var container = activity.FindViewById<ViewGroup>(containerViewId);
            if (container == null)
                throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerViewId.ToString("x") + " for fragment " + fragment.GetType().Name);
            return container;
        }
    }
}
