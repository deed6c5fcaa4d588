// Stand-in for Android's framework resource class (android.R, Xamarin's Android.Resource): the
// framework ids the app names, with the framework's values. The framework's layouts are the
// stand-in's Resources/layout files (simple_spinner_item.xml is Layout.SimpleSpinnerItem).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            /// <summary>The action bar's up arrow, as an options item.</summary>
            public const int Home = 16908332;

            public const int Text1 = 16908308;
        }

        public sealed class Layout
        {
            public const int SimpleSpinnerDropDownItem = 17367049;

            public const int SimpleSpinnerItem = 17367048;
        }
    }
}
