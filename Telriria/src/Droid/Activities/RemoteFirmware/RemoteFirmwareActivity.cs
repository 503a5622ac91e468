/*
 * Hosts RemoteFirmwareMainFragment for a navigation key given through GetIntent, defaulting to
 * "remote_firmware_update_please_wait". The fragment is not added to the back stack. Back presses
 * go to the fragment while it fills home_fragment, so the fragment decides what back does.
 * Finishing slides the screen out to the bottom.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using Fragment = Android.Support.V4.App.Fragment;

namespace Telriria.Droid.Activities.RemoteFirmware
{
    [Activity(Label = "RemoteFirmwareActivity", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class RemoteFirmwareActivity : BaseActivity<MyBaseViewModel>
    {
        protected override int LayoutResource => Resource.Layout.activity_remote_firmware;

        private static readonly string KEY_GO_NAVIGATION = "keyGoNavigation";

        /// <summary>
        /// Wraps the key in its own Bundle and copies that into the intent's extras. OnCreate reads
        /// it back from Intent.Extras under the same key.
        /// </summary>
        public static Intent GetIntent(Context context, string keyGoNavigation)
        {
            var fragment = new Intent(context, typeof(RemoteFirmwareActivity));
            var extras = new Bundle();
            extras.PutString(KEY_GO_NAVIGATION, keyGoNavigation);
            fragment.PutExtras(extras);
            return fragment;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            string keyGoNavigation = Intent.Extras?.GetString(KEY_GO_NAVIGATION) ?? "remote_firmware_update_please_wait";

            var mainFragment = RemoteFirmwareMainFragment.NewInstance(keyGoNavigation);

            var transaction = SupportFragmentManager.BeginTransaction();
            // The transaction is committed without AddToBackStack, so this fragment is the
            // container's root rather than a poppable entry.
            transaction.Replace(Resource.Id.home_fragment, mainFragment, mainFragment.GetType().Name).Commit();
        }

        public override void OnBackPressed()
        {
            // If the container holds another fragment type, or nothing, the activity finishes.
            // Otherwise the fragment's own OnBackPressed handles the press.
            if (!(SupportFragmentManager.FindFragmentById(Resource.Id.home_fragment) is RemoteFirmwareMainFragment currentFragment))
            {
                Finish();
            }
            else
            {

                currentFragment.OnBackPressed();
            }
        }

        public override void OpenModal(Fragment fragment, bool usePushAnimation = false)
        {
            base.OpenModal(fragment, usePushAnimation);
        }

        public override void Finish()
        {
            base.Finish();
            OverridePendingTransition(0, Resource.Animation.slide_out_close_to_bottom);
        }
    }
}
