// Stand-in for Android's android.content.Intent: an explicit activity class or an action with a
// data URI, flags, categories and typed extras (kept in a Bundle).
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private Bundle extras;
        private readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        /// <summary>
        /// The context argument is ignored in this stub: only the class is kept, while Android
        /// builds the component from the context's package name and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, global::Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        internal Intent(Intent o)
        {
            Component = o.Component;
            Action = o.Action;
            Data = o.Data;
            Flags = o.Flags;
            categories.AddRange(o.categories);
            extras = o.extras == null ? null : new Bundle(o.extras);
        }

        /// <summary>Java's Intent.fillIn, as PendingIntent.send applies its fill-in Intent: the
        /// other's extras are added, its action and data taken only where this has none.</summary>
        internal void FillIn(Intent other)
        {
            // The other Intent's categories are never taken in this stub, while Java's fillIn adds
            // them when this Intent has none.
            Action ??= other.Action;
            Data ??= other.Data;
            foreach (var extra in other.extras?.Entries ?? new KeyValuePair<string, object>[0])
                Put(extra.Key, extra.Value);
        }

        /// <summary>The activity class an explicit Intent names.</summary>
        internal Type Component { get; set; }

        public string Action { get; set; }

        public global::Android.Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!categories.Contains(category))
                categories.Add(category);
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        private Intent Put(string name, object value)
        {
            (extras ??= new Bundle()).Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, bool value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public bool HasExtra(string name)
        {
            return extras != null && extras.ContainsKey(name);
        }

        public void RemoveExtra(string name)
        {
            extras?.Remove(name);
        }

        public string GetStringExtra(string name)
        {
            return extras?.Get<string>(name, null);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras == null ? defaultValue : extras.Get(name, defaultValue);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras == null ? defaultValue : extras.Get(name, defaultValue);
        }
    }
}
