// Stand-in for Android.Runtime.GeneratedEnumAttribute: marks a parameter whose Java int the
// binding turned into an enum. No behaviour.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
