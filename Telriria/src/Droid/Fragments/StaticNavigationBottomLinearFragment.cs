/*
 * Shows a navigation page for one MenuItem as a single-column list of its child entries. The item
 * travels from NewInstance through the fragment's Arguments under Key into OnViewCreated. There it
 * is passed to Vm.Init and used to fill the header, and Vm.MenuItemList is bound to a vertical
 * list built from item_base_list_cell. BindViewHolderItem adds one step after the base binding:
 * the last row has its divider hidden.
 */
using Telriria.ViewModels;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.Droid.Helpers;
using Telriria.Models;
using GalaSoft.MvvmLight.Helpers;
using MvvmHelpers;

namespace Telriria.Droid.Fragments
{
    public class StaticNavigationBottomLinearFragment : BaseStaticNavigationFragment<ServicesNavigationViewModel>
    {
        TextView PageTitle;
        RecyclerView RecyclerView;
        ImageView LinearLayout;
        ImageView PageImage;
        const string Key = "menuItem";
        MenuItem CurrentItem;

        protected override int LayoutResource => Resource.Layout.fragment_static_navigation_base;

        public override int BackButtonImage => Resource.Drawable.back_icon;

        public override bool UseFullscreenPadding => false;

        /// <summary>
        /// Arguments must be filled here, because OnViewCreated reads the MenuItem back from it
        /// with the same Key.
        /// </summary>
        public static StaticNavigationBottomLinearFragment NewInstance(MenuItem menuItem)
        {
            var barcoderesult = new StaticNavigationBottomLinearFragment { Arguments = new Bundle() };
            barcoderesult.Arguments.PutObject(Key, menuItem);
            return barcoderesult;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            CurrentItem = this.Arguments.GetObject<MenuItem>(Key);
            Vm.Init(CurrentItem);

            PageTitle = view.FindViewById<TextView>(Resource.Id.pageTitle);
            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.itemGrid);
            LinearLayout = view.FindViewById<ImageView>(Resource.Id.linear_layout);
            PageImage = view.FindViewById<ImageView>(Resource.Id.icon_header_img_view);

            PageTitle.Text = CurrentItem.Title;
            if (CurrentItem.BackgroundImage != null)
            {
                LinearLayout.SetDynamicImageSafe(CurrentItem.BackgroundImage);
            }
            // The icon is applied as the view's background here. With no icon the header image is
            // removed from layout with Gone rather than left empty.
            if (CurrentItem.Icon != null)
                PageImage.SetBackgroundResource(this.SelectorIconImage(CurrentItem.Icon));
            else
                PageImage.Visibility = ViewStates.Gone;

            RecyclerView.LayoutManager layoutManager;
            layoutManager = new LinearLayoutManager(Context);
            RecyclerView.SetLayoutManager(layoutManager);

            var recyclerAdapter = Vm.MenuItemList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_base_list_cell, ResultClick);
            RecyclerView.SetAdapter(recyclerAdapter);
            
        }

        public override void BindViewHolderItem(CachingViewHolder holder, MenuItem item, int position)
        {
            base.BindViewHolderItem(holder, item, position);
            // Only the final row hides its divider; for example, with 4 items that is position 3.
            // Invisible keeps the divider's space, so the last row keeps the same height as the
            // others.
            if (position == Vm.MenuItemList.Count - 1)
            {
                var divider = holder.FindCachedViewById<View>(Resource.Id.divider);
                divider.Visibility = ViewStates.Invisible;
            }
        }
    }
}
