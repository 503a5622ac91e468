/*
 * Runs the home screen while a device is paired. It splits the screen into a top container and a
 * bottom container, and a child fragment chosen from view model state fills each one. A change in
 * reconnection state swaps the bottom child with a fade, and a change in FeatureAvailability swaps
 * the top child. CurrentState holds the last reconnection state that was handled, so repeated
 * notifications start no transaction. Event subscriptions are added when the view is created and
 * removed in OnDetach.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using SdkManager;
using Telriria.ViewModels.HomePage;
using Android.OS;
using Android.Support.Constraints;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.Home
{
    public class HomeConnectedFragment : BaseFragment<HomePageReconnectViewModel>
    {
        //=========================================================================================
        #region Properties
        //=========================================================================================

        private ReconnectionHelperState CurrentState;


        protected override int LayoutResource { get; } = Resource.Layout.home_connected_fragment;

        public int FragmentTopContainerLayoutId => Resource.Id.content_home_top_container;
        public int FragmentBottomContainerLayoutId => Resource.Id.content_home;

        public override bool UseFullscreenPadding { get; } = false;

        public ImageView HomePageBackgroundCarousel { get; private set; }

        #endregion

        //=========================================================================================
        #region Constructor
        //=========================================================================================

        /// <summary>
        /// Home fragment shown while hearing aids are paired.
        /// </summary>
        public static HomeConnectedFragment NewInstance()
        {
            return new HomeConnectedFragment { Arguments = new Bundle() };
        }

        #endregion

        //=========================================================================================
        #region Methods
        //=========================================================================================

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            HomePageBackgroundCarousel = view.FindViewById<ImageView>(Resource.Id.imgBackgroundCarousel);

            HomePageBackgroundCarousel.SetDynamicImageSafe("home_background_reconnet");

            // Removing before adding keeps a single subscription per handler when OnViewCreated
            // runs again on the same instance after its view is recreated.
            Vm.ReconnectionStateChanged -= Vm_ReconnectionHelperStateChanged;
            Vm.ReconnectionStateChanged += Vm_ReconnectionHelperStateChanged;
            Vm.TriggerHomeStateAndroid -= TrackState;
            Vm.TriggerHomeStateAndroid += TrackState;

            // Each change of FeatureAvailability rebuilds the top container from the new value.
            this.AddBinding(() => Vm.FeatureAvailability).WhenSourceChanges(() =>
            {
                InflateTopFragment(Vm.FeatureAvailability);
            });
        }


        private void InflateTopFragment(FeatureAvailability Availability)
        {
            Android.Support.V4.App.Fragment fragment = null;
            // Unavailable cloud analysis or SDK shows the not-available usage view, while
            // Available and NoDeviceSelected share the usage view. Any other value leaves fragment
            // null.
            switch (Availability)
            {
                case FeatureAvailability.CloudAnalysisUnavailable:
                case FeatureAvailability.SdkUnavailable:
                     fragment = HearingAidUsageNotAvaibleFragment.NewInstance();
                    break;
                case FeatureAvailability.Available:
                case FeatureAvailability.NoDeviceSelected:
                    fragment = HearingAidUsageFragment.NewInstance();
                    break;
                default:
                    break;
            }
            // An unmatched value returns without a transaction, so the current top child stays in
            // place.
            if(fragment == null)
            {
                return;
            }

             // CommitAllowingStateLoss lets the swap run even after the activity has saved its
             // state, though the change may be lost if that state is later restored. The child's
             // class name is used as its tag.
             ChildFragmentManager.BeginTransaction()
                .Replace(FragmentTopContainerLayoutId, fragment, fragment.GetType().Name).CommitAllowingStateLoss();

        }
        
        public override void OnDetach()
        {
            base.OnDetach();
            Vm.ReconnectionStateChanged -= Vm_ReconnectionHelperStateChanged;
            Vm.TriggerHomeStateAndroid -= TrackState;
        }
        
        private void Vm_ReconnectionHelperStateChanged(ReconnectionHelperState state)
        {
            // Duplicate notifications are dropped. CurrentState is updated only after navigation,
            // so NavigateFromState still receives the previous value as oldState.
            if (CurrentState == state)
                return;

            NavigateFromState(state, CurrentState);
            CurrentState = state;
        }

        internal void NavigateFromState(ReconnectionHelperState state, ReconnectionHelperState oldState)
        {
            Android.Support.V4.App.Fragment fragment;
         
            // An unusable firmware state overrides every reconnection state and shows the
            // failed-update fragment.
            if (FirmwareUpdateHelper.Instance.IsUnusable)
            { 
                fragment = HomePage.HomePageWidget.HomeRfuFailedFragment.NewInstance();
            }
            else
            {
                switch (state)
                {
                    case ReconnectionHelperState.Connected:
                        fragment = HomeControlCenterWidgetFragment.NewInstance();
                        break;

                    case ReconnectionHelperState.ConnectedWhileCharging:
                        fragment = HomeHaCharchingFragment.NewInstance();
                        break;

                    case ReconnectionHelperState.Connecting:
                        fragment = HomeReconnectingFragment.NewInstance();
                        break;

                    // Bluetooth off, not connected and failed all lead to the reconnect screen,
                    // which receives Vm.IsOverFailureLimit when it is created.
                    case ReconnectionHelperState.BluetoothNotEnabled:
                    case ReconnectionHelperState.NotConnected:
                    case ReconnectionHelperState.Failed:
                        fragment = HomeReconnectFragment.NewInstance(Vm.IsOverFailureLimit);
                        break;

                    case ReconnectionHelperState.Forbidden:
                        fragment = HomeForbiddenFragment.NewInstance();
                        break;

                    // Any other state returns before the transaction and leaves the current bottom
                    // child in place, but the caller still records the new state in CurrentState.
                    default:
                        {
                           
                            return;
                        }
                }
            }
            // Uses the same replace-and-tag pattern as the top container, with a fade transition
            // between bottom children.
            ChildFragmentManager.BeginTransaction()
                .Replace(FragmentBottomContainerLayoutId, fragment, fragment.GetType().Name).SetTransition(global::Android.Support.V4.App.FragmentTransaction.TransitFragmentFade).CommitAllowingStateLoss();

        }
        
        public override void OnDestroyView()
        {

            // The bottom container is looked up through the activity, not this fragment's view,
            // and it is emptied before the base teardown runs.
            var b = (ViewGroup)Activity.FindViewById(FragmentBottomContainerLayoutId); b.RemoveAllViews();

            base.OnDestroyView();
        }

        #endregion
    }

}
