// Stand-in for Xamarin's Android.App.ServiceAttribute: marks a Service class for the manifest.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
