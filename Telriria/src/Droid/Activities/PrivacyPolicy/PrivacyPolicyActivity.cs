/*
 * Shows the privacy policy layout and sets up no fragments of its own. It exposes a request code
 * and an extra key as public constants, closes directly on back and ignores modal requests.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Telriria.ViewModels;
using Fragment = Android.Support.V4.App.Fragment;

namespace Telriria.Droid.Activities.PrivacyPolicy
{
    [Activity(Label = "PrivacyPolicyActivity", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class PrivacyPolicyActivity : BaseActivity<MyBaseViewModel>
    {
        public static readonly int REQUEST_CODE_PRIVACY_POLICY = 3;
        public readonly static string PRIVACY_POLICY_CONFIRMED = "privacyPolicyConfirmed";

        protected override int LayoutResource => Resource.Layout.activity_privacy_policy;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Back finishes the activity without calling base.OnBackPressed.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// The body is empty, so fragments passed here are never shown by this activity.
        /// </summary>
        public override void OpenModal(Fragment fragment, bool usePushAnimation = false)
        {
        }
    }
}
