/*
 * Lists the entries of one settings menu item in a RecyclerView. NewInstance stores the chosen
 * MenuItem in the arguments, and OnViewCreated hands it to Vm.Init and builds an adapter over
 * Vm.MenuItemList. BindViewHolderItem fills each row, and row clicks go to ResultClick.
 */
using System.Collections.Generic;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.Droid.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Xamarin.Essentials;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class SettingsRecyclerFragment : BaseStaticNavigationFragment<SettingsNavigationViewModel>
    {
        private RecyclerView RecyclerView;

        private MenuItem CurrentItem;

        private const string Key = "menuItem";

        public MenuItem CurrentMenuItem;

        public List<MenuItem> MenuItemList;

        protected override int LayoutResource => Resource.Layout.fragment_settings_recycler;

        public static SettingsRecyclerFragment NewInstance(MenuItem menuItem) {
            var settingsRecyclerFragment = new SettingsRecyclerFragment { Arguments = new Bundle() };
            // Stored under the same key that OnViewCreated uses to read the item back.
            settingsRecyclerFragment.Arguments.PutObject(Key, menuItem);
            return settingsRecyclerFragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.CurrentItem = Arguments.GetObject<MenuItem>(Key);
            Vm.Init(CurrentItem);

            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler);
            // A LinearLayoutManager with no orientation given stacks the rows vertically.
            RecyclerView.SetLayoutManager(new LinearLayoutManager(this.Context));
            // The adapter takes the list held by Vm.MenuItemList after Init and inflates
            // item_settings_item for each row.
            var adapter = Vm.MenuItemList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_settings_item, ResultClick);
            RecyclerView.SetAdapter(adapter);
        }

        public override void BindViewHolderItem(CachingViewHolder holder, MenuItem item, int position)
        {
            base.BindViewHolderItem(holder, item, position);

            var objView = holder.FindCachedViewById<View>(Resource.Id.objView);
            // The divider view is hidden only on the last row, for example at position 3 of four
            // items. Invisible keeps its space, and the Visible branch restores it when a recycled
            // holder shows another row.
            if (position == Vm.MenuItemList.Count - 1)
            {
                objView.Visibility = ViewStates.Invisible;
            }
            else
            {
                objView.Visibility = ViewStates.Visible;
            }

            switch (item.TypeId)
            {
                // The app_version row binds its title and hides the action image; other rows bind
                // only the title and leave the action image untouched.
                case "app_version":
                    var imageButton = holder.FindCachedViewById<ImageView>(Resource.Id.actionImage);
                    var title = holder.FindCachedViewById<TextView>(Resource.Id.description);
                    holder.AddBinding(item, () => item.Title, title, () => title.Text, BindingMode.OneWay);
                    imageButton.Visibility = ViewStates.Invisible;
                    break;
                default:
                    var description = holder.FindCachedViewById<TextView>(Resource.Id.description);
                    holder.AddBinding(item, () => item.Title, description, () => description.Text, BindingMode.OneWay);
                    break;
            }
        }
    }
}
