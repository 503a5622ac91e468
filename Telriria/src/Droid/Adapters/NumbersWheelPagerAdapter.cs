/*
 * Provides a vertically swiping ViewPager and a pager adapter that shows a number list with one
 * page per value. The pager swaps touch X and Y before ViewPager's horizontal paging logic sees
 * them, and PagerTransformer cancels the horizontal slide and moves pages along Y instead, so a
 * vertical drag changes the page. NumbersWheelPagerAdapter inflates a page per number. Its
 * Position setter clamps a value into range and jumps the pager to the matching page through
 * UiThreadRunner.Run. The extension method wires adapter and pager together and keeps up to 10
 * pages on each side alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using SdkManager;

namespace Telriria.Droid.Adapters
{
    public class VerticalViewPager : ViewPager
    {
        public VerticalViewPager(Context context) : base(context)
        {
            Init();
        }

        public VerticalViewPager(Context context, IAttributeSet attr) : base(context, attr)
        {
            Init();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // A disabled pager returns false, so the touch is not consumed and no paging happens.
            if (this.Enabled == false)
            {
                return false;
            }

            // OnTouchEvent gets the event in its original axes. Here only the raw
            // coordinates are swapped, without the width/height scaling of swapXY.
            e.SetLocation(e.GetY(), e.GetX());
            return base.OnTouchEvent(e);
        }

        private void Init()
        {
            // reverseDrawingOrder is true; the transformer is what turns the horizontal layout
            // into a vertical one.
            SetPageTransformer(true, new PagerTransformer());
            // Disables the overscroll effect when dragging past the first or last page.
            this.OverScrollMode = OverScrollMode.Never;
        }

        /// <summary>
        /// Maps Y in [0, height] onto X in [0, width] and X onto Y, so a full vertical drag covers
        /// a full page width. Example: on a 400 x 800 view, (100, 400) becomes (200, 200). The
        /// event is changed in place and the same object is returned.
        /// </summary>
        private MotionEvent swapXY(MotionEvent ev)
        {
            float width = this.Width;
            float height = this.Height;

            float newX = (ev.GetY() / height) * width;
            float newY = (ev.GetX() / width) * height;

            ev.SetLocation(newX, newY);

            return ev;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // While disabled nothing is intercepted, so child views keep every touch.
            if (this.Enabled == false)
            {
                return false;
            }

            // Applying the mapping a second time restores the original point: (200, 200) goes back
            // to (100, 400) in the example above.
            var intercepted = base.OnInterceptTouchEvent(swapXY(ev));
            swapXY(ev); // return touch coordinates to original reference frame for any child views
            return intercepted;
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            return base.DispatchTouchEvent(e);
        }
    }

    public class PagerTransformer : Java.Lang.Object, ViewPager.IPageTransformer
    {
        private int pageWidth;
        private int pageHeight;
        private float yPos;

        /// <summary>
        /// position is the page's offset from the current page in page units: 0 is current, -1 one
        /// page before, 1 one page after. Pages further away are hidden.
        /// </summary>
        public void TransformPage(View view, float position)
        {
            if (position < -1)
            {
                view.Alpha = 0;
            }
            else if (position <= 1)
            {
                view.Alpha = 1;
                // Undoes ViewPager's horizontal slide: a page at position 0.5 sits half a width to
                // the right, and this moves it half a width back left.
                view.TranslationX = view.Width * -position;

                // Shifts the page by the same fraction of its height instead, so at 0.5 it sits
                // half a page lower.
                var yPosition = position * view.Height;

                view.TranslationY = yPosition;

            }
            else
            {
                view.Alpha = 0;
            }
        }
    }


    /// <summary>
    /// Paged vertical number picker. The list is built with the same loop as
    /// NumbersWheelAdapter, so it has the same step limits.
    /// </summary>
    public class NumbersWheelPagerAdapter : PagerAdapter
    {
        private VerticalViewPager verticalViewPager;
        readonly List<float> Numbers = new List<float>();

        readonly int NumbersCount;

        private readonly float Step;

        private int itemLayout;

        /// <summary>
        /// The raw constructor arguments; start and end are the clamping bounds in Position.
        /// </summary>
        private float start, end, step;

        /// <summary>
        /// Holds only the label of the most recently instantiated page.
        /// </summary>
        public TextView NumberLabel;

        /// <summary>
        /// Unlike NumbersWheelAdapter, the constructor leaves the pager untouched; the extension
        /// method assigns the adapter.
        /// </summary>
        public NumbersWheelPagerAdapter(VerticalViewPager verticalViewPager, int itemLayout, float start, float end, float step)
        {

            this.verticalViewPager = verticalViewPager;
            this.itemLayout = itemLayout;
            this.start = start;
            this.end = end;
            this.step = step;

            for (int n = 0; n <= Math.Round((end - start) / step); n++)
            {
                this.Numbers.Add(start + n * step);
            }

            NumbersCount = this.Numbers.Count();
            this.Step = step;
        }

        public override int Count => this.NumbersCount;

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            // InstantiateItem returns the page view itself as the key, so reference equality is
            // enough.
            return view == obj;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var pageView = LayoutInflater.From(container.Context).Inflate(this.itemLayout, container, false);

            NumberLabel = pageView.FindViewById<TextView>(Resource.Id.CabinLengthTextView);
            NumberLabel.Text = this.Numbers.ElementAt(position).ToString();

            // The page has to be added to the container here; ViewPager only keeps the returned
            // key.
            container.AddView(pageView);

            return pageView;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {
            // The adapter expects to be hosted only in a VerticalViewPager.
            var pager = container.JavaCast<VerticalViewPager>();
            pager.RemoveView(view as View);
        }

        private float _Position;

        public float Position
        {
            get => this._Position;
            set
            {
                // Clamps to [start, end] first, so out-of-range input jumps to the nearest end
                // instead of being ignored.
                var clamped = Math.Max(Math.Min(value, end), start);
                // Example: start 1, end 3, step 0.5, value 5 clamps to 3, and (3 - 1) / 0.5 gives
                // page 4; value 0 clamps to 1 and gives page 0.
                var index = (int)Math.Round((clamped - start) / Step, MidpointRounding.AwayFromZero);

                // Clamping already bounds the index; this check still returns when the list is
                // empty.
                if (index >= NumbersCount) return;

                // The stored value is the clamped one, not the raw input.
                this._Position = clamped;

                UiThreadRunner.Run(() =>
                {
                    // smoothScroll false jumps straight to the page without animation.
                    verticalViewPager.SetCurrentItem(index, false);
                });
            }

        }

    }

    public static class WheelPagerAdapterExtension
    {

        /// <summary>
        /// Has the same name as the RecyclerView extension; the receiver type picks which one runs.
        /// </summary>
        public static NumbersWheelPagerAdapter InitWhitNumbersWheelAdapter(this VerticalViewPager viewPager, int itemLayout, float start, float end, float step = 1)
        {
            var Adapter = new NumbersWheelPagerAdapter(viewPager, itemLayout, start, end, step);
            viewPager.Adapter = Adapter;
            // Keeps up to 10 pages on each side of the current page created, so nearby numbers are
            // not destroyed and rebuilt while paging.
            viewPager.OffscreenPageLimit = 10;
            return Adapter;
        }
    }
}
