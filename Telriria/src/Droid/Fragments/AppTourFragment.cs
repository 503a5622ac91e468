/*
 * Shows a swipeable tour in a modal. A ViewPager is fed from Vm.List, a TabLayout of dots is tied
 * to that pager, and an underlined skip link gets its text bound from the view model. Swipes write
 * the settled page index back into Vm.currentItemPosition, and the skip link tells the view model
 * to close before going back.
 */
using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using System;


namespace Telriria.Droid.Fragments
{
    public class AppTourFragment : BaseModalFragment<AppTourViewModel>
    {
        private TextView skip;
        private ViewPager ViewPager;
        protected override int LayoutResource => Resource.Layout.app_tour_fragment;

        public static AppTourFragment NewInstance()
        {
            var tutorial = new AppTourFragment();
            tutorial.Arguments = new Bundle();
            return tutorial;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.dots);
            // The adapter is given the pager itself and the view model as well as the page list.
            AppTourViewPagerAdapter adapter = new AppTourViewPagerAdapter(ViewPager, Context, Vm.List, Vm);

            ViewPager.Adapter = adapter;
            ViewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
            skip = view.FindViewById<TextView>(Resource.Id.skipView_textView);
            // OR-ing the flag keeps the existing paint flags and only adds underlining.
            skip.PaintFlags |= Android.Graphics.PaintFlags.UnderlineText;
            skip.Click += DismissPage;

            // TextView
            this.AddBinding(() => Vm.SkipButtonTitle, () => skip.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // TabLayout
            tabLayout.SetupWithViewPager(ViewPager);
        }

        private void DismissPage(object sender, EventArgs e)
        {
            // The view model is told first, and only then is the modal popped through
            // OnBackPressed.
            Vm.SendActionClose();
            OnBackPressed();
        }

        private void ViewPager_PageScrollStateChanged(object sender, Android.Support.V4.View.ViewPager.PageScrollStateChangedEventArgs e)
        {
            var page = e.State; //DRAGGING state 1, SETTLING state 2
            // Only the settling state stores anything: the pager's CurrentItem at that moment is
            // copied to Vm.currentItemPosition. Dragging and idle leave it unchanged.
            if (page == ViewPager.ScrollStateDragging || page == ViewPager.ScrollStateSettling)
            {
                if (page == ViewPager.ScrollStateSettling)
                {
                    Vm.currentItemPosition = ViewPager.CurrentItem;
                }
            }
        }

        public override bool OnBackPressed()
        {
            // Always reports the back press as handled once the base class has run.
            base.OnBackPressed();
            return true;
        }
    }
}
