// Stand-in for Android.Support.Design.Widget (the design support library): BottomNavigationView
// with the menu its layout names (app:menu), one item view per menu item under the item's id, so
// a tap on an item asks the listener and selects the item when the listener handles it;
// TabLayout, whose tabs show the pages of the pager it is set up with (nothing is drawn);
// TextInputLayout keeping its hint and error.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class BottomNavigationView : FrameLayout
    {
        const string AppNs = "http://schemas.android.com/apk/res-auto";

        ResourceMenu menu;
        int selectedItemId = View.NoId;

        public BottomNavigationView(Context context) : base(context) { }

        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var menuRef = attrs?.GetAttributeValue(AppNs, "menu");
            if (menuRef != null)
                InflateMenu(Android.Content.Res.Resources.Identifier("Menu", menuRef.Split('/').Last()));
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => menu;

        public void InflateMenu(int resId)
        {
            menu = new ResourceMenu(Context, resId);
            RemoveAllViews();
            foreach (var item in menu.Items)
            {
                var itemView = new Android.Support.Design.Internal.BottomNavigationItemView(Context) { Id = item.ItemId };
                itemView.Click += (s, e) => Select(item);
                AddView(itemView);
            }
        }

        /// <summary>Selecting an item (as a tap does) asks the listener; the item is checked when it handled the selection.</summary>
        public int SelectedItemId
        {
            get => selectedItemId;
            set
            {
                var item = menu?.FindItem(value);
                if (item != null)
                    Select(item);
            }
        }

        void Select(IMenuItem item)
        {
            var args = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, args);
            if (!args.Handled)
                return;
            foreach (var other in menu.Items)
                other.SetChecked(other == item);
            selectedItemId = item.ItemId;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    public class TabLayout : FrameLayout
    {
        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>The tabs show the pager's pages; nothing is drawn.</summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager) { }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Hint { get; set; }

        /// <summary>Setting an error turns the error on; null clears it.</summary>
        public string Error
        {
            get => ErrorEnabled ? error : null;
            set
            {
                error = value;
                if (value != null)
                    ErrorEnabled = true;
            }
        }

        string error;

        public bool ErrorEnabled { get; set; }

        public EditText EditText => Descendants().OfType<EditText>().FirstOrDefault();
    }
}
