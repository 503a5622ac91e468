/*
 * Hosts the onboarding flow in a fragment container: once its view exists it asks the view model
 * to navigate to the onboarding start, and it passes back presses to the child fragment shown on
 * top. The action bar's home and up controls stay hidden throughout onboarding. When onboarding
 * ends, LaunchApp replaces the hosting activity with the home activity.
 */
using Android.OS;
using Android.Views;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using static Android.Content.Context;
using Android.Content;

namespace Telriria.Droid.Fragments.Main
{
    public class GetStartedMainFragment : BaseMainFragment, ILaunchApp
    {
        protected override int LayoutResource => Resource.Layout.FrameLayout_GetStarted;
        protected override int ToolbarResource => Resource.Id.toolbarHome;

        public override int FragmentContainerLayoutId => Resource.Id.main_frame_onboarding;

        public static GetStartedMainFragment NewInstance()
        {
            return new GetStartedMainFragment();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Vm.GoTo("OnboardingStart");
        }

        /// <summary>
        /// A child fragment that implements IBackHandler handles back first; only if it returns
        /// false does the base class handle it.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (LastFragment is IBackHandler currentFrag && currentFrag.OnBackPressed())
                return true;

            return base.OnBackPressed();
        }

        protected override void InitActionBar()
        {
            base.InitActionBar();

            ActionBar?.SetDisplayShowHomeEnabled(false);
            ActionBar?.SetDisplayHomeAsUpEnabled(false);
        }

        public void LaunchApp()
        {
            // ClearTop removes any activities above an existing home activity, and SingleTop
            // reuses it if it is already on top. Finishing this activity afterwards keeps back
            // from returning to onboarding.
            var startIntent = new Intent(Context, typeof(HomeActivity));
            startIntent.AddFlags(ActivityFlags.ClearTop);
            startIntent.AddFlags(ActivityFlags.SingleTop);
            Activity.StartActivity(startIntent);
            Activity.Finish();
        }
    }
}
