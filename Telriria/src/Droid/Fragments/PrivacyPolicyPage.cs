/*
 * Presents the privacy policy consent page. After Init it binds a title, the body text, show-more
 * and show-less labels, and three consent fields (title, text and button label) from
 * PrivacyPolicyViewModel. It paints each consent button as selected or not from its accepted flag.
 * The first button runs the view model's ButtonPushed command, while the other two go through
 * optionalButtonPressed; the view model answers through events that open confirm dialogs or a
 * toast. Confirming a dialog toggles or revokes consent in the view model and repaints the
 * matching button. Every dialog is kept in the single alert field, which the cancel, confirm and
 * back handlers dismiss.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using LogTracker;
using Java.Lang;
using System;

namespace Telriria.Droid.Fragments
{
    public class PrivacyPolicyPage : BaseFragment<PrivacyPolicyViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {


        Android.Widget.TextView TitleTextView;
        Android.Widget.TextView TextTextView1;
        Android.Widget.TextView TextTextView2;
        Android.Widget.TextView ShowPolicyTextView;
        Android.Widget.TextView HidePolicyTextView;
        
        Android.Widget.Button AcceptButton1;
        Android.Widget.Button AcceptButton2;
        Android.Widget.Button AcceptButton3;
        Android.Widget.TextView TextViewFirstButton;
        Android.Widget.TextView TextViewSecondButton;
        Android.Widget.TextView TextViewTirthButton;
        Android.Widget.TextView TitleTextViewFirstButton;
        Android.Widget.TextView TitleTextViewSecondButton;
        Android.Widget.TextView TitleTextViewTirthButton;

        Android.Widget.Button ShowPolicyButton;
        Android.Widget.Button HidePolicyButton;

        Android.Widget.LinearLayout LinearLayoutPartialText;
        Android.Widget.ScrollView LinearLayoutFullText;
        Android.Widget.LinearLayout ContainerOptionalCheckbox;
        Android.Widget.ScrollView PartialTextScrollView;

        FramesSequenceAnimation framesSequenceAnimation;
        /// <summary>
        /// Holds the most recently shown dialog. Each pop-up overwrites it, so cancel, confirm and
        /// back only reach the latest one, and it stays null until a dialog has been shown.
        /// </summary>
        AlertDialog alert;

        protected override int LayoutResource => Resource.Layout.fragment_PrivacyPolicyPage;

        public static PrivacyPolicyPage NewInstance()
        {
            return new PrivacyPolicyPage()
            {
                Arguments = new Bundle()
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Vm.Init();
            
            // Marks every touch that reaches the root view as handled, so the touch is consumed
            // here instead of being passed on.
            view.Touch += (object sender, View.TouchEventArgs e) =>
            {
                e.Handled = true;
            };
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleText);
            TextTextView1 = view.FindViewById<TextView>(Resource.Id.TextView1);
            TextTextView2 = view.FindViewById<TextView>(Resource.Id.TextView2);
            TitleTextViewFirstButton = view.FindViewById<TextView>(Resource.Id.FirstPolicyTitle);
            TitleTextViewSecondButton = view.FindViewById<TextView>(Resource.Id.SecondPolicyTitle);
            TitleTextViewTirthButton = view.FindViewById<TextView>(Resource.Id.TirdPolicyTitle);
            TextViewFirstButton = view.FindViewById<TextView>(Resource.Id.FirstPolicyText);
            TextViewSecondButton = view.FindViewById<TextView>(Resource.Id.SecondPolicyText);
            TextViewTirthButton = view.FindViewById<TextView>(Resource.Id.TirdPolicyText);
            ShowPolicyTextView = view.FindViewById<TextView>(Resource.Id.ShowPolicyTextView);
            HidePolicyTextView = view.FindViewById<TextView>(Resource.Id.HidePolicyTextView);
            AcceptButton1 = view.FindViewById<Button>(Resource.Id.AcceptButton1);
            AcceptButton2 = view.FindViewById<Button>(Resource.Id.AcceptButton2);
            AcceptButton3 = view.FindViewById<Button>(Resource.Id.AcceptButton3);

            ShowPolicyButton = view.FindViewById<Button>(Resource.Id.ShowPolicyButton);
            HidePolicyButton = view.FindViewById<Button>(Resource.Id.HidePolicyButton);

            LinearLayoutPartialText = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutPartialText);
            LinearLayoutFullText = view.FindViewById<ScrollView>(Resource.Id.LinearLayoutFullText);
            ContainerOptionalCheckbox = view.FindViewById<LinearLayout>(Resource.Id.ContainerOptionalCheckbox);

            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.BodyText, () => TextTextView1.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            // The same BodyText is bound to both body text views, so the two always carry the same
            // content.
            this.AddBinding(() => Vm.BodyText, () => TextTextView2.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ShowMoreBtnTxt, () => ShowPolicyTextView.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ShowLessBtnTxt, () => HidePolicyTextView.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ActionButtonText, () => AcceptButton1.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.SecondFieldButtonText, () => AcceptButton2.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ThirdFieldButtonText, () => AcceptButton3.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.FirstFieldTitle, () => TitleTextViewFirstButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.SecondFieldTitle, () => TitleTextViewSecondButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ThirdFieldTitle, () => TitleTextViewTirthButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.FirstFieldText, () => TextViewFirstButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.SecondFieldText, () => TextViewSecondButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ThirdFieldText, () => TextViewTirthButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            // The optional-consent container's visibility follows OnlyMandatoryFlag through
            // InvertedBoolToVisibilityConverter rather than being set directly.
            this.AddBinding(() => Vm.OnlyMandatoryFlag, () => ContainerOptionalCheckbox.Visibility, BindingMode.OneWay)
                .ConvertSourceToTarget(InvertedBoolToVisibilityConverter);

            TextTextView1.MakeLinksClickable();
            TextTextView2.MakeLinksClickable();

            AcceptButton1.SetCommand(Vm.ButtonPushed);
            AcceptButton2.Click += SecondButtonpressed;
            AcceptButton3.Click += TirdButtonpressed;

            ShowPolicyButton.Click += ShowPolicyButton_Click;
            HidePolicyButton.Click += HidePolicyButton_Click;

            // The page starts with the partial text shown and the full text hidden;
            // ShowPolicyButton_Click and HidePolicyButton_Click swap the two.
            LinearLayoutPartialText.Visibility = ViewStates.Visible;
            LinearLayoutFullText.Visibility = ViewStates.Gone;
            

            Vm.PresentRevokePopUp += Vm_PresentRevokePopUp;
            Vm.SecondPresentPopUp += SecondPresentPopUp;
            Vm.ThirdPresentPopUp += ThirdPresentPopUp;
            Vm.ShowToast += ShowToast;

            // The three consent buttons are not bound, so their first paint comes from the view
            // model's accepted flags here, and later paints follow every press or confirm.
            CheckPoliciButton(AcceptButton1, Vm.FirstFieldAccepted);
            CheckPoliciButton(AcceptButton2, Vm.SecondFieldAccepted);
            CheckPoliciButton(AcceptButton3, Vm.ThirdFieldAccepted);
           
        }

        /// <summary>
        /// Needs the parent fragment to implement IToastHandlerHolder; if there is no parent or it
        /// does not implement it, the message is not shown.
        /// </summary>
        void ShowToast()
        {
            var toastViewFragment = ParentFragment as IToastHandlerHolder;
            toastViewFragment?.ShowToast(Vm.ToastMessage);
        }

        /// <summary>
        /// The view model handles the press first, then the button is repainted from
        /// ThirdFieldAccepted as it stands after that call.
        /// </summary>
        void TirdButtonpressed(object sender, EventArgs e)
        {
            Vm.optionalButtonPressed(ButtonPressed.Third);
            CheckPoliciButton(AcceptButton3, Vm.ThirdFieldAccepted);
        }

        void SecondButtonpressed(object sender, EventArgs e)
        {
            Vm.optionalButtonPressed(ButtonPressed.Second);
            CheckPoliciButton(AcceptButton2, Vm.SecondFieldAccepted);
        }

        /// <summary>
        /// Confirm dialog for the second optional consent. Cancel only dismisses it, while confirm
        /// flips SecondFieldAccepted, saves with field number 2 and repaints the second button; for
        /// example, true becomes false and the button returns to the blue unselected style.
        /// </summary>
        void SecondPresentPopUp()
        {
            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(Vm.PopUpTitle);
            builder.SetMessage(Vm.PopUpOptionaSecondFieldlMessage);

            builder.SetNegativeButton(Vm.PopUpCancelButtonTitle, (sender, e) =>
            {
                cancelAction();
            });

            builder.SetPositiveButton(Vm.PopUpButtonConfirmTitle, (sender, e) =>
            {
                alert.Dismiss();
                Vm.SecondFieldAccepted = !Vm.SecondFieldAccepted;
                Vm.SaveOptionalData(2);
                CheckPoliciButton(AcceptButton2, Vm.SecondFieldAccepted);
            });

            alert = builder.Show();
        }
        
        /// <summary>
        /// Same flow as SecondPresentPopUp for the third consent, saving with field number 3 and
        /// repainting the third button.
        /// </summary>
        void ThirdPresentPopUp()
        {
            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(Vm.PopUpTitle);
            builder.SetMessage(Vm.PopUpOptionalThirdFieldMessage);

            builder.SetNegativeButton(Vm.PopUpCancelButtonTitle, (sender, e) =>
            {
                cancelAction();
            });

            builder.SetPositiveButton(Vm.PopUpButtonConfirmTitle, (sender, e) =>
            {
                alert.Dismiss();
                Vm.ThirdFieldAccepted = !Vm.ThirdFieldAccepted;
                Vm.SaveOptionalData(3);
                CheckPoliciButton(AcceptButton3, Vm.ThirdFieldAccepted);
            });

            alert = builder.Show();
        }

        /// <summary>
        /// Maps a consent flag to a style: true gives the selected drawable with white text, false
        /// gives the plain drawable with blue text.
        /// </summary>
        void CheckPoliciButton(Android.Widget.Button button, bool privacy)
        {
            if (privacy)
            {
                button.Background = Resources.GetDrawable(Resource.Drawable.RoundedSelectedPolicyControll);
                button.SetTextColor(Resources.GetColor(Resource.Color.color_white));
            }
            else
            {
                button.Background = Resources.GetDrawable(Resource.Drawable.RoundedPolicyControll);
                button.SetTextColor(Resources.GetColor(Resource.Color.color_blue));
            }
        }

        /// <summary>
        /// Confirm dialog used for revoking the mandatory consent; confirm runs
        /// confirmActionMondatory and cancel only dismisses the dialog.
        /// </summary>
        void PresentAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(title);
            builder.SetMessage(message);

            builder.SetNegativeButton(Vm.PopUpCancelButtonTitle, (sender, e) =>
            {
                cancelAction();
            });

            builder.SetPositiveButton(Vm.PopUpButtonConfirmTitle, (sender, e) =>
            {
                confirmActionMondatory();
            });

            alert = builder.Show();

        }

        /// <summary>
        /// Revokes the mandatory consent in this order: clear FirstFieldAccepted, let the view
        /// model react to the revocation, then push the "privacy_policy_change" destination with an
        /// empty third argument.
        /// </summary>
        private void confirmActionMondatory()
        {
            Vm.FirstFieldAccepted = false;
            Vm.OnMandatoryPrivacyPolicyRevoked();
            Vm.GoTo("privacy_policy_change", NavigationType.Push, "");
        }

        private void cancelAction()
        {
            alert.Dismiss();
        }

        void ShowPolicyButton_Click(object sender, EventArgs e)
        {
            LinearLayoutPartialText.Visibility = ViewStates.Gone;
            LinearLayoutFullText.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Scrolls the full text back to the top before hiding it, so the next
        /// ShowPolicyButton_Click shows it from the start.
        /// </summary>
        void HidePolicyButton_Click(object sender, EventArgs e)
        {
            LinearLayoutPartialText.Visibility = ViewStates.Visible;
            LinearLayoutFullText.ScrollTo(0, 0);
            LinearLayoutFullText.Visibility = ViewStates.Gone;
        }

        public void AnimationStopped()
        {
        }

        void Vm_PresentRevokePopUp()
        {
            PresentAlert(Vm.PopUpTitle, Vm.PopUpMandatoryMessage);
        }

        /// <summary>
        /// Clears the shared static PrivacyPolicyGroup.PrivacyPolicyIsShowing flag when the
        /// fragment detaches, so other code that reads it sees the page as no longer showing.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            PrivacyPolicyGroup.PrivacyPolicyIsShowing = false;
        }

        /// <summary>
        /// Dismisses any stored dialog before the base back handling runs, and reports the press as
        /// handled whatever the base returns.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (alert != null)
            {
                alert.Dismiss();
            }
            
            base.OnBackPressed();
            return true;
        }

    }
}
