/*
 * Declares two callback signatures for pharmacy list items; the button variant also receives the
 * item's index.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Mobile.Android.Adapters.AdapterObjects;

namespace Mobile.Android.Adapters
{
    public delegate void PharmacyEvent(PharmacyAdapterItem pharmacy);
    public delegate void PharmacyButtonEvent(PharmacyAdapterItem listItem, int index);
}
