using Com.Adobe.Mobile;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Crashlytics;
using Telriria.Droid.Activities;
using Telriria.Droid.Activities.GetStarted;
using Telriria.AdobeAnalytics;
using Android.Support.V4.App;
using Telriria.Models;
using Android.Support.V4.Content;
using Telriria.NavigationModel;
using Telriria.Helpers;
using System.IO;
using Telriria.Providers;
using Telriria.Droid.Activities.PrivacyPolicy;
using Telriria.ViewModels;
using Android.Content.PM;

namespace Telriria.Droid
{
    /// <summary>
    /// The launcher activity. On create it sets up crash reporting and Adobe analytics and, unless
    /// OpenWarningIfNecessary reports true, starts App.Initialize and keeps that task. OnResume
    /// waits on the task, reads the onboarding and pairing flags from storage, and lets
    /// ShowHomePage choose, start and hand over to the next activity.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/SplashTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : BaseActivity<MyBaseViewModel>
    {
        protected override int LayoutResource => Resource.Layout.Splash;

        /// <summary>
        /// This starts as an already completed task, so the await in OnResume goes straight through
        /// when initialization was never started on the warning path.
        /// </summary>
        System.Threading.Tasks.Task Initialized = System.Threading.Tasks.Task.CompletedTask;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetupAnalytics();

            if (OpenWarningIfNecessary())
                return;

            // The task is stored before it is awaited, so an OnResume that arrives while
            // initialization is still running waits on this same task.
            await (Initialized = App.Initialize());
        }

        public override NavigationDescriptor CurrentNavigationState()
        {
            return NavigationDescriptionBuilder.NavigationDescriptorBy("splash");
        }

        private void SetupAnalytics()
        {
            Config.SetContext(ApplicationContext);

            // Crashlytics is set up before the asset is opened. If opening the asset throws
            // IOException, it is swallowed, and the Adobe config override and both
            // AnalyticsManager delegates stay unset.
            try
            {
                Fabric.Fabric.With(this, new Crashlytics.Crashlytics());
                Crashlytics.Crashlytics.HandleManagedExceptions(true);

                // With region R and country C, the asset opened is
                // R/C/ADBMobileConfig/ADBMobileConfig-PROD.json.
                Stream configStream = Assets.Open(App.RegionCrossBasePath + "/" + App.CountryCrossBasePath + "/ADBMobileConfig/ADBMobileConfig-PROD.json");

                Config.DebugLogging = (Java.Lang.Boolean)false;
                Config.OverrideConfigStream(configStream);
                AnalyticsManager.TrackActionDelegate = (action, contextData) =>
                    Com.Adobe.Mobile.Analytics.TrackAction(action.Name, contextData.GetDictionary());
                AnalyticsManager.TrackStateDelegate = (state, contextData) =>
                    Com.Adobe.Mobile.Analytics.TrackState(state.Name, contextData.GetDictionary());
            }
            catch (Java.IO.IOException)
            {
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // The next page shows the paired system the SDK restores as it starts (a Belmerex pair only once its SDK is activated).
            await Initialized;
            bool PairingFlowStarted = MyStorageManager.GetOnboardingPairingFlowStarted();
            bool PairingFlowEnded = MyStorageManager.GetPairingFlowEnded();
			ShowHomePage(PairingFlowStarted, PairingFlowEnded);
		}

		/// <summary>
		/// The checks run in order and the first match wins. For example, with pairing finished but
		/// the app older than the minimum version, the version warning (key 1) is shown even when
		/// the privacy policy still needs handling.
		/// </summary>
		public void ShowHomePage(bool PairingFlowStarted, bool PairingFlowEnded)
		{
			Intent intent;
            VersionType currentVersion = new VersionType(App.AppVersion);
            VersionType minVersion = new VersionType(AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.MinAppVersionAndroid));

            if (!PairingFlowStarted)
            {
                intent = new Intent(this, typeof(GetStartedActivity));
            }
            else if (!PairingFlowEnded)
            {
                intent = new Intent(this, typeof(PairingActivity));
            }
            else if (currentVersion < minVersion)
            {
                intent = new Intent(this, typeof(WarningActivity));
                intent.PutExtra("key", 1);
			}
            else if (IsCurtesyPage())
            {
                intent = new Intent(this, typeof(WarningActivity));
                intent.PutExtra("key", 2);
			}
            else if (PrivacyPolicyGroup.ShouldManagePrivacyPolicy())
            {
                intent = new Intent(this, typeof(PrivacyPolicyActivity));
            }
            else
            {
                intent = new Intent(this, typeof(HomeActivity));
            }
            // The next activity starts with ClearTop and SingleTop, and Finish then closes the
            // splash so Back from the next screen does not come back to it.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// The fragment is added over dashboard_container, using its class name as both tag and
        /// back-stack entry name, so Back pops it with the reverse pair of animations.
        /// </summary>
        public override void OpenModal(Android.Support.V4.App.Fragment fragment, bool usePushAnimation = false)
        {
            Android.Support.V4.App.FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
            ft.SetCustomAnimations(Resource.Animation.activity_from_left, Resource.Animation.activity_to_right, Resource.Animation.activity_from_right, Resource.Animation.activity_to_left)
            .Add(Resource.Id.dashboard_container, fragment, fragment.GetType().Name)
            .AddToBackStack(fragment.GetType().Name)
            .Commit();
        }

        protected override void App_AppConfigurationDidChange()
        {
        }

        /// <summary>
        /// This returns true only when the onboarding pairing flow has not been started.
        /// </summary>
        public bool ShowPairingIfNeeded()
        {
            if (!MyStorageManager.GetOnboardingPairingFlowStarted())
            {
                return true;
            }
            return false;
        }
    }
}
