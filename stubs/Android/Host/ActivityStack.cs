// Part of the Android stand-in's host (the phone): the app's task, a back stack of activities, and
// the lifecycle moves Android's activity manager makes. A start is resolved at once (an unknown
// activity throws ActivityNotFoundException in the caller) and carried out on the UI thread
// afterwards, as are finishes: the starting handler runs to its end first, as on Android.
// Starting pauses the top, creates/starts/resumes the new one, then stops the old top. Finishing
// pauses it, hands its result to the caller (delivered before the caller resumes), resumes the
// one below, then stops and destroys it. A NewTask start from outside an activity (a notification's
// tap) brings the task to the front; ClearTask finishes every activity of the task first. ClearTop
// finishes those above an existing instance; with SingleTop (flag or launch mode) an instance
// already there gets OnNewIntent instead of a new one. An ACTION_VIEW, ACTION_DIAL or
// ACTION_SENDTO Intent with a URI (the browser, the dialer, the mail app) is shown on the screen as
// opened. An activity with no caller to take its result (one the launcher or `start` opened) that
// set one shows it in a note when it finishes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;

namespace Android.Host
{
    internal sealed class ActivityStack
    {
        private readonly Device device;
        private readonly List<Activity> stack = new List<Activity>();
        private readonly Dictionary<Activity, List<Action>> pendingResults = new Dictionary<Activity, List<Action>>();

        internal ActivityStack(Device device)
        {
            this.device = device;
        }

        internal Activity Top => stack.Count > 0 ? stack[stack.Count - 1] : null;

        internal bool IsEmpty => stack.Count == 0;

        /// <summary>The app's task is behind the launcher (the home key).</summary>
        internal bool InBackground { get; private set; }

        internal void Start(Intent intent, Activity caller, int requestCode)
        {
            if (intent.Component == null)
            {
                if ((intent.Action == Intent.ActionView || intent.Action == Intent.ActionDial || intent.Action == Intent.ActionSendto) && intent.Data != null)
                {
                    device.Screen.AddOpenedUri(intent.Data.ToString());
                    return;
                }
                throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + " }");
            }
            ActivityEntry entry = device.Manifest.Find(intent.Component);
            if (entry == null)
                throw new ActivityNotFoundException("Unable to find explicit activity class {" + device.Manifest.Package + "/" + intent.Component.FullName + "}; have you declared this activity in your AndroidManifest.xml?");
            if (caller == null && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            var copy = new Intent(intent);
            device.Looper.Post(() => Launch(copy, entry, caller, requestCode));
        }

        internal void Finish(Activity activity)
        {
            device.Looper.Post(() => Remove(activity, true));
        }

        internal void Recreate(Activity old)
        {
            device.Looper.Post(() =>
            {
                int index = stack.IndexOf(old);
                if (index < 0)
                    return;
                bool top = old == Top;
                Wind(old);
                old.PerformDestroy();
                device.Screen.DismissDialogsOf(old);
                Activity now = Create(old.Entry, old.Intent, old.Caller, old.RequestCode);
                stack[index] = now;
                if (pendingResults.Remove(old, out var results))
                    pendingResults[now] = results;
                now.PerformCreate(null);
                if (top && !InBackground && !now.IsFinishing)
                    ResumeTop();
            });
        }

        /// <summary>The home key: the task goes behind the launcher.</summary>
        internal void MoveToBackground()
        {
            InBackground = true;
            if (Top != null)
                Wind(Top);
        }

        /// <summary>The launcher icon: the task comes back as it was, or starts at its launcher activity.</summary>
        internal void BringToFront()
        {
            InBackground = false;
            if (Top != null)
                ResumeTop();
            else
                StartFromLauncher(device.Manifest.Launcher, null);
        }

        /// <summary>`am start`: a new instance on top of the task, brought to the front.</summary>
        internal void StartFromLauncher(ActivityEntry entry, Action<Intent> extras)
        {
            InBackground = false;
            if (entry.Type == null)
                throw new ActivityNotFoundException("The manifest's activity " + entry.Name + " is not in the app.");
            var intent = new Intent(device.Application, entry.Type);
            if (entry.IsLauncher)
                intent.SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            intent.AddFlags(ActivityFlags.NewTask);
            extras?.Invoke(intent);
            Start(intent, null, -1);
        }

