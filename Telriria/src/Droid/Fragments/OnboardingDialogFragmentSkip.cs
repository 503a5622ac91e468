/*
 * Adapts the generic skip dialog to onboarding. It marks the view model as being on the skip alert
 * and fills the dialog's title, text and two buttons from the view model. The close and button
 * clicks are routed to view model commands, and the view model closes the dialog by raising
 * DismissRequest.
 */
using Telriria.ViewModels;
using Telriria.Droid.Base;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Fragments.CustomDialog;

namespace Telriria.Droid.Fragments
{
    public class OnboardingDialogFragmentSkip : CustomDialogFragmentSkip<OnboardingViewModel>
    {
        public OnboardingDialogFragmentSkip(BaseMainFragment parentMainFragment) : base(parentMainFragment) { }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            vm.Onboarding_PageType = Onboarding_PageType.SkipAlert;
            base.OnViewCreated(view, savedInstanceState);
            
            // Removing the handler before adding it keeps exactly one subscription, even if the
            // view is created again for the same view model.
            vm.DismissRequest -= DismissPage;
            vm.DismissRequest += DismissPage;

            this.title.Text = vm.TitleString;
            this.text.Text = vm.TextString;
            this.no_btn.Text = vm.ButtonTextString; 
            this.yes_btn.Text = vm.Button2TextString;

            close_btn.Visibility = Android.Views.ViewStates.Visible;
            close_btn.SetCommand("Click", vm.CloseTapped);
            no_btn.SetCommand("Click", vm.YesButtonTapped);
            yes_btn.SetCommand("Click", vm.NoButtonTapped);
        }

        private void DismissPage()
        {
            Dismiss();
        }
    }
}
