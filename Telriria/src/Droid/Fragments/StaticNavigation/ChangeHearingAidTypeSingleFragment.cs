/*
 * Shows the currently selected hearing aid type and a button to change it. Like the list page, it
 * derives its origin from the parent main fragment and starts the view model in single mode. It
 * binds the title, subtitle and button text through the HTML converter. When a selected type
 * exists, it also binds that type's name and description and picks its image. The button either
 * returns to a list page already on the back stack or moves forward to the list, and a tracking
 * action is recorded either way.
 */
using System;
using SdkManager;
using System.Runtime;

using Android.Support.V7.Widget;
using GalaSoft.MvvmLight.Helpers;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Telriria.Droid.Helpers;
using Android.OS;
using Telriria.Droid.Base;
using Telriria.Models;
using Telriria.ViewModels;
using Telriria.Droid.Fragments.Main;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    public class ChangeHearingAidTypeSingleFragment : BaseFragment<HearingAidsTypeViewModel>
    {
        private TextView Title;
        private TextView Subtitle;
        private HAFormFactorDescriptor HearingAidFormFactor;
        private Button ChangeType;
        const string Key = "comingFragment";

        protected override int LayoutResource => Resource.Layout.screen_ha_types_single;

        public static ChangeHearingAidTypeSingleFragment NewInstance()
        {
            return new ChangeHearingAidTypeSingleFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Origin stays Default unless the parent is the settings or the service main fragment.
            ComingPage instanceComing = ComingPage.Default;

            if (ParentMainFragment is SettingsMainFragment)
                instanceComing = ComingPage.Settings;
            else if (ParentMainFragment is ServiceMainFragment)
                instanceComing = ComingPage.Services;

            // Init must precede the bindings, because they read PageTitle, Subtitle,
            // ChangeAidButtonTitle and the selected type.
            Vm.Init(PageIdentifier.Single, instanceComing);

            Title = view.FindViewById<TextView>(Resource.Id.screen_title);
            Subtitle = view.FindViewById<TextView>(Resource.Id.screen_subtitle_tv);
            ChangeType = view.FindViewById<Button>(Resource.Id.screen_change_ha_button);


            this.AddBinding(() => Vm.PageTitle, () => Title.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Subtitle, () => Subtitle.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ChangeAidButtonTitle, () => ChangeType.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // With no selected type, the item image and texts keep whatever the layout defines.
            if (Vm.SeletctedHearingAidType != null)
            {
                var image = view.FindViewById<ImageView>(Resource.Id.item_image);
                var type = view.FindViewById<TextView>(Resource.Id.item_type);
                var desc = view.FindViewById<TextView>(Resource.Id.description);

                // The binding source path passes through SeletctedHearingAidType, so name and
                // description follow changes to that object's properties one way.
                this.AddBinding(() => Vm.SeletctedHearingAidType.Name, type, () => type.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
                this.AddBinding(() => Vm.SeletctedHearingAidType.Desc, desc, () => desc.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

                // The image is set once here rather than bound, so it reflects the type selected
                // when the view was created.
                image.SetBackgroundResource(SelectorImage(Vm.SeletctedHearingAidType.FormFactor));
            }
            ChangeType = view.FindViewById<Button>(Resource.Id.screen_change_ha_button);
            ChangeType.Click += Button_click;
        }

        private void Button_click(object sender, EventArgs e)
        {
            // A list fragment already present under its type-name tag means the user arrived from
            // the list. The stack unwinds to the "ServicesForYouHAChangeHASingle" entry instead of
            // opening another list.
            if (FragmentManager.FindFragmentByTag(typeof(ChangeHearingAidTypeFragmentList).Name) != null)
            {
                OnBackPressedWithEntryPage("ServicesForYouHAChangeHASingle");
            }
            else {
                Vm.GoToChangeHATypeList();
            }
            // Tracking runs after navigation in both branches.
            Vm.TrackChangeHATypeAction();
        }

        /// <summary>
        /// Same form-factor-to-drawable mapping as the list page. Unknown types return 0.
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
