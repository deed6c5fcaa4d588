using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;


using Mobile.Util.Cache;

namespace Mobile.Android.CutomUI
{
    /// <summary>
    /// Handler for the click event in the IdButton
    /// </summary>
    /// <param name="sender">Instance of the button generating the event</param>
    /// <param name="id">Id of the element</param>
    /// <param name="position">Position of the element in the list</param>
    public delegate void IdButtonEvent(IdButton sender, long id, int position);

    /// <summary>
    /// The button IdButtonEvent names.
    /// </summary>
    public class IdButton : Button
    {
        public IdButton(Context context) : base(context)
        {
        }
    }
}
