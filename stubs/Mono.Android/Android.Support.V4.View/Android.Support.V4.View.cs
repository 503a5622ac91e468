// Stand-in for Android.Support.V4.View (the support library's view pager): ViewPager holds the
// pages of its adapter around the current one (OffscreenPageLimit on each side), made and
// destroyed by the adapter as the current page changes; changing it raises the page-change
// events, a swipe by the user (Swipe) with the dragging and settling scroll states. No drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        event EventHandler changed;

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual void NotifyDataSetChanged() => changed?.Invoke(this, EventArgs.Empty);

        internal void Observe(EventHandler handler) => changed += handler;
        internal void Unobserve(EventHandler handler) => changed -= handler;
    }

    public class ViewPager : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        PagerAdapter adapter;
        int currentItem;
        readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        /// <summary>
        /// Only stored: nothing is laid out here, so no gap appears between the pages as it does on
        /// Android.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;
        public int PageMargin { get; set; }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Unobserve(DataChanged);
                    DestroyAll();
                }
                adapter = value;
                currentItem = 0;
                adapter?.Observe(DataChanged);
                Populate();
            }
        }

        public virtual int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, false);
        }

        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
                return;
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            if (item == currentItem && items.Count > 0)
                return;
            // A smooth scroll the app starts settles on the page and comes to rest, as a swipe does.
            bool settles = smoothScroll && !swiping && items.Count > 0;
            if (settles)
                ScrollState(ScrollStateSettling);
            currentItem = item;
            Populate();
            foreach (var listener in listeners.ToList())
                listener.OnPageSelected(item);
            // Reported once with a zero offset here; on Android OnPageScrolled is called again and
            // again as the pages move, with the offset between them.
            foreach (var listener in listeners.ToList())
                listener.OnPageScrolled(item, 0, 0);
            if (settles)
                ScrollState(ScrollStateIdle);
        }

        bool swiping;

        /// <summary>The user swipes by pages (negative: back).</summary>
        public void Swipe(int pages)
        {
            swiping = true;
            ScrollState(ScrollStateDragging);
            ScrollState(ScrollStateSettling);
            SetCurrentItem(currentItem + pages, true);
            ScrollState(ScrollStateIdle);
            swiping = false;
        }

        void ScrollState(int state)
        {
            foreach (var listener in listeners.ToList())
                listener.OnPageScrollStateChanged(state);
            PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(state));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        public IPageTransformer PageTransformer { get; private set; }
        /// <summary>
        /// Keeps the transformer but ignores reverseDrawingOrder and never calls TransformPage; on
        /// Android the pager calls the transformer for each page as it scrolls, and the flag sets
        /// the drawing order.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) => PageTransformer = transformer;

        /// <summary>Makes the pages within the limit around the current one and destroys the others.</summary>
        void Populate()
        {
            if (adapter == null)
                return;
            adapter.StartUpdate(this);
            int first = Math.Max(0, currentItem - OffscreenPageLimit), last = Math.Min(adapter.Count - 1, currentItem + OffscreenPageLimit);
            foreach (var position in items.Keys.Where(p => p < first || p > last).ToList())
            {
                adapter.DestroyItem(this, position, items[position]);
                items.Remove(position);
            }
            for (int position = first; position <= last; position++)
                if (!items.ContainsKey(position))
                    items[position] = adapter.InstantiateItem(this, position);
            if (items.TryGetValue(currentItem, out var primary))
                adapter.SetPrimaryItem(this, currentItem, primary);
            adapter.FinishUpdate(this);
        }

        void DestroyAll()
        {
            adapter.StartUpdate(this);
            foreach (var item in items)
                adapter.DestroyItem(this, item.Key, item.Value);
            items.Clear();
            adapter.FinishUpdate(this);
        }

        /// <summary>
        /// Acts only on PositionNone: a page for which GetItemPosition gives a new position stays
        /// under its old position here, whereas Android moves it to the new one.
        /// </summary>
        void DataChanged(object sender, EventArgs e)
        {
            foreach (var item in items.ToList())
                if (adapter.GetItemPosition(item.Value) == PagerAdapter.PositionNone)
                {
                    adapter.DestroyItem(this, item.Key, item.Value);
                    items.Remove(item.Key);
                }
            if (adapter.Count > 0 && currentItem >= adapter.Count)
                currentItem = adapter.Count - 1;
            Populate();
        }

        /// <summary>The view of the current page.</summary>
        public Android.Views.View CurrentPage
            => items.TryGetValue(currentItem, out var item) ? Children.FirstOrDefault(v => adapter.IsViewFromObject(v, item)) : null;

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public interface IPageTransformer : Android.Runtime.IJavaObject
        {
            void TransformPage(Android.Views.View page, float position);
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) { State = state; }
            public int State { get; }
        }
    }
}
