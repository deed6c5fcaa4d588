// Stand-in for Android's android.text.Editable (Xamarin's Android.Text.IEditable): the text of a
// TextView as a TextWatcher may change it; a change is the view's own, with its text events.
using Java.Lang;

namespace Android.Text
{
    public interface IEditable : ICharSequence
    {
        /// <summary>Replaces the characters from st up to en with text (Xamarin's string overload).</summary>
        IEditable Replace(int st, int en, string text);
    }
}
