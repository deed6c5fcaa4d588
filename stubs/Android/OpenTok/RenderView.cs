// Stands in for the view the OpenTok (Vonage Video) SDK renders a video into (the publisher's
// camera preview, a subscriber's picture): a plain view; on the device's text screen it shows what
// it renders, as its publisher or subscriber tells.
using System;
using Android.Content;
using Android.Views;

namespace Xamarin.Vonage.Android
{
    internal sealed class RenderView : View
    {
        private readonly Func<string> describe;

        internal RenderView(Context context, Func<string> describe) : base(context)
        {
            this.describe = describe;
        }

        internal override string Describe()
        {
            return describe();
        }
    }
}
