// Stand-in for the support library's android.support.v7.widget.RecyclerView: a list whose rows
// are view holders its Adapter creates (OnCreateViewHolder, one per row, kept and reused) and
// fills (OnBindViewHolder) at layout, laid out once a LayoutManager is set, as
// Android shows nothing without one. Rows are read again after the adapter is set or notifies a
// change. Taps and long presses reach the row views, whose click handlers the adapter sets, as
// on a phone; each row shows on the device screen as "row N".
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        /// <summary>AdapterPosition of a holder that shows no item.</summary>
        public const int NoPosition = -1;

        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        private readonly List<View> laidOut = new List<View>();
        private List<ViewHolder> holders = new List<ViewHolder>();
        private Adapter adapter;
        private LayoutManager layoutManager;
        private bool dirty;


        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>A new adapter drops the rows of the old one.</summary>
        public virtual void SetAdapter(Adapter newAdapter)
        {
            CheckThread();
            if (adapter != null)
                adapter.DataSetChanged -= OnDataSetChanged;
            adapter = newAdapter;
            if (adapter != null)
                adapter.DataSetChanged += OnDataSetChanged;
            foreach (ViewHolder holder in holders)
                Recycle(holder);
            holders = new List<ViewHolder>();
            dirty = true;
        }

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            CheckThread();
            if (layout != null && layout.Owner != null && layout.Owner != this)
                throw new ArgumentException("LayoutManager " + layout + " is already attached to a RecyclerView");
            if (layoutManager != null)
                layoutManager.Owner = null;
            layoutManager = layout;
            if (layout != null)
                layout.Owner = this;
            dirty = true;
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            CheckThread();
            decorations.Add(decor);
        }

        private void OnDataSetChanged()
        {
            CheckThread();
            dirty = true;
        }

        private static void Recycle(ViewHolder holder)
        {
            holder.ItemView.ParentGroup = null;
            holder.AdapterPosition = NoPosition;
        }

        internal override IReadOnlyList<View> LaidOutChildren => laidOut;

        internal override int RowOf(View child)
        {
            return laidOut.IndexOf(child);
        }

        internal override void Layout()
        {
            if (dirty)
            {
                dirty = false;
                int count = layoutManager == null || adapter == null ? 0 : adapter.ItemCount;
                var built = new List<ViewHolder>();
                for (int i = 0; i < count; i++)
                {
                    ViewHolder holder = i < holders.Count ? holders[i] : null;
                    if (holder == null)
                    {
                        holder = adapter.OnCreateViewHolder(this, 0)
                            ?? throw new Java.Lang.IllegalStateException("OnCreateViewHolder returned null");
                        if (holder.ItemView.ParentGroup != null)
                            throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
                    }
                    holder.AdapterPosition = i;
                    holder.ItemView.ParentGroup = this;
                    adapter.OnBindViewHolder(holder, i);
                    built.Add(holder);
                }
                foreach (ViewHolder old in holders.Where(h => !built.Contains(h)))
                    Recycle(old);
                holders = built;
                laidOut.Clear();
                laidOut.AddRange(built.Select(h => h.ItemView));
            }
            base.Layout();
        }

        /// <summary>Makes and fills the row views of a RecyclerView from a list of items.</summary>
        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            internal event Action DataSetChanged;

            /// <summary>The RecyclerViews showing this adapter read all its rows again.</summary>
            public void NotifyDataSetChanged()
            {
                DataSetChanged?.Invoke();
            }
        }

        /// <summary>One row's view and where it stands in the adapter.</summary>
        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            public View ItemView { get; }

            /// <summary>The position of the item the row shows, or NoPosition.</summary>
            public int AdapterPosition { get; internal set; } = NoPosition;
        }

        /// <summary>Places the rows; a RecyclerView lays out none without one.</summary>
        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Owner { get; set; }
        }

        /// <summary>Draws between or around rows (dividers); nothing the text screen shows.</summary>
        public abstract class ItemDecoration : Java.Lang.Object
        {
        }
    }
}
