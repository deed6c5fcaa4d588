/*
 * Binds a list of PaymentOption objects to rows that show the card logo, number display name,
 * cardholder name and expiry, plus an optional radio button that marks SelectedIndex. Item ids are
 * simply positions, and a null list yields a Count of 0. Rows are reused from convertView, so
 * GetView sets the logo and texts again on each call.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;

namespace Mobile.Android
{
	/// <summary>
	/// Payment option List adapter (for drop down payment option list)
	/// </summary>
	public class PaymentOptionListAdapter : BaseAdapter<PaymentOption>
	{
        /// <summary>
        /// Selected index
        /// </summary>
        public int SelectedIndex { get { return _selectedIndex; } set { _selectedIndex = value; } }
        /// <summary>
        /// -1 means no row is selected, so no radio is checked until the caller sets SelectedIndex.
        /// The setter only stores the value, and rows pick it up the next time GetView runs.
        /// </summary>
        private int _selectedIndex = -1;
        private global::Android.App.Activity _context;
		private List<PaymentOption> _paymentOptions;
		private bool _showSelection;

		// Constructors
		public PaymentOptionListAdapter(global::Android.App.Activity context, List<PaymentOption> paymentOptions, bool showSelection) : base()
		{
			_context = context;
			_paymentOptions = paymentOptions;
			_showSelection = showSelection;
        }

        /// <summary>
        /// Get item id
        /// </summary>
        public override long GetItemId(int position)
		{
			// The id is the position, so it does not stay with a given card if the list is
			// reordered.
			return position;
		}

        /// <summary>
        /// Count
        /// </summary>
        /// <value></value>
        public override int Count
		{
			// A null list reports zero rows, so the list never asks GetView or the indexer for a
			// position.
			get 
			{
                // Return the number of items in the drop down list
                if (_paymentOptions != null)
                {
					return _paymentOptions.Count;
				}
				return 0;
			}
		}

        /// <summary>
        /// Get item
        /// </summary>
        public override PaymentOption this[int index]
		{
			get { return _paymentOptions[index]; }
		}

        /// <summary>
        /// Gets the view
        /// </summary>
        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
		{
            // Get the payment option
            PaymentOption paymentOption = _paymentOptions[position];
            View view = convertView;

			// Create view
			if (view == null)
			{
                // A new row is inflated only when there is no recycled row to reuse.
                view = _context.LayoutInflater.Inflate(Resource.Layout.PaymentOptionListRow, null);
            }
			// A null entry gets the row back without binding any of its views.
			if (paymentOption == null)
			{
				return view;
			}

            // The numeric type id is cast to the provider enum. A value that matches none of the
            // cases leaves imageResource at -1.
            PaymentOption.CreditCardProvider creditCardProvider = (PaymentOption.CreditCardProvider)paymentOption.PaymentOptionTypeId;
			ImageView imageView = view.FindViewById<ImageView>(Resource.Id.image);
			int imageResource = -1;
			switch (creditCardProvider)
			{
				case PaymentOption.CreditCardProvider.AmericanExpress:
					imageResource = Resource.Drawable.cc_amex;
					break;
				case PaymentOption.CreditCardProvider.Discover:
					imageResource = Resource.Drawable.cc_discover;
					break;
				case PaymentOption.CreditCardProvider.Visa:
					imageResource = Resource.Drawable.cc_visa;
					break;
				case PaymentOption.CreditCardProvider.MasterCard:
					imageResource = Resource.Drawable.cc_mastercard;
					break;
				case PaymentOption.CreditCardProvider.Invalid:
					break;
				case PaymentOption.CreditCardProvider.Unknown:
					break;
			}
			// Invalid and Unknown cards keep -1 and show no logo, also on a recycled row.
			if (imageResource > -1)
			{
                imageView.SetImageDrawable(ContextCompat.GetDrawable(_context, imageResource));
            }
			else
			{
				imageView.SetImageDrawable(null);
			}

            RadioButton radSelected = view.FindViewById<RadioButton>(Resource.Id.radSelected);
            // showSelection is fixed for the adapter's lifetime, so a radio hidden here is never
            // needed again on a recycled row. When it is shown, only the row at _selectedIndex is
            // checked.
            if (_showSelection == false)
            {
                radSelected.Visibility = ViewStates.Gone;
            }
            else
            {
                radSelected.Checked = (_selectedIndex == position);
            }

            TextView txtCcNumber = view.FindViewById<TextView>(Resource.Id.txtCreditCardNumber);
            txtCcNumber.Text = paymentOption.CardNumberDisplayName;

            TextView txtCcName = view.FindViewById<TextView>(Resource.Id.txtCreditCardName);
            txtCcName.Text = paymentOption.FullName;

            TextView txtCcExp = view.FindViewById<TextView>(Resource.Id.txtCreditCardExp);
            // The month is padded to two digits, so 3 prints as 03 while 11 stays 11. The year is
            // printed as stored, after the localized "expires" label.
            txtCcExp.Text = string.Format("{0} {1}/{2}", _context.GetString(Resource.String.label_expires), paymentOption.ExpirationDateMonth.ToString("D2"), paymentOption.ExpirationDateYear);

            return view;
		}
	}
}
