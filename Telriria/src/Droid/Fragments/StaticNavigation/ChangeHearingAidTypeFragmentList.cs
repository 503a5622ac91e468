/*
 * Lists the hearing aid form factors and lets the user pick one. The page records whether it was
 * opened from settings, from services, or from elsewhere, and starts the view model in list mode
 * with that origin. Title and subtitle are bound one way through the HTML converter. Each row is
 * filled from Vm.DeviceList by BindViewHolderItem. A tap stores the selection in the view model,
 * then either returns to a single-type page already on the back stack or moves forward to it.
 */
using System.Collections.Generic;
using SdkManager;
using GalaSoft.MvvmLight.Helpers;
using Android.OS;
using Android.Support.V7.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using System.Linq.Expressions;
using Android.Views;
using Android.Support.V4.Content;
using Android.App;
using Android.Widget;
using Square.Picasso;
using Telriria.Helpers;
using Telriria.Droid.Fragments.Main;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    public class ChangeHearingAidTypeFragmentList : BaseFragment<HearingAidsTypeViewModel>
    {
        const string Key = "comingFragment";

        private TextView Title;
        private TextView Subtitle;
        private RecyclerView Recycler;

        protected override int LayoutResource => Resource.Layout.screen_ha_types_list;

        public static ChangeHearingAidTypeFragmentList NewInstance()
        {
            return new ChangeHearingAidTypeFragmentList { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Origin defaults to Default and changes only when the parent main fragment is the
            // settings or the service host.
            ComingPage instanceComing = ComingPage.Default;

            if (ParentMainFragment is SettingsMainFragment)
                instanceComing = ComingPage.Settings;
            else if (ParentMainFragment is ServiceMainFragment)
                instanceComing = ComingPage.Services;

            // Init runs before any binding below reads PageTitle, Subtitle or DeviceList.
            Vm.Init(PageIdentifier.Multiple, instanceComing);

            Title = view.FindViewById<TextView>(Resource.Id.screen_title);
            Subtitle = view.FindViewById<TextView>(Resource.Id.screen_subtitle_tv);
            Recycler = view.FindViewById<RecyclerView>(Resource.Id.screen_titles_recycler);

            // One-way bindings push view model text through HtmlToTextConverter into formatted
            // text. Changes in the view model keep updating the labels.
            this.AddBinding(() => Vm.PageTitle, () => Title.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Subtitle, () => Subtitle.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

     
            RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(Context);
            Recycler.SetLayoutManager(layoutManager);

            // The adapter passes both the previous and the new selected positions to the click
            // callback. Only the new index is used.
            var adapter = Vm.DeviceList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_hearing_aid_type, (oldIndex, oldView, newIndex, newView) => ResultClick(oldIndex, oldView, newIndex, newView));
            Recycler.SetAdapter(adapter);
        }

        private void ResultClick(int oldIndex, View oldView, int newIndex, View newView)
        {
            // The selection is stored before any navigation so that the next page reads the new
            // type.
            Vm.SelectHearingAidTypeByIndex(newIndex);

            // If a single-type fragment with this tag already exists, the user came from it. The
            // code goes back instead of pushing a second copy.
            if (FragmentManager.FindFragmentByTag(typeof(ChangeHearingAidTypeSingleFragment).Name) != null)
            {
                // The back route depends on the root of the navigation stack. From "settings_hub"
                // a plain back is enough. Otherwise the stack is unwound to the
                // "ServicesForYouHAChangeHAList" entry.
                if (Vm.NavigationViewModel.NavigationStack[0].TypeId == "settings_hub")
                {
                    OnBackPressed();
                }
                else 
                {
                    OnBackPressedWithEntryPage("ServicesForYouHAChangeHAList");
                }
            }
            else
            {
                // No single-type page exists yet, so navigate forward to it.
                Vm.GoToChangeHAType();
            }
        }


        /// <summary>
        /// Binds one list row. Name and description follow the item one way, and the image is
        /// chosen once from its form factor.
        /// </summary>
        private void BindViewHolderItem(CachingViewHolder holder, HAFormFactorDescriptor item, int position)
        {
            var image = holder.FindCachedViewById<ImageView>(Resource.Id.item_image);
            var type = holder.FindCachedViewById<TextView>(Resource.Id.item_type);
            var description = holder.FindCachedViewById<TextView>(Resource.Id.description);

            holder.AddBinding(item, () => item.Name, type, () => type.Text, BindingMode.OneWay);
            holder.AddBinding(item, () => item.Desc, description, () => description.Text, BindingMode.OneWay);
            image.SetBackgroundResource(SelectorImage(item.FormFactor));

            // Only the last position hides its divider, so the final row has no separator line
            // below it.
            if (position == Vm.DeviceList.Count - 1)
            {
                var divider = holder.FindCachedViewById<View>(Resource.Id.divider);
                divider.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Maps a form factor to its unselected drawable. For example, BTE gives bte_unselected.
        /// Any other value gives 0, which means no resource.
        /// </summary>
        public int SelectorImage(HearingAidType type)
        {
            switch (type)
            {
                case HearingAidType.Custom:
                    return Resource.Drawable.custom_unselected;
                case HearingAidType.RITE:
                    return Resource.Drawable.rite_unselected;
                case HearingAidType.BTE:
                    return Resource.Drawable.bte_unselected;
                default:
                    return 0;
            }
        }
    }
}
