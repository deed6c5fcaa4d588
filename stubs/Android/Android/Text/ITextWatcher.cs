// Stand-in for Android's android.text.TextWatcher (Xamarin's Android.Text.ITextWatcher): told
// before and as a TextView's text changes, then handed the text to change it further.
using Java.Lang;

namespace Android.Text
{
    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }
}
