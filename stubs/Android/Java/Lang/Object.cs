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
