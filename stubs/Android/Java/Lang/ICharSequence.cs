// Stand-in for Java's java.lang.CharSequence (Xamarin's Java.Lang.ICharSequence): readable text,
// as a TextWatcher is handed it.
namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }
}
