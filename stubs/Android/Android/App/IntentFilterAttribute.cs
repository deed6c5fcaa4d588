// Stand-in for Xamarin's Android.App.IntentFilterAttribute: the actions a component takes, which
// Xamarin's build writes into the manifest's <intent-filter> (the host reads the manifest).
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }
    }
}
