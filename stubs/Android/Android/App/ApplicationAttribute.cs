// Stand-in for Xamarin's Android.App.ApplicationAttribute: declares the app's Application class,
// as the <application android:name> Xamarin's build merges into the manifest.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
