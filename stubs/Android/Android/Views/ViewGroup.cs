// Stand-in for Android's android.view.ViewGroup: a view holding child views in order.
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        /// <summary>Touches go to the view tapped, so no parent takes them over.</summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            CheckThread();
            if (child.ParentGroup != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public virtual void RemoveView(View view)
        {
            CheckThread();
            if (children.Remove(view))
                view.ParentGroup = null;
        }

        public virtual void RemoveAllViews()
        {
            CheckThread();
            foreach (View child in children)
                child.ParentGroup = null;
            children.Clear();
        }

        /// <summary>The children as laid out on the screen (an AdapterView's come from its adapter).</summary>
        internal virtual IReadOnlyList<View> LaidOutChildren => children;

        /// <summary>The adapter position of a laid-out list row, or -1 for any other child.</summary>
        internal virtual int RowOf(View child)
        {
            return -1;
        }

        internal override void Layout()
        {
            foreach (View child in LaidOutChildren)
                child.Layout();
        }

        internal override View FindViewTraversal(int id)
        {
            View found = base.FindViewTraversal(id);
            foreach (View child in LaidOutChildren)
            {
                if (found != null)
                    break;
                found = child.FindViewTraversal(id);
            }
            return found;
        }
    }
}
