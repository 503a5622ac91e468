/*
 * Shows a modal rate-the-app dialog driven by a RatingAppViewModel. Its title, description and
 * button texts come from the view model. The close, yes and no buttons each call their view model
 * action and then dismiss the dialog. The view model's contact-us event is forwarded to this
 * dialog's own GoToContactUS event.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.OS;
using Telriria.Droid.Fragments.CustomDialog;
using Telriria.Droid.Base;
using Telriria.ViewModels.HomePage;
using Telriria.NavigationModel;

namespace Telriria.Droid.Fragments.Main
{
    public class PopUpRateAppDialog : CustomDialogFragmentSkip<RatingAppViewModel>
    {

        public event Action GoToContactUS;

        public PopUpRateAppDialog(BaseMainFragment parentMainFragment) : base(parentMainFragment)
        {
            
        }

        /// <summary>
        /// Public parameterless constructor, which Android needs to recreate the dialog fragment.
        /// </summary>
        public PopUpRateAppDialog() { }

        public override int LayoutId => Resource.Layout.PopUpRateApp;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Back presses and taps outside the dialog do not close it, so it only closes through
            // one of the three buttons.
            Cancelable = false;

            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            title = view.FindViewById<TextView>(Resource.Id.title);
            text = view.FindViewById<TextView>(Resource.Id.desc);
            close_btn = view.FindViewById<ImageButton>(Resource.Id.close);
            yes_btn = view.FindViewById<Button>(Resource.Id.yes);
            no_btn = view.FindViewById<Button>(Resource.Id.no);


            title.Text = vm.TitleString;
            text.Text = vm.SubtitleString;
            yes_btn.Text = vm.OkButtontext;
            no_btn.Text = vm.KoButtontext;
            close_btn.Visibility = ViewStates.Visible;
            // This adds the handlers that are subscribed to GoToContactUS at this moment. Handlers
            // subscribed later are not forwarded, so callers must subscribe before the view is
            // created.
            vm.GoToContactUS += GoToContactUS;
            close_btn.Click += (sender, e) => { vm.CloseRatingPopup(); Dismiss();  };
            yes_btn.Click += (sender, e) =>  { vm.EnjoyingAction(); Dismiss(); };
            no_btn.Click += (sender, e) => {vm.NotEnjoyingAction(); Dismiss(); };
 


        }
        /// <summary>
        /// Left empty on purpose, so the base class's window attribute setup does not run for this
        /// dialog.
        /// </summary>
        protected override void ManageWindowsAttribute()
        {
        }
        
        public override NavigationDescriptor CurrentNavigationState()
        {
            return vm.navigationDescriptor;
        }
    }
}
