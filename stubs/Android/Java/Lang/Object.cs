// Stand-in for Xamarin's Java.Lang.Object: the base of every Android peer type. There is no Java
// side here, so a peer is just its .NET object; the handle constructor exists because generated
// subclasses (an [Application] class) chain to it.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        /// <summary>A string as a Java object (Xamarin wraps it in a java.lang.String).</summary>
        public static implicit operator Object(string value)
        {
            return value == null ? null : new JavaObject(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
