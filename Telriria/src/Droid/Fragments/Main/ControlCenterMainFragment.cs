/*
 * Hosts the control center inside the home modal container. Once its view exists, it sends the
 * shared view model to the "control_center" page without animation. When the fragment stops, it
 * walks the fragment tree from the activity's home fragment down to the control center widget. It
 * then asks that widget's view model to reload the volume from the SDK, so the home screen shows
 * changes made here. A back press first records a close-page tracking action and then defers to
 * the base handling.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Square.Picasso;
using Android.Support.V4.Content;
using Telriria.Helpers;
using Android.Support.Constraints;
using SdkManager;
using CyveZo.XPlatform.Helpers;
using Android.Support.V7.Widget;
using Telriria.Droid.Fragments.Home;
using Android.Support.V4.App;
using Android.Content;
using Android.App;
using BLE;
using Android.Util;

namespace Telriria.Droid.Fragments.Main
{
    public class ControlCenterMainFragment : BaseHomeModalMainFragment, ILaunchApp, IToastHandlerHolder
    {
        
        protected override string ScreenName => "ControlCenter";

        /// <summary>
        /// Resource id of the container that this fragment reports to its base class as its modal
        /// layout.
        /// </summary>
        public override int FragmentContainerModalLayoutId => Resource.Id.navigation_container;

        public static ControlCenterMainFragment NewInstance()
        {
            var args = new Bundle();
            return new ControlCenterMainFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // This runs each time the view is created, including after the view is recreated, so
            // the control center page is requested again every time.
            Vm.GoTo("control_center", NavigationType.NoAnimation);
        }

        /// <summary>
        /// Hands control back to the hosting HomeActivity, which loads the home_navigation fragment
        /// in place of this one.
        /// </summary>
        public void LaunchApp()
        {
            (Activity as HomeActivity).LoadFragment(Resource.Id.home_navigation);
        }

        public override void OnStop()
        {
            base.OnStop();
            // The refresh runs after the base OnStop so that leaving the control center updates
            // the volume the home widget shows.
            UpdateHomeWidget();
        }

        public override bool OnBackPressed()
        {
            // This widget view model exists only to send the close event. It takes this fragment's
            // NavigationViewModel so that the event shares the current navigation state.
            ControlCenterWidgetViewModel controlCenterWidgetViewModel = new ControlCenterWidgetViewModel();
            controlCenterWidgetViewModel.NavigationViewModel = Vm.NavigationViewModel;
            controlCenterWidgetViewModel.SetTrackActionClosePage();
            
            // Tracking has already run at this point, so it happens whether or not the base class
            // consumes the back press.
            return base.OnBackPressed();
           
        }

        public void ShowToast(string message)
        {
            // A new ToastHandler is built on the current Activity for each message.
            var toastHandler = new ToastHandler(Activity);
            toastHandler.ShowToast(message);

        }

        private void UpdateHomeWidget()
        {
            // Each level is looked up by its type name used as the fragment tag. The
            // null-conditional chain simply returns when the fragment is no longer attached to an
            // activity.
            var HomeFragment = Activity?.SupportFragmentManager?.FindFragmentByTag(typeof(HomeMainFragment).Name);
            if (HomeFragment == null)
                return;
            var Connected = HomeFragment.ChildFragmentManager.FindFragmentByTag(typeof(HomeConnectedFragment).Name);
            if (Connected == null)
                return;
            // The pattern match both finds and casts the widget. If it is absent or of another
            // type, the refresh is skipped.
            if (!(Connected.ChildFragmentManager.FindFragmentByTag(typeof(HomeControlCenterWidgetFragment).Name) is HomeControlCenterWidgetFragment controlCenter))
                return;
            controlCenter.Vm.RefreshVolumeFromSDK();

        }
    }
}
