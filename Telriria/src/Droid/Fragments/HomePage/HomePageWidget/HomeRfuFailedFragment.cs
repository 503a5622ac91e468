/*
 * Shows a failure card whose title, description and button caption follow the view model through
 * one-way bindings. A tap on the button goes to Vm.ButtonAction, and every resume, including a
 * return from the background, sends a state track.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.ViewModels.HomePage.HomePageWidget;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.HomePage.HomePageWidget
{
    public class HomeRfuFailedFragment : BaseFragment<HomePageRfuFailedViewModel>
    {
        protected override int LayoutResource => Resource.Layout.fragment_home_rfu_failed;

        public static HomeRfuFailedFragment NewInstance()
        {
            return new HomeRfuFailedFragment();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var title = view.FindViewById<TextView>(Resource.Id.title);
            var description = view.FindViewById<TextView>(Resource.Id.description);
            var button = view.FindViewById<Button>(Resource.Id.buttonReset);

            // One-way bindings refresh the labels whenever the view model raises a change for
            // these properties.
            this.AddBinding(() => Vm.RfuFailedTitle, title, () => title.Text, BindingMode.OneWay);
            this.AddBinding(() => Vm.RfuFailedDescription, description, () => description.Text, BindingMode.OneWay);
            this.AddBinding(() => Vm.ButtonResetTitle, button, () => button.Text, BindingMode.OneWay);

            button.Click += (sender, e) =>
            {
                Vm.ButtonAction();
            };
        }

        public override void OnResume()
        {
            base.OnResume();
            Vm.TrackState();			
        }
    }
}
