/*
 * Shows the home page for the forbidden state: it starts the shared warning view model in Disabled
 * mode and fills the introductory text from a label looked up by key.
 */
using Android.OS;
using Android.Views;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.Home
{

    public class HomeForbiddenFragment : BaseFragment<WarningViewModel>
    {
        protected override int LayoutResource => Resource.Layout.layoutForbiddenHome;

        public static HomeForbiddenFragment NewInstance() => new HomeForbiddenFragment { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Vm.Init(TypeWarning.Disabled);
            TextView descrpition = view.FindViewById<TextView>(Resource.Id.title_introductory);
            // Set directly rather than bound, so the text stays as first read and doesn't follow
            // later label changes.
            descrpition.TextFormatted = HtmlToTextConverter(App.LabelProvider.Get("CP_04"));
        }
    }
}
