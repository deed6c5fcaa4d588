// Stand-in for Android's android.widget.SpinnerAdapter: an Adapter a Spinner takes, which also
// builds the rows of the spinner's drop-down list.
using Android.Views;

namespace Android.Widget
{
    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }
}
