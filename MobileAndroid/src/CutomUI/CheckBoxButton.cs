/*
 * Declares a CheckBox subclass and a callback type that carries the sender together with its
 * checked state.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Mobile.Util.Cache;

namespace Mobile.Android.CutomUI
{
    public delegate void CheckBoxButtonEvent(CheckBoxButton sender, bool isChecked);

    /// <summary>
    /// The check box CheckBoxButtonEvent names.
    /// </summary>
    public class CheckBoxButton : CheckBox
    {
        /// <summary>
        /// Only passes the context on to CheckBox; no other setup is done here.
        /// </summary>
        public CheckBoxButton(Context context) : base(context)
        {
        }
    }
}
