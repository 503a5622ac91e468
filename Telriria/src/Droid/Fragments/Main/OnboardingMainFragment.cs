/*
 * Hosts the onboarding flow: its view starts at "OnboardingSelectAid", its action bar shows no
 * home or up button, and LaunchApp leaves onboarding for HomeActivity. Back presses go first to
 * the last child fragment when it can handle them.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Content;
using Telriria.Droid.Activities;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;

namespace Telriria.Droid.Fragments.Main
{
    public class OnboardingMainFragment : BaseMainFragment, ILaunchApp
    {
        #region Fields
        public static readonly int REQUEST_CODE_MULTI_COUNTRY = 23049;
        public static readonly string MULTI_COUNTRY_COMPLETE = "multiContryComplete";
        #endregion

        #region Properties
        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_onboarding;
            }
        }

        protected override int ToolbarResource
        {
            get
            {
                return Resource.Id.GreenBackToolbar;
            }
        }
        public override int FragmentContainerLayoutId
        {
            get
            {
                return Resource.Id.Onboarding;
            }
        }
        #endregion

        #region Public Methods
        public static OnboardingMainFragment NewInstance() =>
            new OnboardingMainFragment { Arguments = new Android.OS.Bundle() };

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Vm.GoTo("OnboardingSelectAid", Telriria.NavigationModel.NavigationType.Push, "");
        }


        public override bool OnBackPressed()
        {
            // some pages doesn't live in the vm controller stack so
            // first we try to make the work in the last loaded fragment
            if (LastFragment is IBackHandler frag)
            {
                if (frag.OnBackPressed())
                {
                    return true;
                }
            }

            return base.OnBackPressed();
        }

        protected override void InitActionBar()
        {
            base.InitActionBar();
            // Null-conditional, so with no action bar hiding the home and up buttons is simply
            // skipped.
            ActionBar?.SetDisplayShowHomeEnabled(false);
            ActionBar?.SetDisplayHomeAsUpEnabled(false);
        }

        public void LaunchApp()
        {
            // ClearTop drops activities above an existing HomeActivity in the task and SingleTop
            // reuses it if already on top; finishing this activity keeps onboarding off the back
            // stack.
            Intent intent = new Intent(this.Context, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            Activity.StartActivity(intent);
            Activity.Finish();
        }
        #endregion
    }
}
