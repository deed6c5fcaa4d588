using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Mobile.Android.Adapters.AdapterObjects;
using Mobile.Util.Cache;

namespace Mobile.Android.CutomUI
{
    /// <summary>
    /// Delegate used for the the events in the UIVisitList
    /// </summary>
    /// <param name="sender">Instance of the UIVisitList generating the event</param>
    /// <param name="id">Id o relevant to the event</param>
    public delegate void VisitItemListEvent(VisitItemList sender, long id);

    /// <summary>
    /// The layout VisitItemListEvent names.
    /// </summary>
    public class VisitItemList : LinearLayout
    {
        public VisitItemList(Context context) : base(context)
        {
        }
    }
}
