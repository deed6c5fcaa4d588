// Stand-in for the support library's android.support.v4.app.FragmentActivity: an Activity whose
// support-library fragments its SupportFragmentManager keeps. A fragment's request for a result
// carries the fragment's index in the request code's upper 16 bits, and the result goes back to
// that fragment, as Android's FragmentActivity routes it.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentActivity : global::Android.App.Activity
    {
        private FragmentManager supportFragmentManager;
        private readonly List<Fragment> requestingFragments = new List<Fragment>();

        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);

        public void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode)
        {
            if (!requestingFragments.Contains(fragment))
                requestingFragments.Add(fragment);
            StartActivityForResult(intent, ((requestingFragments.IndexOf(fragment) + 1) << 16) + (requestCode & 0xffff));
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            int index = (requestCode >> 16) - 1;
            if (index >= 0 && index < requestingFragments.Count)
                requestingFragments[index].OnActivityResult(requestCode & 0xffff, (int)resultCode, data);
        }
    }
}
