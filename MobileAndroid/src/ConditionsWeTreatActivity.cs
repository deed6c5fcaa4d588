/*
 * Shows a fixed list of conditions, read from a string-array resource, in a ListView with a header
 * and a footer, under a toolbar with up navigation. The back press goes through GoBackRequested
 * from the base class.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Content.PM;
using Mobile.Util.Common.Logging;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content;
using Mobile.BLL.Common;

namespace Mobile.Android
{
	/// <summary>
	/// Activity to list conditions we treat.
	/// </summary>
	[Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConditionsWeTreatActivity : BaseActivity
    {
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Logger.Instance.Info("Conditions We Treat activity launched");

			SetContentView(Resource.Layout.ConditionsWeTreatActivity);

			var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetTitle(Resource.String.conditions_we_treat_title);
			SupportActionBar.SetDisplayShowHomeEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// Set up list footer and header items
			ListView conditionsListView = FindViewById<ListView>(Resource.Id.listView_conditionsWeTreat);
			// The header and footer are inflated without a parent and are added before the adapter
			// is assigned below, the order that older Android versions require for ListView.
			var headerView = LayoutInflater.Inflate(Resource.Layout.ConditionsWeTreat_Header, null, false);
            var footerView = LayoutInflater.Inflate(Resource.Layout.ConditionsWeTreat_Footer, null, false);
            conditionsListView.AddHeaderView(headerView);
            conditionsListView.AddFooterView(footerView);

			// Find and populate the conditions list
			string[] itemsCommon = Resources.GetStringArray(Resource.Array.conditions_we_treat);

			// Each string in the array becomes one row in the row layout. The header and footer
			// surround these rows but are not part of the array.
			conditionsListView.Adapter = new ArrayAdapter<string>(this, Resource.Layout.ConditionsWeTreat_Row, itemsCommon);
		}

		protected override void OnStart()
		{
			base.OnStart();
		}

		protected override void OnStop()
		{
			base.OnStop();
		}

		/// <summary>
		/// Back goes through the base class's GoBackRequested instead of the default finish.
		/// </summary>
		public override void OnBackPressed()
		{
            GoBackRequested();
		}
    }
}
