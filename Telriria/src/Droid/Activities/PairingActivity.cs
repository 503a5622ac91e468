/*
 * Hosts the pairing flow and decides how to show it from the FROM extra, which holds the type name
 * of the screen that launched it. Started from onboarding, the pairing page replaces the modal
 * container and back leads to the onboarding screen; started from settings, services or home, it
 * opens as a modal and back simply finishes the activity.
 */
using Telriria.Droid.Helpers;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.App;

namespace Telriria.Droid.Activities
{
    [Activity(Label = "PairingActivity", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class PairingActivity : BaseActivity<MyBaseViewModel>
    {
        protected override int LayoutResource => Resource.Layout.activity_pairing;

        /// <summary>
        /// Stays "Onboarding" unless EntryPage recognises the caller, and controls both the opening
        /// path in OnCreate and the behaviour of back.
        /// </summary>
        public string From = "Onboarding";

        public static string FROM_CONSTANT = "FROM";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must run before the branch below, which reads From.
            EntryPage();
         
            Android.Support.V4.App.Fragment fragmentToShow = null;
            var ft = SupportFragmentManager.BeginTransaction();
            if (From != "Onboarding"){
                OpenModal(PairingMainFragment.NewInstance(From), false);
            }else {
                fragmentToShow = PairingMainFragment.NewInstance("Onboarding");
            }
            
            if (fragmentToShow != null)
            {
                ft.Replace(Resource.Id.modal_fragment_container, fragmentToShow, fragmentToShow.GetType().Name);
                ft.SetCustomAnimations(Resource.Animation.side_slide_in_from_right, Resource.Animation.side_slide_out_to_left, Resource.Animation.side_slide_in_from_left, Resource.Animation.side_slide_out_to_right);
                ft.AddToBackStack(fragmentToShow.GetType().Name);
                ft.Commit();
            }
        }

        /// <summary>
        /// Maps the caller's class name to a label, e.g. an extra of "SettingsMainFragment" gives
        /// "Settings"; a missing or unknown extra leaves From at "Onboarding".
        /// </summary>
        private void EntryPage() {
            var entry = Intent.GetStringExtra(FROM_CONSTANT);
            if (typeof(SettingsMainFragment).Name == entry)
                From = "Settings";            
            else if(typeof(ServiceMainFragment).Name == entry)
                From = "Services";
            else if (typeof(HomeMainFragment).Name == entry)
                From = "HomePage";

                    
        }

        /// <summary>
        /// In the onboarding flow, back from the pairing page replaces it with an onboarding page
        /// flagged to show the hearing types, while back inside onboarding is passed to that
        /// fragment's own handler.
        /// </summary>
        public override void OnBackPressed()
        {
            var containerID = Resource.Id.modal_fragment_container;
            var modalOpened = SupportFragmentManager.FindFragmentById(containerID);

            
            if (From != "Onboarding")
            {
                Finish();
            }else{
                if(modalOpened is PairingMainFragment){
                var ft = SupportFragmentManager.BeginTransaction();
                var fragmentToShow = OnboardingMainFragment.NewInstance();
                var bundle = new Bundle();
                bundle.PutBoolean("mustShowOnBoardingHearingTypes",true);
                fragmentToShow.Arguments=bundle;
                
                    

                if (fragmentToShow != null)
                {
                    ft.Replace(containerID, fragmentToShow, fragmentToShow.GetType().Name);
                    ft.SetCustomAnimations(Resource.Animation.side_slide_in_from_right, Resource.Animation.side_slide_out_to_left, Resource.Animation.side_slide_in_from_left, Resource.Animation.side_slide_out_to_right);
                    ft.AddToBackStack(fragmentToShow.GetType().Name);
                    ft.Commit();
                }
                } else if (modalOpened is OnboardingMainFragment) {
                    ((OnboardingMainFragment)modalOpened).OnBackPressed();
                }
            }
            
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
        }


        /// <summary>
        /// Adds over the modal container with the bottom-to-top animation and does not call the
        /// base implementation.
        /// </summary>
        public override void OpenModal(Android.Support.V4.App.Fragment fragment, bool usePushAnimation = false)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.SetCustomAnimations(Resource.Animation.bottom_to_top, Resource.Animation.top_to_bottom, Resource.Animation.top_to_bottom , Resource.Animation.bottom_to_top)
                .Add(Resource.Id.modal_fragment_container, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name)
                .Commit();
        }
    }
}
