/*
 * Base for the app's activities: on create it initialises Xamarin.Essentials, turns on exception
 * reporting for the application's default analytics tracker, inflates the subclass layout and
 * starts tracking the newest back-stack fragment in LastFragment. That fragment drives back-button
 * handling and modal notifications. Between resume and stop the activity listens for app
 * configuration changes, which may replace it with WarningActivity or open the privacy onboarding
 * modal. Resume and pause start and pause Adobe lifecycle collection, and resume also sends a
 * view-state track when the view model and navigation state allow it.
 */
using Telriria.AdobeAnalytics;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments;
using Telriria.Droid.Fragments.Main;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Calligraphy;
using Com.Adobe.Mobile;
using GalaSoft.MvvmLight;
using System;
using System.Threading.Tasks;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Telriria.Droid
{
    public abstract class BaseActivity<T> : MvvmBaseActivity<T>, IShowingRootHandler where T : ViewModelBase, new()
    {
        /// <summary>
        /// Newest back-stack fragment, found by the top entry's name used as a tag; left unchanged
        /// when the stack becomes empty.
        /// </summary>
        Android.Support.V4.App.Fragment LastFragment;

        public Toolbar Toolbar { get; set; }

        /// <summary>
        /// Layout resource id passed to SetContentView in OnCreate.
        /// </summary>
        protected abstract int LayoutResource { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            var app = (MainApplication)Application;
            Tracker tracker = app.DefaultTracker;
            tracker.EnableExceptionReporting(true);

            SetContentView(LayoutResource);

            // Keeps LastFragment current for OnBackPressed and OpenModal.
            SupportFragmentManager.BackStackChanged += SupportFragmentManager_BackStackChanged;

            // The location manager singleton holds whichever activity was created last.
            LocationManager.TelririaLocationManager.Instance.Activity = this;
        }

        /// <summary>
        /// The warning check runs first; when it redirects and finishes this activity, the privacy
        /// modal is not opened.
        /// </summary>
        protected virtual void App_AppConfigurationDidChange()
        {
            if (OpenWarningIfNecessary())
                return;

            if (PrivacyPolicyGroup.ShouldManagePrivacyPolicy())
            {
                var fragment = PrivacyPolicyPageOnboarding.NewInstance();
                OpenModal(fragment);
            }
        }

        public bool IsCurtesyPage()
        {
            // Only the exact, case-sensitive value "visible" counts as showing the courtesy page.
            string courtesyPage = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.CourtesyPage);

            if (courtesyPage.Equals("visible"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The version check wins over the courtesy page: extra "key" is 1 when the app is below
        /// the configured minimum, 2 for the courtesy page. Returns true only after starting
        /// WarningActivity and finishing this activity.
        /// </summary>
        protected bool OpenWarningIfNecessary()
        {
            Intent intent = null;

            VersionType appVersion = new VersionType(App.AppVersion);
            VersionType minAppVersion = new VersionType(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.MinAppVersionAndroid));

            if (appVersion < minAppVersion)
            {
                intent = new Intent(this, typeof(WarningActivity));
                intent.PutExtra("key", 1);
            }
            else if (IsCurtesyPage())
            {
                intent = new Intent(this, typeof(WarningActivity));
                intent.PutExtra("key", 2);
            }
            else
                return false;

            // ClearTop with SingleTop reuses a WarningActivity already in the task instead of
            // stacking a new one.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);

            Finish();
            return true;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Removing before adding keeps repeated resumes from subscribing the handler twice;
            // OnStop removes it again.
            App.AppConfigurationDidChange -= App_AppConfigurationDidChange;
            App.AppConfigurationDidChange += App_AppConfigurationDidChange;
            // Paired with PauseCollectingLifecycleData in OnPause.
            Config.CollectLifecycleData(this);
            IStateTracker stateTracker = this.Vm as IStateTracker;
            NavigationDescriptor navigationDescriptor = CurrentNavigationState();

            // Sent only when the view model implements IStateTracker and a subclass overrides
            // CurrentNavigationState to return non-null, since the base returns null.
            if (stateTracker is object && navigationDescriptor is object)
                stateTracker.SendViewStateTrack(navigationDescriptor);
        }


        public virtual NavigationDescriptor CurrentNavigationState()
        {
            return default;
        }

        protected override void OnStop()
        {
            base.OnStop();

            App.AppConfigurationDidChange -= App_AppConfigurationDidChange;
        }

        protected override void OnPause()
        {
            base.OnPause();
            Config.PauseCollectingLifecycleData();
        }

        protected override void AttachBaseContext(Context @base)
        {
            // Wraps the context so Calligraphy can apply its fonts to inflated views.
            base.AttachBaseContext(CalligraphyContextWrapper.Wrap(@base));
        }

        public bool IsShowingRoot => SupportFragmentManager.BackStackEntryCount <= 1;

        protected int ActionBarIcon
        {
            // Set-only; ignored while Toolbar is null.
            set { Toolbar?.SetNavigationIcon(value); }
        }

        void SupportFragmentManager_BackStackChanged(object sender, EventArgs e)
        {
            var fragmentsManager = sender as FragmentManager;

            int backStackEntryCount = fragmentsManager.BackStackEntryCount;
            if (backStackEntryCount == 0)
                return;

            // Relies on fragments being added with a tag equal to their back-stack entry name.
            string tag = fragmentsManager.GetBackStackEntryAt(backStackEntryCount - 1).Name;

            LastFragment = fragmentsManager.FindFragmentByTag(tag);
        }

        public override void OnBackPressed()
        {
            var receiver = LastFragment as IBackHandler;
            var showingHandler = LastFragment as IShowingRootHandler;
            // A fragment that does not implement IShowingRootHandler is treated as being at its
            // root.
            bool isShowingRoot = showingHandler == null || showingHandler.IsShowingRoot;

            // A handler reporting BackDisabled swallows the press entirely.
            if (receiver?.BackDisabled == true)
                return;

            // Finish does not return, so the fragment's handler below still receives the press.
            if (IsShowingRoot && isShowingRoot)
                Finish();

            // Finishes when there is no handler or the handler returns false, meaning it did not
            // consume the press.
            if (receiver == null || !receiver.OnBackPressed())
                Finish();
        }

        /// <summary>
        /// The 100 ms delay runs before the stack is read. With a child stack of 4 entries, popping
        /// entry 1 inclusively removes entries 1 to 3 and leaves only entry 0. The view model of
        /// the main fragment's LastFragment then pops to root and navigates to destination. Being
        /// async void, its exceptions cannot reach the caller.
        /// </summary>
        public async void GoToWithPopInclusive(string destination)
        {
            await Task.Delay(100);
            BaseMainFragment latestBaseMainFragmentAdded = GetLatestBaseMainFragmentAdded();
            if (latestBaseMainFragmentAdded is object)
            {
                if (latestBaseMainFragmentAdded?.ChildFragmentManager?.BackStackEntryCount > 1)
                    latestBaseMainFragmentAdded.ChildFragmentManager.PopBackStackImmediate(latestBaseMainFragmentAdded.ChildFragmentManager.GetBackStackEntryAt(1).Id, (int)PopBackStackFlags.Inclusive);
                var vm = MvvmBaseFragment<MyBaseViewModel>.GetVm(latestBaseMainFragmentAdded.LastFragment);
                vm.NavigationViewModel.NavigationPopToRoot();
                vm.GoTo(destination);
            }
        }

        internal BaseMainFragment GetLatestBaseMainFragmentAdded()
        {
            BaseMainFragment toReturn = null;
            FragmentManager _fragmentMgr = this.SupportFragmentManager;
            int backStackEntryCount = _fragmentMgr.BackStackEntryCount;
            if (backStackEntryCount == 0)
                return toReturn;

            // Walks from the newest entry down to the oldest and returns the first match, so the
            // BaseMainFragment returned is the newest one on the stack. Returns null on an empty
            // stack or when no entry matches.
            for (int i = backStackEntryCount - 1; i >= 0; i--)
            {
                string tag = _fragmentMgr.GetBackStackEntryAt(i).Name;

                Android.Support.V4.App.Fragment fragmentByTag = _fragmentMgr.FindFragmentByTag(tag);

                if (fragmentByTag is BaseMainFragment)
                    return fragmentByTag as BaseMainFragment;
            }

            return toReturn;
        }

        public void ClearBackStack()
        {
            try
            {
                // Pops the entry with id 0 and everything above it; any exception is ignored.
                SupportFragmentManager.PopBackStackImmediate(0, (int)PopBackStackFlags.Inclusive);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The base version shows nothing. It tells the current handler a modal opened, passing
        /// true for ControlCenterMainFragment, and subscribes that handler to the modal's OnClosed.
        /// </summary>
        public virtual void OpenModal(Android.Support.V4.App.Fragment fragment, bool usePushAnimation = false)
        {
            if (LastFragment is IBackHandler handler)
            {
                handler.OnModalOpened(fragment is ControlCenterMainFragment);

                if (fragment is IBackHandler modal)
                    modal.OnClosed += handler.OnModalClosed;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded so Xamarin.Essentials permission requests complete before the base
            // handling.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
