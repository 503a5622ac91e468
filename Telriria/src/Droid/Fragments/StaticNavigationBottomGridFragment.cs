/*
 * Shows a navigation page for one MenuItem as a two-column grid of its child entries. NewInstance
 * packs the item into the fragment's Arguments under Key. OnViewCreated reads it back and hands it
 * to the view model through Vm.Init. It then fills the header title, background and icon from the
 * item and binds Vm.MenuItemList to a grid adapter built from item_base_grid_cell.
 */
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Telriria.Droid.Fragments.StaticNavigation;
using Android.Support.V7.Widget;
using GalaSoft.MvvmLight.Helpers;
using Android.Widget;
using Telriria.Models;
using Telriria.Droid.Helpers;
using Telriria.Droid.Adapters;
using MvvmHelpers;

namespace Telriria.Droid.Fragments
{
    public class StaticNavigationBottomGridFragment : BaseStaticNavigationFragment<ServicesNavigationViewModel>
    {
        TextView PageTitle;
        RecyclerView RecyclerView;
        ImageView LinearLayout;
        ImageView PageImage;
        const string Key = "menuItem";
        MenuItem CurrentItem;

        protected override int LayoutResource => Resource.Layout.fragment_static_navigation_base;

        /// <summary>
        /// Arguments is created before the item is stored, because PutObject writes into that
        /// bundle. The fragment has to be built here rather than with new alone, or OnViewCreated
        /// finds no item under Key.
        /// </summary>
        public static StaticNavigationBottomGridFragment NewInstance(MenuItem menuItem)
        {

            var barcoderesult = new StaticNavigationBottomGridFragment { Arguments = new Bundle() };
            barcoderesult.Arguments.PutObject(Key, menuItem);
            return barcoderesult;

        }

        public override int BackButtonImage => Resource.Drawable.back_icon;

        public override bool UseFullscreenPadding => false;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            CurrentItem = this.Arguments.GetObject<MenuItem>(Key);
            // Vm.Init is called before MenuItemList is read for the adapter further down.
            Vm.Init(CurrentItem);

            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.itemGrid);
            LinearLayout = view.FindViewById<ImageView>(Resource.Id.linear_layout);
            PageImage = view.FindViewById<ImageView>(Resource.Id.icon_header_img_view);
            PageTitle = view.FindViewById<TextView>(Resource.Id.pageTitle);

            PageTitle.Text = CurrentItem.Title;
            // A null background or icon leaves the layout's own image in place. Unlike the list
            // variant, the icon view is not hidden here.
            if (CurrentItem.BackgroundImage != null)
            {
                LinearLayout.SetDynamicImageSafe(CurrentItem.BackgroundImage);
            }
            if(CurrentItem.Icon != null)
                PageImage.SetImageResource(this.SelectorIconImage(CurrentItem.Icon));

            RecyclerView.LayoutManager layoutManager;
            // Span count 2 lays items out in rows of two, so five entries take three rows and the
            // last row holds one cell.
            layoutManager = new GridLayoutManager(Context, 2);
            RecyclerView.SetLayoutManager(layoutManager);

            var recyclerAdapter = Vm.MenuItemList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_base_grid_cell, ResultClick);
            RecyclerView.SetAdapter(recyclerAdapter);
        }
    }
}
