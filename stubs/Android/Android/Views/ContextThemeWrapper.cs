// Stand-in for Android's android.view.ContextThemeWrapper: a context that wraps another with a
// theme of its own (a style resource; styling is nothing the text screen shows).
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base)
        {
        }
    }
}
