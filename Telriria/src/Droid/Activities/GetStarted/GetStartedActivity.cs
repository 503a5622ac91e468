/*
 * Hosts the get-started flow. On creation it places a new GetStartedMainFragment into the layout's
 * home_fragment container, after BaseActivity has done its shared setup.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using Android.Support.V4.App;

namespace Telriria.Droid.Activities.GetStarted
{
    [Activity(Label = "GetStartedActivity", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GetStartedActivity : BaseActivity<MyBaseViewModel>
    {
        protected override int LayoutResource => Resource.Layout.activity_get_started;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var mainFragment = GetStartedMainFragment.NewInstance();

            var transaction = SupportFragmentManager.BeginTransaction();
            // The fragment's type name is used as both its tag and its back stack entry name, so
            // it can be found by tag or popped by that name.
            transaction.Replace(Resource.Id.home_fragment, mainFragment, mainFragment.GetType().Name).AddToBackStack(mainFragment.GetType().Name).Commit();
        }
    }
}
