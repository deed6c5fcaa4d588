// Part of the Android stand-in's host (the phone): one <activity> of the app's manifest, merged
// with its class's [Activity] attribute as Xamarin's build merges them.
using System;
using Android.Content.PM;

namespace Android.Host
{
    internal sealed class ActivityEntry
    {
        internal string Name { get; set; }

        /// <summary>The class, or null when the manifest names one the app lacks.</summary>
        internal Type Type { get; set; }

        internal string Label { get; set; }

        internal string Theme { get; set; }

        internal LaunchMode LaunchMode { get; set; }

        internal bool IsLauncher { get; set; }
    }
}
