/*
 * Lists PrimaryCarePhysician results in pcp_list_row rows. The bind step assembles each line from
 * the physician's fields and hides lines that come out empty. A tap looks up the physician at the
 * row's current position and raises ItemClick with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The physicians a search found, one row each: name, practice, address and phone; a tap on a
    /// row raises ItemClick with its physician.
    /// </summary>
    public class PcpRecyclerViewAdapter : RecyclerView.Adapter
    {
        private readonly Activity _context;
        private List<PrimaryCarePhysician> _items;

        public event EventHandler<PrimaryCarePhysician> ItemClick;

        public PcpRecyclerViewAdapter(Activity context, List<PrimaryCarePhysician> items)
        {
            _context = context;
            // A null list is swapped for an empty one here and in SetItems, so ItemCount and the
            // tap check never meet null.
            _items = items ?? new List<PrimaryCarePhysician>();
        }

        public void SetItems(List<PrimaryCarePhysician> items)
        {
            _items = items ?? new List<PrimaryCarePhysician>();
        }

        public override int ItemCount => _items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(_context).Inflate(Resource.Layout.pcp_list_row, parent, false);
            var holder = new PcpViewHolder(view);
            view.Click += (sender, e) =>
            {
                var position = holder.AdapterPosition;
                // AdapterPosition is NoPosition (-1) while a row is being removed. It can also
                // exceed a shorter list set by SetItems before notification. Out-of-range taps are
                // therefore dropped.
                if (position >= 0 && position < _items.Count)
                {
                    ItemClick?.Invoke(this, _items[position]);
                }
            };
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = (PcpViewHolder)holder;
            var pcp = _items[position];
            row.Name.Text = Join(" ", pcp.FirstName, pcp.LastName);
            SetOptional(row.Practice, pcp.PracticeName);
            // Worked example: Address1 "1 Main St", no Address2, City "Springfield", State "IL"
            // and a blank ZipCode give "1 Main St, Springfield, IL". When every part is blank the
            // result is an empty string, and the address line is hidden.
            SetOptional(row.Address, Join(", ", pcp.Address1, pcp.Address2, pcp.City, Join(" ", pcp.State, pcp.ZipCode)));
            SetOptional(row.Phone, pcp.PhoneNumber);
        }

        private static string Join(string separator, params string[] parts)
        {
            // Null, empty and whitespace-only parts are skipped, so no doubled or trailing
            // separators appear.
            return string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)));
        }

        private static void SetOptional(TextView view, string text)
        {
            view.Text = text;
            // Visibility is set both ways because rows are recycled. Whitespace-only text is not
            // empty and stays visible.
            view.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible;
        }

        private class PcpViewHolder : RecyclerView.ViewHolder
        {
            public TextView Name { get; }
            public TextView Practice { get; }
            public TextView Address { get; }
            public TextView Phone { get; }

            public PcpViewHolder(View itemView) : base(itemView)
            {
                Name = itemView.FindViewById<TextView>(Resource.Id.tvPcpName);
                Practice = itemView.FindViewById<TextView>(Resource.Id.tvPcpPractice);
                Address = itemView.FindViewById<TextView>(Resource.Id.tvPcpAddress);
                Phone = itemView.FindViewById<TextView>(Resource.Id.tvPcpPhone);
            }
        }
    }
}
