/*
 * Shows one warning screen whose kind comes from the "key" integer extra, defaulting to 0 when
 * absent, by adding a WarningFragment to the warning container with a bottom-to-top animation.
 * Back finishes the activity at once instead of popping the fragment. Configuration-change and
 * modal-opening overrides have empty bodies, so neither base behaviour runs here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Content.PM;
using Telriria.Droid.Fragments.Home;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Support.V4.App;

using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Widget;


namespace Telriria.Droid.Activities
{
    [Activity(Label = "WarningActivity", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class WarningActivity : BaseActivity<MyBaseViewModel>
    {

        protected override int LayoutResource => Resource.Layout.activity_warning;

        private TextView Description;
        private TextView PageTitle;
        private Button Button;
        private ImageView Image;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Android.Content.Intent intent = Intent;
            int id = intent.GetIntExtra("key", 0);
            var type = (TypeWarning)id;

            // The raw integer is passed to the fragment, not the cast TypeWarning value.
            var toSend = WarningFragment.NewInstance(id);
            var tx = SupportFragmentManager.BeginTransaction();
            tx.SetCustomAnimations(Resource.Animation.bottom_to_top, Resource.Animation.top_to_bottom, Resource.Animation.top_to_bottom, Resource.Animation.bottom_to_top)
                .Add(Resource.Id.fragmentWarning, toSend, toSend.GetType().Name)
                .AddToBackStack(toSend.GetType().Name)
                .Commit();
        }

        protected override void App_AppConfigurationDidChange()
        {
           
        }

        public override void OnBackPressed()
        {
            Finish();
        }

        public override void OpenModal(Android.Support.V4.App.Fragment fragment, bool usePushAnimation = false)
        {
            
        }
    }
}
