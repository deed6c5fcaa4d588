// Stand-in for the support library's android.support.v7.widget.Toolbar: a bar with a title (and
// the up arrow when it is an activity's action bar showing it); app:title sets the title.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributeSet a)
                Title = a.Text(a.App("title"));
        }

        public string Title { get; set; }

        /// <summary>Whether the navigation (up) button shows.</summary>
        internal bool NavigationUp { get; set; }

        internal override string Describe()
        {
            return (Title == null ? "" : "\"" + Title + "\"") + (NavigationUp ? " [up]" : "");
        }
    }
}