        private void Launch(Intent intent, ActivityEntry entry, Activity caller, int requestCode)
        {
            if (caller == null && (intent.Flags & ActivityFlags.NewTask) != 0)
                InBackground = false;
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                foreach (Activity old in Enumerable.Reverse(stack).ToList())
                    Remove(old, false);
            bool singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || entry.LaunchMode == LaunchMode.SingleTop;
            Activity existing = null;
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
                existing = stack.LastOrDefault(a => a.GetType() == entry.Type && !a.IsFinishing);
            else if (singleTop && Top != null && Top.GetType() == entry.Type && !Top.IsFinishing)
                existing = Top;
            if (existing != null)
            {
                foreach (Activity above in stack.Skip(stack.IndexOf(existing) + 1).Reverse().ToList())
                    Remove(above, false);
                if (singleTop)
                {
                    if (existing.State == Activity.LifecycleState.Resumed)
                        existing.PerformPause();
                    existing.PerformNewIntent(intent);
                    ResumeTop();
                    return;
                }
                Remove(existing, false);
            }
            Activity previous = Top;
            if (previous != null && previous.State == Activity.LifecycleState.Resumed)
                previous.PerformPause();
            Activity activity = Create(entry, intent, caller, requestCode);
            stack.Add(activity);
            activity.PerformCreate(null);
            if (!activity.IsFinishing && !InBackground)
                ResumeTop();
            if (previous != null && previous.State == Activity.LifecycleState.Paused && previous != Top)
                previous.PerformStop();
        }

        private Activity Create(ActivityEntry entry, Intent intent, Activity caller, int requestCode)
        {
            var activity = (Activity)Activator.CreateInstance(entry.Type);
            activity.Attach(device.AppContext, device.Application, intent, entry, caller, requestCode);
            activity.Title = device.Text(entry.Label ?? device.Manifest.ApplicationLabel) ?? entry.Type.Name;
            return activity;
        }

        /// <summary>Brings the top activity to resumed, delivering results waiting for it first.</summary>
        private void ResumeTop()
        {
            Activity top = Top;
            if (top == null || InBackground)
                return;
            if (top.State == Activity.LifecycleState.Stopped)
                top.PerformRestart();
            else if (top.State == Activity.LifecycleState.Created)
                top.PerformStart();
            if (pendingResults.Remove(top, out var results))
                results.ForEach(deliver => deliver());
            if (top == Top && top.State != Activity.LifecycleState.Resumed && !top.IsFinishing)
                top.PerformResume();
        }

        /// <summary>": key=value, ..." of a result's extras, or "" when it has none.</summary>
        private static string ResultExtras(Intent data)
        {
            var extras = data?.Extras?.Entries.ToList();
            if (extras == null || extras.Count == 0)
                return "";
            return ": " + string.Join(", ", extras.Select(e => e.Key + "=" + e.Value));
        }

        /// <summary>Pauses and stops an activity that is in front.</summary>
        private static void Wind(Activity activity)
        {
            if (activity.State == Activity.LifecycleState.Resumed)
                activity.PerformPause();
            if (activity.State == Activity.LifecycleState.Paused || activity.State == Activity.LifecycleState.Started)
                activity.PerformStop();
        }

        private void Remove(Activity activity, bool resumeBelow)
        {
            int index = stack.IndexOf(activity);
            if (index < 0)
                return;
            activity.IsFinishing = true;
            bool wasTop = activity == Top;
            if (activity.State == Activity.LifecycleState.Resumed)
                activity.PerformPause();
            stack.RemoveAt(index);
            Activity caller = activity.Caller;
            if (activity.RequestCode >= 0 && caller != null && stack.Contains(caller))
            {
                int requestCode = activity.RequestCode;
                Result result = activity.ResultCode;
                Intent data = activity.ResultData;
                if (!pendingResults.TryGetValue(caller, out var list))
                    pendingResults[caller] = list = new List<Action>();
                list.Add(() => caller.PerformActivityResult(requestCode, result, data));
            }
            else if (caller == null && activity.ResultSet)
            {
                device.Screen.Note(activity.GetType().Name + " returned " + activity.ResultCode + ResultExtras(activity.ResultData));
            }
            if (wasTop && resumeBelow)
                ResumeTop();
            Wind(activity);
            pendingResults.Remove(activity);
            activity.PerformDestroy();
            device.Screen.DismissDialogsOf(activity);
        }
    }
}
