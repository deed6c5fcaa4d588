// Stand-in for Android's android.widget.ListView: header views, one row per adapter item (built by
// the adapter's GetView at layout, reusing the row built before as convertView), footer views.
// Rows are read again after the adapter is set or notifies a change.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ListView : AdapterView<IListAdapter>
    {
        private readonly List<View> headers = new List<View>();
        private readonly List<View> footers = new List<View>();
        private List<View> rows = new List<View>();
        private readonly List<View> laidOut = new List<View>();
        private IListAdapter adapter;
        private bool dirty;

        public ListView(Context context) : this(context, null)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override IListAdapter Adapter
        {
            get
            {
                return adapter;
            }
            set
            {
                if (adapter is BaseAdapter old)
                    old.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter is BaseAdapter now)
                    now.DataSetChanged += OnDataSetChanged;
                foreach (View row in rows)
                    row.ParentGroup = null;
                rows = new List<View>();
                dirty = true;
            }
        }

        public void AddHeaderView(View v)
        {
            v.ParentGroup = this;
            headers.Add(v);
            dirty = true;
        }

        public void AddFooterView(View v)
        {
            v.ParentGroup = this;
            footers.Add(v);
            dirty = true;
        }

        private void OnDataSetChanged()
        {
            dirty = true;
        }

        internal override IReadOnlyList<View> LaidOutChildren => laidOut;

        /// <summary>The adapter position of a laid-out row, or -1 for a header or footer.</summary>
        internal override int RowOf(View child)
        {
            return rows.IndexOf(child);
        }

        internal override int PositionOf(View child)
        {
            return laidOut.IndexOf(child);
        }

        internal override long IdAt(int position)
        {
            int row = position - headers.Count;
            return adapter != null && row >= 0 && row < rows.Count ? adapter.GetItemId(row) : -1;
        }

        internal override void Layout()
        {
            if (dirty)
            {
                dirty = false;
                var built = new List<View>();
                int count = adapter?.Count ?? 0;
                // Every item gets a row on each pass, so GetView runs for every position, where
                // Android's ListView builds only the rows that fit on the screen.
                for (int i = 0; i < count; i++)
                {
                    View convert = i < rows.Count ? rows[i] : null;
                    View row = adapter.GetView(i, convert, this);
                    row.ParentGroup = this;
                    built.Add(row);
                }
                foreach (View old in rows)
                {
                    if (!built.Contains(old))
                        old.ParentGroup = null;
                }
                rows = built;
                laidOut.Clear();
                laidOut.AddRange(headers);
                laidOut.AddRange(rows);
                laidOut.AddRange(footers);
            }
            base.Layout();
        }
    }
}
