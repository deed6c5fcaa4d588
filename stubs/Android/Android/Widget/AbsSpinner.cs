// Stand-in for Android's android.widget.AbsSpinner: an AdapterView showing one item, the selected
// one (the first once an adapter with items is set), as the adapter's GetView builds it at layout.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        private ISpinnerAdapter adapter;
        private int selected = -1;
        private View shown;
        private readonly List<View> laidOut = new List<View>();
        private bool dirty;

        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override ISpinnerAdapter Adapter
        {
            get
            {
                return adapter;
            }
            set
            {
                CheckThread();
                if (adapter is BaseAdapter old)
                    old.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter is BaseAdapter now)
                    now.DataSetChanged += OnDataSetChanged;
                selected = adapter != null && adapter.Count > 0 ? 0 : -1;
                dirty = true;
            }
        }

        public int SelectedItemPosition => selected;

        public Java.Lang.Object SelectedItem => adapter != null && selected >= 0 && selected < adapter.Count ? adapter.GetItem(selected) : null;

        public void SetSelection(int position)
        {
            CheckThread();
            if (adapter == null || position < 0 || position >= adapter.Count)
                return;
            selected = position;
            dirty = true;
        }

        private void OnDataSetChanged()
        {
            if (adapter.Count == 0)
                selected = -1;
            else if (selected < 0 || selected >= adapter.Count)
                selected = 0;
            dirty = true;
        }

        internal override IReadOnlyList<View> LaidOutChildren => laidOut;

        /// <summary>
        /// The shown item gets no position here, where Android's AdapterView.getPositionForView
        /// returns the selected position for a spinner's child.
        /// </summary>
        internal override int PositionOf(View child)
        {
            return -1;
        }

        internal override long IdAt(int position)
        {
            return adapter != null && position >= 0 && position < adapter.Count ? adapter.GetItemId(position) : -1;
        }

        internal override void Layout()
        {
            if (dirty)
            {
                dirty = false;
                View view = selected >= 0 ? adapter.GetView(selected, shown, this) : null;
                if (shown != null && shown != view)
                    shown.ParentGroup = null;
                if (view != null)
                    view.ParentGroup = this;
                shown = view;
                laidOut.Clear();
                if (view != null)
                    laidOut.Add(view);
            }
            base.Layout();
        }
    }
}
