/*
 * Hosts MultiCountryMainFragment and passes it a navigation key that callers supply through
 * GetIntent. When no key arrives, the fragment gets "OnboardingStart". It reuses the get-started
 * layout for its home_fragment container and plays a slide-out-to-bottom animation whenever it
 * finishes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;

namespace Telriria.Droid.Activities.RemoteFirmware
{
    [Activity(Label = "MultiCountryActivity", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MultiCountryActivity : BaseActivity<MyBaseViewModel>
    {
        public static readonly int REQUEST_CODE_MULTI_COUNTRY = 29;
        private static readonly string KEY_GO_NAVIGATION = "keyGoNavigationMC";
        protected override int LayoutResource => Resource.Layout.activity_get_started;

        /// <summary>
        /// The key is put straight into the intent's extras, and OnCreate reads it back under the
        /// same name.
        /// </summary>
        public static Intent GetIntent(Context context, string keyGoNavigation)
        {
            var fragment = new Intent(context, typeof(MultiCountryActivity));
            fragment.PutExtra(KEY_GO_NAVIGATION, keyGoNavigation);
            return fragment;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Extras is null when the intent carries none, and GetString returns null for a
            // missing key. In either case the default key is used.
            string keyGoNavigation = Intent.Extras?.GetString(KEY_GO_NAVIGATION) ?? "OnboardingStart";

            var mainFragment = MultiCountryMainFragment.NewInstance(keyGoNavigation);
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.home_fragment, mainFragment, mainFragment.GetType().Name).AddToBackStack(mainFragment.GetType().Name).Commit();
        }

        /// <summary>
        /// Overriding Finish makes the bottom slide-out apply on every close path, not just on
        /// back.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            // An enter animation of 0 means the screen revealed underneath gets no animation.
            OverridePendingTransition(0, Resource.Animation.slide_out_close_to_bottom);
        }
    }
}
