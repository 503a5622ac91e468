// Stand-in for Android.Support.V4.Widget (the support library's widgets): NestedScrollView, a
// scroll view that keeps its scroll position.
using Android.Content;
using Android.Util;

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : Android.Widget.ScrollView
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
