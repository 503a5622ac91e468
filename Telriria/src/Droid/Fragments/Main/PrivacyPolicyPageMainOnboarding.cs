/*
 * Shows the privacy policy reached from settings as a modal page, with the fragment's toolbar
 * hidden and navigation sent to that page.
 */
using Telriria.Droid.Base;
using Telriria.NavigationModel;
using Android.OS;
using Android.Views;

namespace Telriria.Droid.Fragments.Main
{
    public class PrivacyPolicyPageMainOnboarding : BaseHomeModalMainFragment
    {
        public PrivacyPolicyPageMainOnboarding()
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            view.FindViewById(Resource.Id.toolbarHome).Visibility = ViewStates.Gone;
            Vm.GoTo("PrivacyPolicyFromSettings");
        }
    }
}
