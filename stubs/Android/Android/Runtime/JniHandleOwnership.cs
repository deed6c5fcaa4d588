// Stand-in for Android.Runtime.JniHandleOwnership: what a peer constructor does with the Java
// handle it is given. The host passes DoNotTransfer (there is no Java handle).
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}
