// Stand-in for Xamarin's Android.App.ActivityAttribute: declares an activity, as the <activity>
// element Xamarin's build merges into the manifest; the device host reads it the same way.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        /// <summary>The Java name (android:name); by default one is made from the class name.</summary>
        public string Name { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }
    }
}
