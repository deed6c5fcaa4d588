using Android.Content;
using Android.Graphics;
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
    /// The image button ToggleButtonImagesEvent names.
    /// </summary>
    public class ToggleButtonImages : ImageButton
    {
        public ToggleButtonImages(Context context) : base(context)
        {
        }
    }
}
