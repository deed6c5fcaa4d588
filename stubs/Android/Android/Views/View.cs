// Stand-in for Android's android.view.View: id, visibility, enabled and selected state, tag,
// focus, the click and long-click events and the touches it gets itself, built from its
// layout attributes (android:id, visibility, enabled, clickable). As on Android, a view shown in
// an activity's window may only be changed on the UI thread.
using System;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private EventHandler click;
        private IOnClickListener onClickListener;

        public View(Context context) : this(context, null)
        {
        }

        public View(Context context, IAttributeSet attrs)
        {
            Context = context;
            Enabled = true;
            if (attrs is XmlAttributeSet a)
            {
                if (a.Android("id") != null)
                    Id = a.Id(a.Android("id"));
                string shown = a.Android("visibility");
                if (shown != null)
                    Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), shown, true);
                Enabled = a.Bool(a.Android("enabled")) ?? true;
                Clickable = a.Bool(a.Android("clickable")) ?? Clickable;
            }
        }

        public Context Context { get; }

        /// <summary>The token of the window the view is shown in.</summary>
        public IBinder WindowToken => ParentGroup == null ? null : WindowBinder.Instance;

        public virtual int Id { get; set; }

        private ViewStates visibility;
        private bool enabled;

        public virtual ViewStates Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                CheckThread();
                visibility = value;
            }
        }

        public virtual bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                CheckThread();
                enabled = value;
            }
        }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent => ParentGroup;

        internal ViewGroup ParentGroup { get; set; }

        /// <summary>Whether a tap is a click on this view (buttons are; any view with a Click handler is).</summary>
        public bool Clickable { get; set; }

        /// <summary>The selected state (a list's chosen row, a step marked done); shown on the screen.</summary>
        public bool Selected { get; set; }

        /// <summary>Set on an activity's content frame: views under it are in a window.</summary>
        internal bool IsWindowRoot { get; set; }

        /// <summary>Android's ViewRootImpl.checkThread: a view in a window belongs to the UI thread.</summary>
        internal void CheckThread()
        {
            if (global::Android.OS.Looper.Main == null || global::Android.OS.Looper.Main.IsCurrentThread)
                return;
            for (View v = this; v != null; v = v.ParentGroup)
            {
                if (v.IsWindowRoot)
                    throw new CalledFromWrongThreadException();
            }
        }

        /// <summary>The layout element's name when the inflater had no class for it.</summary>
        internal string ElementName { get; set; }

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove
            {
                click -= value;
            }
        }

        public event EventHandler<LongClickEventArgs> LongClick;

        /// <summary>Raised with the touches the view gets itself (Android's OnTouchListener):
        /// those its children do not take, such as a drag across a list.</summary>
        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>The view's own handling of a touch: a clickable view is clicked when the finger
        /// lifts; true when the view took the touch.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled || !Clickable)
                return false;
            if (e.Action == MotionEventActions.Up)
                PerformClick();
            return true;
        }

        /// <summary>A click calls the listener's OnClick (besides any Click handlers).</summary>
        public void SetOnClickListener(IOnClickListener l)
        {
            onClickListener = l;
            if (l != null)
                Clickable = true;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>Gives this view the focus of its activity's window (what the keyboard types
        /// into); false when it is not shown or not enabled.</summary>
        public bool RequestFocus()
        {
            if (Visibility != ViewStates.Visible || !Enabled)
                return false;
            for (Context c = Context; c != null; c = (c as ContextWrapper)?.BaseContext)
            {
                if (c is global::Android.App.Activity activity)
                {
                    activity.CurrentFocus = this;
                    return true;
                }
            }
            return false;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return id == Id && id != 0 ? this : null;
        }

        /// <summary>The layout pass the host runs before it reads or taps the screen.</summary>
        internal virtual void Layout()
        {
        }

        public virtual bool PerformClick()
        {
            if (click == null && onClickListener == null)
                return false;
            onClickListener?.OnClick(this);
            click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null)
                return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        /// <summary>Shown on this view's line of the device screen after its type: its text and state.</summary>
        internal virtual string Describe()
        {
            return "";
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }
}
