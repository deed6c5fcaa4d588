using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;


namespace Mobile.Android.CutomUI
{
    /// <summary>
    /// Handler for the click event in the ToggleButtonImages
    /// </summary>
    /// <param name="sender">Instance of the button generating the event</param>
    public delegate void ToggleButtonImagesEvent(ToggleButtonImages sender);

    /// <summary>
    /// An image button that toggles between two images.
    /// </summary>
    public class ToggleButtonImages : ImageButton
    {
        public ToggleButtonImages(Context context) : base(context)
        {
        }

        public ToggleButtonImages(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
