/*
 * Shows the Android unpairing instructions as swipeable pages, with a tab strip linked to the
 * pager. Pages come from the view model list, and the animations array is sized to the same count
 * so each page index selects its own frame animation. When a page is selected, the other
 * animations are stopped and the page's own animation restarts. Null entries are skipped.
 */
using System.Linq.Expressions;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Graphics;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class UnpairingTutorialFragment : BaseFragment<InstructionsViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener, ViewPager.IOnPageChangeListener
    {
        public ViewPager ViewPager;
        public TabLayout TabLayout;
        /// <summary>
        /// Indexed like the adapter pages; an entry stays null until set, and null entries are
        /// skipped.
        /// </summary>
        public FramesSequenceAnimation[] animations;

        protected override int LayoutResource => Resource.Layout.Fragment_Pairing_Tutorial;
        public static UnpairingTutorialFragment NewInstance()
        {
            return new UnpairingTutorialFragment { Arguments = new Bundle() };
        }

        /// <summary>
        /// Left empty; nothing needs to happen when an animation stops.
        /// </summary>
        public void AnimationStopped()
        {

        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);


            ViewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            TabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);

            ImageView backBtn = view.FindViewById<ImageView>(Resource.Id.back_button);
            backBtn.Click += (sender, e) => {
                OnBackPressed();
            };

            // The list must be initialized before the adapter and the array are built from it.
            Vm.Initialize(InstructionType.UnpairDroid);

            // The fragment passes itself to the adapter so pages can call back into it.
            UnpairViewPagerAdapter adapter = new UnpairViewPagerAdapter(Context, Vm.List, this, savedInstanceState);

            // The indices of the frame sequence animations should be kept equal to adapter items indices
            animations = new FramesSequenceAnimation[Vm.List.Count];

            ViewPager.Adapter = adapter;
            
            TabLayout.SetupWithViewPager(ViewPager);

            ViewPager.AddOnPageChangeListener(this);
        }

        /// <summary>
        /// Advances one page; ViewPager keeps the index within the adapter's page count.
        /// </summary>
        public void GotoNextPage()
        {
            ViewPager.CurrentItem = ViewPager.CurrentItem + 1;
        }

        /// <summary>
        /// Opens the system settings screen as a new task.
        /// </summary>
        internal void GotoSettings()
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionSettings);
            intent.SetFlags(ActivityFlags.NewTask);
            Activity.StartActivity(intent);
        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            int val = position;
        }

        /// <summary>
        /// Only acts when the selected page has an animation. It stops every other non-null
        /// animation, then stops and starts the current one so it plays again from the start.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if (animations[position] != null)
            {
                for (int i = 0; i < Vm.List.Count; ++i)
                {
                    if (i != position && animations[i] != null)
                    {
                        animations[i].stop(true);
                    }
                }
                animations[position].stop(true);
                animations[position].start();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
