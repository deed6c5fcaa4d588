// Stand-in for Android's framework resource class (android.R, Xamarin's Android.Resource): the
// framework ids the app names, with the framework's values.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            /// <summary>The action bar's up arrow, as an options item.</summary>
            public const int Home = 16908332;
        }
    }
}
