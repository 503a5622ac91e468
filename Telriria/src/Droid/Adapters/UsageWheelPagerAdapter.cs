/*
 * Number-wheel pager adapter that keeps four offscreen pages on the vertical pager and marks each
 * instantiated item view Selected according to IsFull.
 */
using Android.Views;

namespace Telriria.Droid.Adapters
{
    public class UsageWheelPagerAdapter : NumbersWheelPagerAdapter
    {
        public UsageWheelPagerAdapter(VerticalViewPager verticalViewPager, int itemLayout, float start, float end, float step = 1f) : base(verticalViewPager, itemLayout, start, end, step)
        {
            verticalViewPager.OffscreenPageLimit = 4;
        }

        public bool IsFull { get; set; }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var view = base.InstantiateItem(container, position);

            // Only results that are Views get the flag; any other returned object passes through
            // unchanged.
            if (view is View baseView)
                baseView.Selected = IsFull;

            return view;
        }
    }
}
