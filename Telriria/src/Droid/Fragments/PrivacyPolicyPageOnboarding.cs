/*
 * Shows the privacy-policy consent page during onboarding and from other hosts. Three checkboxes
 * are bound two-way to the view model's accepted flags. Only the first flag enables the accept
 * button, whose click runs the view model's ButtonPushed command. Show and hide buttons switch
 * between a partial and a full copy of the same body text. The view model raises
 * PresentRevokePopUp to open a confirm dialog and GoToNextPageAndroid to navigate, and the route
 * depends on which activity hosts the page. Detaching clears the shared PrivacyPolicyIsShowing
 * flag.
 */
using System;
using Telriria.Droid.Activities;
using Telriria.Droid.Activities.PrivacyPolicy;
using Telriria.Droid.Activities.RemoteFirmware;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.Main;
using Telriria.Droid.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PrivacyPolicyPageOnboarding : BaseFragment<PrivacyPolicyViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        protected override int LayoutResource => Resource.Layout.PrivacyPolicyPageOnboarding;

        TextView TitleTextView;
        LinearLayout ContainerOptionalCheckbox;
        TextView TextTextView1;
        TextView TextTextView2;
        TextView ShowPolicyTextView;
        TextView HidePolicyTextView;
        Button AcceptButton1;
        CheckBox CheckBox1;
        CheckBox CheckBox2;
        CheckBox CheckBox3;
        Button ShowPolicyButton;
        Button HidePolicyButton;
        LinearLayout LinearLayoutPartialText;
        LinearLayout LinearLayoutFullText;
        ImageView animatedImage;
        ScrollView PartialTextScrollView;

        FramesSequenceAnimation framesSequenceAnimation;

        AlertDialog alert;

        public static PrivacyPolicyPageOnboarding NewInstance()
        {
            return new PrivacyPolicyPageOnboarding
            {
                Arguments = new Bundle()
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Marks every touch on the root view as handled, so touches on empty areas of this
            // layout are consumed here and not passed on.
            view.Touch += (sender, e) =>
                {
                    e.Handled = true;
                };

            // Initialises the view model before any binding reads its texts, flags and AnimDesc.
            Vm.Init();

            CheckBox1 = view.FindViewById<CheckBox>(Resource.Id.Checkbox1);
            CheckBox2 = view.FindViewById<CheckBox>(Resource.Id.Checkbox2);
            CheckBox3 = view.FindViewById<CheckBox>(Resource.Id.Checkbox3);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            ContainerOptionalCheckbox = view.FindViewById<LinearLayout>(Resource.Id.ContainerOptionalCheckbox);
            ShowPolicyTextView = view.FindViewById<TextView>(Resource.Id.ShowPolicyTextView);
            HidePolicyTextView = view.FindViewById<TextView>(Resource.Id.HidePolicyTextView);
            AcceptButton1 = view.FindViewById<Button>(Resource.Id.AcceptButton1);
            TextTextView1 = view.FindViewById<TextView>(Resource.Id.TextTextView1);
            TextTextView2 = view.FindViewById<TextView>(Resource.Id.TextTextView2);
            ShowPolicyButton = view.FindViewById<Button>(Resource.Id.ShowPolicyButton);
            HidePolicyButton = view.FindViewById<Button>(Resource.Id.HidePolicyButton);
            LinearLayoutPartialText = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutPartialText);
            LinearLayoutFullText = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutFullText);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.HeaderImageView);

            // The accept button's click goes straight to the view model command, not to a handler
            // in this class.
            AcceptButton1.SetCommand("Click", Vm.ButtonPushed);

            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.BodyText, () => TextTextView1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            // Both text views show the same BodyText, so the partial and full panels always carry
            // identical content.
            this.AddBinding(() => Vm.BodyText, () => TextTextView2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ShowMoreBtnTxt, () => ShowPolicyTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ShowLessBtnTxt, () => HidePolicyTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ActionButtonText, () => AcceptButton1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.FirstFieldText, () => CheckBox1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SecondFieldText, () => CheckBox2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ThirdFieldText, () => CheckBox3.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // Only the first checkbox gates the accept button. The second and third flags are
            // bound but never affect Enabled.
            this.AddBinding(() => Vm.FirstFieldAccepted, () => AcceptButton1.Enabled, BindingMode.OneWay, false, false);
            this.AddBinding(() => Vm.FirstFieldAccepted, () => CheckBox1.Checked, BindingMode.TwoWay, false, false);
            this.AddBinding(() => Vm.SecondFieldAccepted, () => CheckBox2.Checked, BindingMode.TwoWay, false, false);
            this.AddBinding(() => Vm.ThirdFieldAccepted, () => CheckBox3.Checked, BindingMode.TwoWay, false, false);

            // The converter inverts the flag: when only mandatory consent is asked, the optional
            // checkbox container is hidden.
            this.AddBinding(() => Vm.OnlyMandatoryFlag, () => ContainerOptionalCheckbox.Visibility, BindingMode.OneWay).ConvertSourceToTarget(InvertedBoolToVisibilityConverter);
            TextTextView1.MakeLinksClickable();
            TextTextView2.MakeLinksClickable(null, false);

            ShowPolicyButton.Click += ShowPolicyButton_Click;
            HidePolicyButton.Click += HidePolicyButton_Click;

            // Starts collapsed: the partial panel is visible and the full panel is gone until
            // ShowPolicyButton is tapped.
            LinearLayoutPartialText.Visibility = ViewStates.Visible;
            LinearLayoutFullText.Visibility = ViewStates.Gone;

            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.AnimDesc);
            if (Vm.AnimDesc.AnimationRepeatCount == 0)
            {
                framesSequenceAnimation.SetOneShot(false);
            }
            else
            {
                framesSequenceAnimation.SetOneShot(true);
            }

            // NewInstance supplies an empty bundle, so NoAnimation is false unless a caller adds
            // it. When it is true, the header image is hidden and the animation, though created,
            // is never started.
            if (Arguments != null && Arguments.GetBoolean("NoAnimation") == true)
            {
                animatedImage.Visibility = ViewStates.Gone;
            }
            else
                framesSequenceAnimation.start();

            // These view model events drive the dialog and the navigation after acceptance.
            Vm.PresentRevokePopUp += Vm_PresentPopUp;
            Vm.GoToNextPageAndroid += Vm_GoToNextPage;
        }

        void PresentAlert(string title, string message)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Context);
            alert.SetTitle(title);
            alert.SetMessage(message);

            alert.SetNegativeButton(Vm.PopUpCancelButtonTitle, (sender, e) => { cancelAction(); });
            alert.SetPositiveButton(Vm.PopUpButtonConfirmTitle, (sender, e) => { confirmAction(); });
            this.alert = alert.Show();
        }

        /// <summary>
        /// Both branches pop with a null tag. The "privacy_policy_change" navigation happens only
        /// when the view model and its NavigationViewModel exist.
        /// </summary>
        void confirmAction()
        {
            if (Vm != null && Vm.NavigationViewModel != null)
            {
                Vm.GoTo("privacy_policy_change");
                Pop(null, 0, true);
            }
            else
            {
                Pop(null, 0, true);
            }
        }

        /// <summary>
        /// Dismisses the dialog stored by PresentAlert, which is the most recently shown one.
        /// </summary>
        void cancelAction()
        {
            alert.Dismiss();
        }

        private void ShowPolicyButton_Click(object sender, EventArgs e)
        {
            LinearLayoutPartialText.Visibility = ViewStates.Gone;
            LinearLayoutFullText.Visibility = ViewStates.Visible;
        }

        private void HidePolicyButton_Click(object sender, EventArgs e)
        {
            LinearLayoutPartialText.Visibility = ViewStates.Visible;
            // Resets the full panel's scroll offset to the top before hiding it, so opening it
            // again starts at the beginning.
            LinearLayoutFullText.ScrollTo(0, 0);
            LinearLayoutFullText.Visibility = ViewStates.Gone;
        }

        public void AnimationStopped()
        {

        }

        void Vm_PresentPopUp()
        {
            PresentAlert(Vm.PopUpTitle, Vm.PopUpMandatoryMessage);
        }

        /// <summary>
        /// Chooses the route by host activity. Under HomeActivity, it pops to WhatsNewFragment if
        /// present, otherwise opens settings when the destination is "PrivacyPolicyFromSettings",
        /// otherwise pops to HomeMainFragment, otherwise pops the top entry, and in every case
        /// shows the bottom navigation. Under PrivacyPolicyActivity or MultiCountryActivity it
        /// starts the next activity and finishes the current one. Any other host leaves the page as
        /// it is.
        /// </summary>
        void Vm_GoToNextPage()
        {
            if (Activity is HomeActivity)
            {
                if (FragmentManager.FindFragmentByTag(nameof(WhatsNewFragment)) != null)
                {
                    Pop(nameof(WhatsNewFragment), 0, true);
                }
                else if (NavigationDescriptor?.Destination == "PrivacyPolicyFromSettings")
                {
                    (Activity as HomeActivity).OpenPage(SettingsMainFragment.NewInstance());
                }
                else if (FragmentManager.FindFragmentByTag(nameof(HomeMainFragment)) != null)
                {
                    Pop(nameof(HomeMainFragment), 0, true);
                }
                else
                {
                    Pop(null, 0, true);
                }

                (Activity as HomeActivity).bottomNavigationView.Visibility = ViewStates.Visible;
            }
            else if (Activity is PrivacyPolicyActivity)
            {
                var intent = new Intent(Activity, typeof(HomeActivity));

                // ClearTop with SingleTop reuses an existing HomeActivity in the task and clears
                // the activities above it, instead of stacking a new instance.
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                StartActivity(intent);
                Activity.Finish();
            }
            else if (Activity is MultiCountryActivity)
            {
                var intent = new Intent(Activity, typeof(PairingActivity));
                Activity.StartActivity(intent);
                Activity.Finish();
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // Clears the static showing flag whenever the fragment leaves its activity, whatever
            // route caused it.
            PrivacyPolicyGroup.PrivacyPolicyIsShowing = false;
        }

        public override bool OnBackPressed()
        {
            // When the close button is hidden, back finishes the whole host activity instead of
            // popping this fragment.
            if (Vm.IsCloseButtonHidden == true)
            {
                Activity?.Finish();
                return true;
            }

            return base.OnBackPressed();
        }
    }
}
