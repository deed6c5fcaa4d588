/*
 * Binds each PatientRetailInsuranceInfo to an InsuranceViewHolder row. A row is either the add row
 * or a real insurance. Every tap, the add row's included, goes out through ItemClick with the item
 * at the tapped position, so subscribers tell the two apart by IsAddRow.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The visit's insurances: the payer, then the member id (or that information is missing),
    /// with the selected one checked when selection shows; the add row reads as an invitation to
    /// add one. A tap on any row raises ItemClick with its insurance.
    /// </summary>
    public class InsuranceRecyclerViewAdapter : RecyclerView.Adapter
    {
        private readonly Activity _activity;
        private readonly bool _showSelection;
        private List<PatientRetailInsuranceInfo> _items;

        public event EventHandler<PatientRetailInsuranceInfo> ItemClick;

        public InsuranceRecyclerViewAdapter(Activity activity, List<PatientRetailInsuranceInfo> items, bool showSelection)
        {
            _activity = activity;
            _items = items;
            _showSelection = showSelection;
        }

        /// <summary>
        /// Read only at bind time, so setting it redraws nothing until rows are bound again, for
        /// example after NotifyDataSetChanged.
        /// </summary>
        public PatientRetailInsuranceInfo SelectedInsurance { get; set; }

        public void SetItems(List<PatientRetailInsuranceInfo> items)
        {
            // Replaces the list without telling the RecyclerView, so the caller must raise a
            // change notification before the rows show it.
            _items = items;
        }

        public override int ItemCount => _items?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = _activity.LayoutInflater.Inflate(Resource.Layout.InsuranceRow, parent, false);
            // The lambda indexes _items when the tap happens, not when the holder is created, so a
            // tap reads the current list.
            return new InsuranceViewHolder(view, position => ItemClick?.Invoke(this, _items[position]));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = (InsuranceViewHolder)holder;
            var insurance = _items[position];
            if (insurance.IsAddRow)
            {
                row.Selection.Visibility = ViewStates.Gone;
                row.Name.Text = _activity.GetString(Resource.String.insurance_add_row);
                row.Detail.Visibility = ViewStates.Gone;
                return;
            }

            // Holders are recycled, and one last bound to the add row has Selection and Detail
            // gone. That is why every real row sets both visibilities again.
            row.Selection.Visibility = _showSelection ? ViewStates.Visible : ViewStates.Gone;
            row.Selection.Checked = insurance.IsSameInsurance(SelectedInsurance);
            row.Name.Text = insurance.PayerName;
            row.Detail.Visibility = ViewStates.Visible;
            row.Detail.Text = insurance.IsMissingRequiredInformation
                ? _activity.GetString(Resource.String.insurance_missing_information)
                : _activity.GetString(Resource.String.insurance_member_id, insurance.MemberId);
        }
    }
}
