// Stand-in for Android's android.util.AttributeSet: the XML attributes of a layout element,
// handed to a view's constructor by the LayoutInflater.
namespace Android.Util
{
    public interface IAttributeSet
    {
        /// <summary>The raw value of an attribute, or null; namespaceUri is e.g.
        /// "http://schemas.android.com/apk/res/android".</summary>
        string GetAttributeValue(string namespaceUri, string name);
    }
}
