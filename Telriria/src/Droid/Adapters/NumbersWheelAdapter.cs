/*
 * Builds a fixed list of evenly spaced floats and shows each one in a vertical RecyclerView row,
 * inflating the given item layout for each row. The adapter installs its own layout manager and a
 * touch listener that consumes every touch, so the list moves only when code sets Position.
 * Setting Position maps a value to a row index and, after a 200 ms delay, smooth-scrolls to that
 * row. The custom layout manager scrolls with a scroller that aligns the target row with the top
 * edge. The extension method creates the adapter and attaches it in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;

namespace Telriria.Droid.Adapters
{
    public class NumbersWheelAdapter : RecyclerView.Adapter, View.IOnTouchListener
    {
        /// <summary>
        /// Values in display order; index n holds start + n * step, and row positions index into it
        /// directly.
        /// </summary>
        private readonly List<float> Numbers = new List<float>();

        /// <summary>
        /// Cached count of Numbers, used both by ItemCount and by the range check in Position.
        /// </summary>
        private readonly int NumbersCount;

        private readonly int ItemLayout;

        /// <summary>
        /// Kept so Position can turn a value back into an index.
        /// </summary>
        private readonly float Step;

        private readonly RecyclerView RecyclerView;

        /// <summary>
        /// The constructor replaces the given view's layout manager and touch listener before any
        /// adapter is set. Example: start 1, end 3, step 0.5 gives 1, 1.5, 2, 2.5, 3.
        /// </summary>
        public NumbersWheelAdapter(RecyclerView recyclerView, int itemLayout,  float start, float end, float step = 1)
        {
            this.RecyclerView = recyclerView;
            this.RecyclerView.SetLayoutManager(new LinearLayoutManagerWithSmoothScroller(recyclerView.Context));

            RecyclerView.SetOnTouchListener(this);


            // Each value is taken from its step count, so float error does not add up and end is
            // kept: 0 to 1 in 0.1 steps gives 11 values. A step of zero never ends the loop.
            for (int n = 0; n <= Math.Round((end - start) / step); n++)
            {
                this.Numbers.Add(start + n * step);
            }

            this.NumbersCount = this.Numbers.Count();
            this.Step = step;
            this.ItemLayout = itemLayout;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Returning true marks every touch as handled, which blocks the RecyclerView's own
            // drag scrolling.
            return true;
        }

        public override int ItemCount => this.NumbersCount;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var wheelHolder = (NumberWheelViewHolder)holder;
            // Text is the float's default ToString, so 2 shows as "2" and 2.5 as "2.5", with the
            // decimal separator of the current culture.
            wheelHolder.NumberLabel.Text = this.Numbers.ElementAt(position).ToString();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row itself; passing parent still
            // applies the layout params from the item XML.
            var itemView = LayoutInflater.From(parent.Context).Inflate(ItemLayout, parent, false);
            return new NumberWheelViewHolder(itemView);
        }

        private float _Position;
        public float Position
        {
            get => this._Position;
            set
            {
                // Snaps to the index of the nearest start plus a step multiple. Values outside the
                // list are ignored and leave Position unchanged. The stored value is the raw input,
                // not the snapped one.
                var start = Numbers.FirstOrDefault();
                // Example: start 1, step 0.5, value 2.3 gives (2.3 - 1) / 0.5 = 2.6, which rounds
                // to index 3, the row showing 2.5.
                var index = (int)Math.Round((value - start) / Step, MidpointRounding.AwayFromZero);


                // With an empty list every index fails this check.
                if (index < 0 || index >= NumbersCount) return;

                this._Position = value;


                // new Handler() binds to the calling thread's Looper, so the setter must run on a
                // thread that has one, normally the UI thread.
                var handler = new Handler();

                Action an = () =>
                {
                    this.RecyclerView.SmoothScrollToPosition(index);
                };

                // Each set posts its own callback and none is cancelled, so the scrolls run in the
                // order the values were set.
                handler.PostDelayed(an, 200);
            }
            
        }
    }

    public class NumberWheelViewHolder : RecyclerView.ViewHolder
    {
        public readonly TextView NumberLabel;
        
        public NumberWheelViewHolder(View itemView) : base(itemView)
        {
            // Every item layout given to the adapter must contain a TextView with this id.
            this.NumberLabel = itemView.FindViewById<TextView>(Resource.Id.CabinLengthTextView);
           
        }
    }

    public class LinearLayoutManagerWithSmoothScroller : LinearLayoutManager
    {
        /// <summary>
        /// Defaults to a vertical, non-reversed list, which is what NumbersWheelAdapter installs.
        /// </summary>
        public LinearLayoutManagerWithSmoothScroller(Android.Content.Context context) : base(context, LinearLayoutManager.Vertical, false)
        {
        }

        public LinearLayoutManagerWithSmoothScroller(Android.Content.Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
        }

        /// <summary>
        /// RecyclerView.SmoothScrollToPosition ends up here; each call starts a new top-snapping
        /// scroller for the target.
        /// </summary>
        public override void SmoothScrollToPosition(RecyclerView recyclerView, RecyclerView.State state, int position)
        {
            var scroller = new TopSnappedSmoothScroller(recyclerView.Context, this);
            scroller.TargetPosition = position;
            StartSmoothScroll(scroller);
        }

        private class TopSnappedSmoothScroller : LinearSmoothScroller
        {
            readonly LinearLayoutManager _LayoutManager;

            public TopSnappedSmoothScroller(Android.Content.Context context, LinearLayoutManager layoutManager) : base(context)
            {
                this._LayoutManager = layoutManager;
            }

            public override PointF ComputeScrollVectorForPosition(int targetPosition)
            {
                // Delegates to the layout manager so the scroller knows which way to travel toward
                // a target that is off screen.
                return this._LayoutManager.ComputeScrollVectorForPosition(targetPosition);
            }

            /// <summary>
            /// -1 is snap to start: the target row ends aligned with the top edge instead of only
            /// being made visible.
            /// </summary>
            protected override int VerticalSnapPreference => -1;
        }
    }

    public static class NumbersWheelExtensions
    {

        /// <summary>
        /// Sets the adapter after construction, since the constructor has already installed the
        /// layout manager and touch listener.
        /// </summary>
        public static NumbersWheelAdapter InitWhitNumbersWheelAdapter(this RecyclerView recyclerView, int itemLayout, float start, float end, float step = 1)
        {
            var Adapter = new NumbersWheelAdapter(recyclerView, itemLayout, start, end, step);
            recyclerView.SetAdapter(Adapter);
            return Adapter;
        }
    }
}
