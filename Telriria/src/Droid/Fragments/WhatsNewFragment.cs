/*
 * Presents the "what's new" pages as a modal ViewPager with dot tabs. The close icon, a click on
 * any page and the back button all leave through OnBackPressed. Scroll-state changes record the
 * settled position. On reaching the last page they hide the close icon and mark the view model
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.Droid.Activities;
using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.Main;
using Telriria.Models;
using Telriria.ViewModels;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using ImageView = Android.Widget.ImageView;

namespace Telriria.Droid.Fragments
{
    public class WhatsNewFragment : BaseModalFragment<WhatsNewViewModel>
    {
        protected override int LayoutResource => Resource.Layout.CoachMarksFragment;
        ViewPager ViewPager;
        TabLayout TabLayout;
        ImageView Close;

        public static Fragments.WhatsNewFragment NewInstance()
        {
            WhatsNewFragment fragment = new WhatsNewFragment();
            fragment.Arguments = new Android.OS.Bundle();
            return fragment;
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Vm.Initialize();

            ViewPager = view.FindViewById<ViewPager>(Resource.Id.ifuPageViewPager);
            TabLayout = view.FindViewById<TabLayout>(Resource.Id.tabDots);
            Close = view.FindViewById<ImageView>(Resource.Id.CloseImageView);

            // The view model's items are cast to IDialogModel and copied into a list for the
            // adapter. Page clicks come back through OnClick.
            var datasource = new TipsViewPagerAdapter(ViewPager, Context, Vm.List.Cast<IDialogModel>().ToList(), Adapters.Page.Onboarding);
            ViewPager.Adapter = datasource;
            // Linking the tabs to the pager makes the dots follow the current page.
            TabLayout.SetupWithViewPager(ViewPager);

            datasource.OnClick += Adapter_OnClick;
            Close.Click += DismissPage;
            ViewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
        }

        void DismissPage(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Only ViewPager's dragging (1) and settling (2) states are handled, and the idle
            // state (0) is ignored. The position is stored only while settling.
            if (e.State == 1 || e.State == 2)
            {
                if (e.State == 2)
                {
                    Vm.currentItemPosition = ViewPager.CurrentItem;
                }

                // With 3 items, CurrentItem 2 equals Count - 1, so the close icon hides and
                // UpdateStatusToComplete runs. This repeats on each drag or settle while on that
                // page.
                if (ViewPager.CurrentItem == Vm.List.Count - 1)
                {
                    Close.Visibility = Android.Views.ViewStates.Gone;
                    Vm.UpdateStatusToComplete();
                }
                else
                {
                    Close.Visibility = Android.Views.ViewStates.Visible;
                }
            }
        }

        void Adapter_OnClick(IDialogModel tip)
        {
            OnBackPressed();
        }

        public override bool OnBackPressed()
        {
            // Reports the press as handled no matter what the base handler returned.
            base.OnBackPressed();
            return true;
        }
    }
}
