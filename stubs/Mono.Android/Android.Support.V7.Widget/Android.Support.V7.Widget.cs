// Stand-in for Android.Support.V7.Widget (the support library's widgets): Toolbar, the app compat
// text view, check box and switch (the framework widgets), and RecyclerView, which holds a
// view for every item of its adapter (nothing is drawn, so nothing is recycled): each time the
// adapter's data changes it asks the adapter again for holders and binds them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        View.IOnClickListener navigationListener;

        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Title { get; set; }
        public int NavigationIcon { get; private set; }

        public void SetNavigationIcon(int resId) => NavigationIcon = resId;

        /// <summary>
        /// Only kept: nothing here ever calls the listener, whereas Android calls it when the
        /// navigation button is tapped.
        /// </summary>
        public void SetNavigationOnClickListener(View.IOnClickListener listener) => navigationListener = listener;
    }

    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatCheckBox : Android.Widget.CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layoutManager;
        readonly List<ViewHolder> holders = new List<ViewHolder>();

        public const int NoPosition = -1;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Adapter GetAdapter() => adapter;

        public void SetAdapter(Adapter value)
        {
            adapter?.Detached(this);
            adapter = value;
            adapter?.Attached(this);
            Rebind();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            if (layout != null)
                layout.RecyclerView = this;
        }

        /// <summary>The one scroll listener (replacing the one set before).</summary>
        public void SetOnScrollListener(OnScrollListener listener) => scrollListener = listener;

        OnScrollListener scrollListener;

        public void ScrollToPosition(int position) => Scrolled(position);

        /// <summary>
        /// Jumps at once as ScrollToPosition does, and OnScrolled hears zero deltas; on Android the
        /// scroll animates over frames and reports how far it moved.
        /// </summary>
        public void SmoothScrollToPosition(int position) => Scrolled(position);

        void Scrolled(int position)
        {
            int old = FirstVisiblePosition;
            FirstVisiblePosition = Math.Max(0, Math.Min(position, (adapter?.ItemCount ?? 1) - 1));
            OnScrollChanged(0, FirstVisiblePosition, 0, old);
            scrollListener?.OnScrolled(this, 0, 0);
        }

        internal int FirstVisiblePosition { get; private set; }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => holders.FirstOrDefault(h => h.AdapterPosition == position);

        /// <summary>Every item gets a holder of its view type, bound to its position.</summary>
        internal void Rebind()
        {
            RemoveAllViews();
            holders.Clear();
            if (adapter == null)
                return;
            for (int position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<RecyclerView> views = new List<RecyclerView>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public bool HasStableIds { get; set; }
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            internal void Attached(RecyclerView view)
            {
                views.Add(view);
                OnAttachedToRecyclerView(view);
            }

            internal void Detached(RecyclerView view)
            {
                views.Remove(view);
                OnDetachedFromRecyclerView(view);
            }

            public void NotifyDataSetChanged() => views.ForEach(v => v.Rebind());
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;

            /// <summary>Nothing is recycled here; the flag is kept.</summary>
            public bool IsRecyclable { get; set; } = true;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }

            public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
        }

        public class State : Java.Lang.Object
        {
        }

        public abstract class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; } = NoPosition;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }

        /// <summary>
        /// Gives the position last scrolled to, 0 before any scroll, since nothing is laid out; on
        /// Android it is the adapter position of the first child on screen.
        /// </summary>
        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? -1 : RecyclerView.FirstVisiblePosition;

        public virtual void SmoothScrollToPosition(RecyclerView recyclerView, RecyclerView.State state, int position) => recyclerView.ScrollToPosition(position);

        /// <summary>The scroller runs to its target at once.</summary>
        public void StartSmoothScroll(RecyclerView.SmoothScroller smoothScroller) => RecyclerView?.ScrollToPosition(smoothScroller.TargetPosition);

        /// <summary>The direction to the target position: forward along the orientation, or back.</summary>
        public Android.Graphics.PointF ComputeScrollVectorForPosition(int targetPosition)
        {
            // ReverseLayout is not taken into account here; Android flips the direction when the
            // layout is reversed.
            float direction = targetPosition < (RecyclerView?.FirstVisiblePosition ?? 0) ? -1 : 1;
            return Orientation == Horizontal ? new Android.Graphics.PointF(direction, 0) : new Android.Graphics.PointF(0, direction);
        }
    }

    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public LinearSmoothScroller(Context context) { }

        /// <summary>
        /// Always null here; on Android it asks the layout manager for the vector when that manager
        /// provides one.
        /// </summary>
        public virtual Android.Graphics.PointF ComputeScrollVectorForPosition(int targetPosition) => null;

        protected virtual int VerticalSnapPreference => 0;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }

        public int SpanCount { get; set; }
    }
}
