/*
 * Hosts the pairing flow inside PairingActivity, started at "pairing_benefits" with the caller's
 * origin passed along. Both the toolbar close button and the back key run Close, which records the
 * outcome through a fresh PairingViewModel sharing this fragment's navigation view model. It then
 * leaves: to onboarding when PairingActivity.From is "Onboarding", else through the activity's own
 * back handling. LaunchApp moves on to HomeActivity.
 */
using System;
using Android.Content;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Telriria.Helpers;

namespace Telriria.Droid.Fragments.Main
{
    public class PairingMainFragment : BaseMainFragment, ILaunchApp
    {
        #region Fields
        /// <summary>
        /// Bundle key under which NewInstance stores the origin; OnViewCreated passes that value to
        /// GoTo.
        /// </summary>
        public static string FROM = "FROM";
        #endregion

        #region Properties


        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_pairing;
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
                return Resource.Id.PairingContainer;
            }
        }
        #endregion

        #region Public Methods
        public static PairingMainFragment NewInstance(string From)
        {
            var frag = new PairingMainFragment();
            Bundle bnd = new Bundle();
            if (FROM != null)
                bnd.PutString(FROM, From);
            frag.Arguments = bnd;
            return frag;
        }

        private PairingViewModel CastedVm => Vm as PairingViewModel;

        SDKManagerPairingHelperState LastState;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Modal navigation type; the third argument is the stored origin, null when none was
            // stored.
            Vm.GoTo("pairing_benefits", Telriria.NavigationModel.NavigationType.Modal, Arguments.GetString(FROM));
            
            var close = view.FindViewById<ImageButton>(Resource.Id.GreenBackCloseImageButton);
            // The close button goes through OnBackPressed, so it takes the same path as the back
            // key.
            close.Click += CloseButton_Click;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }

        protected override void InitActionBar()
        {
            base.InitActionBar();
            ActionBar?.SetDisplayShowHomeEnabled(false);
            ActionBar?.SetDisplayHomeAsUpEnabled(false);
        }

        public override bool OnBackPressed()
        {
            Close();

            // Returns false even after Close has navigated, so callers see the press as not
            // handled.
            return false;
        }
        public void Close(bool FromContinueButton = false)
        {
            // A new view model, not Vm, performs the close; it needs Vm's NavigationViewModel
            // assigned before ClosePairing.
            PairingViewModel pvm = new PairingViewModel();
            pvm.NavigationViewModel = Vm.NavigationViewModel;
            pvm.ClosePairing();
            // FromContinueButton selects which tracking action is recorded: continue without
            // pairing, or close.
            if(FromContinueButton){
                pvm.ContinueWithoutPairingTrackAction();
            }else{
                pvm.CloseButtonCommandAction();
            }
            // Casts the host to PairingActivity, which throws InvalidCastException under any other
            // activity.
            if (((PairingActivity)Activity).From == "Onboarding")
            {
                Android.OS.Bundle bnd;
                Android.Support.V4.App.Fragment Fragment = null;
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                Fragment = OnboardingMainFragment.NewInstance();
                bnd = new Android.OS.Bundle();
                // These arguments replace the empty bundle from NewInstance and ask the onboarding
                // flow to show the hearing types.
                bnd.PutBoolean("mustShowOnBoardingHearingTypes", true);
                Fragment.Arguments = bnd;
                if (Fragment != null)
                {
                    // Added to the back stack under its type name, so popping it reverses this
                    // replace and brings the pairing screen back.
                    transaction.Replace(Resource.Id.PairingContainer, Fragment, Fragment.GetType().Name)
                        .SetCustomAnimations(
                              Resource.Animation.slide_in_left,
                              Resource.Animation.slide_out_right,
                              Resource.Animation.slide_in_right,
                              Resource.Animation.slide_out_left)
                        .AddToBackStack(Fragment.GetType().Name).Commit();
                }
            }
            else
                ((PairingActivity)Activity).OnBackPressed();

        }

        public void LaunchApp()
        {
            // Starts HomeActivity with ClearTop and SingleTop, then finishes PairingActivity so it
            // stays off the back stack.
            Intent intent = new Intent(this.Context, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            Activity.StartActivity(intent);
            Activity.Finish();
        }
        #endregion

    }
}
