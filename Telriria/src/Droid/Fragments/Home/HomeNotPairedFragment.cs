/*
 * Shows the home screen when no device is paired. It has two panels whose small titles, titles and
 * button labels are bound from the view model through an HTML converter, plus two status images.
 * Each panel's button first closes any open companion modal in the parent main fragment and then
 * asks the view model to navigate. The services button goes to "for_you", and the contacts button
 * goes to "services_my_appointments" as a push from "HomePage".
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.ViewModels.HomePage;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nito.AsyncEx;

namespace Telriria.Droid.Fragments.Home
{
    public class HomeNotPairedFragment : BaseFragment<HomePageNotConnectedViewModel>
    {

        protected override int LayoutResource { get; } = Resource.Layout.home_not_paired_fragment;


        /// <summary>
        /// NEW INSTANCE
        /// </summary>
        public static HomeNotPairedFragment NewInstance()
        {
            return new HomeNotPairedFragment { Arguments = new Bundle() };
        }

        /// <summary>
        /// Replaces the base back-button icon with the remote-history drawable on this screen.
        /// </summary>
        public override int BackButtonImage
        {
            get
            {
                return Resource.Drawable.remote_history;
            }
        }

        public override bool UseFullscreenPadding { get; } = false;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            

            TextView servicesTitleSmall = view.FindViewById<TextView>(Resource.Id.servicesTitleSmall);
            TextView servicesTitle = view.FindViewById<TextView>(Resource.Id.servicesTitle);
            Button btnServicesMore = view.FindViewById<Button>(Resource.Id.btnServicesMore);

            TextView contactsTitleSmall = view.FindViewById<TextView>(Resource.Id.contactsTitleSmall);
            TextView contactsTitle = view.FindViewById<TextView>(Resource.Id.contactsTitle);
            Button btnContactsMore = view.FindViewById<Button>(Resource.Id.btnContactsMore);

            ImageView status_bar_one = view.FindViewById<ImageView>(Resource.Id.homeNotPairedStatusView);
            LinearLayout status_bar_control_center = view.FindViewById<LinearLayout>(Resource.Id.statusViewControlCenter);


            // The TextFormatted targets take the converter's output, so HTML in the view model
            // strings shows as styled text. This first group of three bindings feeds the services
            // panel.
            this.AddBinding(() => Vm.TopTitle, () => servicesTitleSmall.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TopMessage, () => servicesTitle.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TopButtonTitle, () => btnServicesMore.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // This second group of three bindings feeds the contacts panel in the same way.
            this.AddBinding(() => Vm.BottomTitle, () => contactsTitleSmall.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.BottomMessage, () => contactsTitle.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.BottomButtonTitle, () => btnContactsMore.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            btnServicesMore.Click += BtnServicesMore_Click;
            btnContactsMore.Click += BtnContactsMore_Click;


            status_bar_one.SetDynamicImageSafe("home_notconnected_top");
            status_bar_control_center.SetDynamicImage("home_notconnected_bottom");

        }

        void BtnServicesMore_Click(object sender, EventArgs e)
        {
            // Closing the overlay before GoTo keeps a companion modal from staying on top of the
            // new page.
            CloseOverlayCompanion();
            Vm.GoTo("for_you");
        }

        void BtnContactsMore_Click(object sender, EventArgs e)
        {
            CloseOverlayCompanion();
            // Passes an explicit Push type and a "HomePage" argument, while the services button
            // relies on GoTo's defaults.
            Vm.GoTo("services_my_appointments", NavigationModel.NavigationType.Push, "HomePage");
        }

        void CloseOverlayCompanion()
        {
            // The modal lives in the parent main fragment's child manager, so it is looked up
            // there with its class name as the tag. If no such fragment is found, nothing happens.
            var fManager = ParentMainFragment.ChildFragmentManager;

            //Zatvori prethodnu notifikaciju ako je ostala otvorena
            if (fManager.FindFragmentByTag(typeof(Main.CompanionModalMainFragment).Name) is Main.CompanionModalMainFragment f)
            {
                (fManager.FindFragmentByTag(typeof(Main.CompanionModalMainFragment).Name) as Main.CompanionModalMainFragment)?.Close(true);
            }


        }
    }
}
