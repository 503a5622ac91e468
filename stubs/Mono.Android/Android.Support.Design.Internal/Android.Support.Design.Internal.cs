// Stand-in for Android.Support.Design.Internal (the design library's internals the app reaches):
// the item view of a bottom navigation menu item, which keeps its icon tint.
using Android.Content;

namespace Android.Support.Design.Internal
{
    public class BottomNavigationItemView : Android.Widget.FrameLayout
    {
        public BottomNavigationItemView(Context context) : base(context) { Clickable = true; }

        public Android.Content.Res.ColorStateList IconTintList { get; private set; }

        public void SetIconTintList(Android.Content.Res.ColorStateList tint) => IconTintList = tint;
    }
}
