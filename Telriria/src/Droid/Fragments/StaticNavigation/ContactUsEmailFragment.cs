/*
 * Shows an e-mail contact form whose labels, hints and field visibility come from the view model,
 * with each input field bound both ways to view model properties. Validation flags from the view
 * model show or clear error text on the email and phone layouts, and ButtonEnabled drives the send
 * button. A send tap blocks further taps, records an analytics action and awaits the view model's
 * send. The view model answers through two events: one shows a network error dialog whose positive
 * button retries the send, and the other makes the button tappable again. The window's soft input
 * mode is switched on create and switched back on destroy.
 */
using System;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using GalaSoft.MvvmLight.Helpers;
using Android.Widget;
using Android.Support.V4.Content;
using Telriria.Droid.Helpers;
using Android.OS;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Support.V4.App;
using Android.App;
using Android.Content;
using Android.Views;
using SdkManager;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    /// <summary>
    /// E-mail contact form; it resizes the window for the soft keyboard while this fragment exists.
    /// </summary>
    public class ContactUsEmailFragment : BaseFragment<ContactUsEmailViewModel>
    {
  
        /// <summary>
        /// These view fields are null until OnViewCreated looks them up, so nothing may touch them
        /// earlier in the lifecycle.
        /// </summary>
        private TextView TitlePage;
        private TextView Subtitle;
        private TextView PersonalInformation;

        private TextView TellUs;
        private EditText name_et;
        private EditText surname_et;
        private EditText middle_name_et;


        private TextView CharactersLeft;
        private EditText numer_et;
        private EditText email_et;
        private EditText postal_code_et;
        private EditText comment_et;

        private TextInputLayout name_til;
        private TextInputLayout surname_til;
        private TextInputLayout middle_name_til;
        private TextInputLayout numer_til;
        private TextInputLayout email_til;
        private TextInputLayout postal_code_til;
        private TextInputLayout comment_til;

        private RadioButton left_cb;
        private RadioButton right_cb;
        private Button Submit;
        private RadioGroup radio_group;
        /// <summary>
        /// Holds the dialog from the latest network error; each new error builds and shows another
        /// dialog and overwrites this reference.
        /// </summary>
        private AlertDialog alert;

        protected override int LayoutResource => Resource.Layout.screen_contact_us_email;

        public static ContactUsEmailFragment NewInstance()
        {
            // The bundle is empty, so the screen takes all its content from the view model rather
            // than from arguments.
            return new ContactUsEmailFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // AdjustResize keeps the form fields above the keyboard; OnDestroy sets the window
            // back to AdjustPan.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // AdjustPan is set back on destroy, not on stop, so the resize mode stays while the
            // fragment sits on the back stack.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
        }

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one has
        /// to stay public.
        /// </summary>
        public ContactUsEmailFragment()
        {
        }

        /// <summary>
        /// Binds the form to the view model both ways; sending stays disabled until the view model
        /// finds every required field filled.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TitlePage = view.FindViewById<TextView>(Resource.Id.titlePage);
            Subtitle = view.FindViewById<TextView>(Resource.Id.subtitle);
            PersonalInformation = view.FindViewById<TextView>(Resource.Id.txt_personal_info_label);
            TellUs = view.FindViewById<TextView>(Resource.Id.title_comments);
            name_et = view.FindViewById<EditText>(Resource.Id.FirstName);
            surname_et = view.FindViewById<EditText>(Resource.Id.LastName);
            middle_name_et = view.FindViewById<EditText>(Resource.Id.contact_middle_name);
            CharactersLeft = view.FindViewById<TextView>(Resource.Id.contact_characters_left);
            numer_et = view.FindViewById<EditText>(Resource.Id.PhoneNumber);
            email_et = view.FindViewById<EditText>(Resource.Id.Email);
            postal_code_et = view.FindViewById<EditText>(Resource.Id.contact_postal_code);
            comment_et = view.FindViewById<EditText>(Resource.Id.etConfirmationComments);
            name_til = view.FindViewById<TextInputLayout>(Resource.Id.layoutEdtFirstName);
            surname_til = view.FindViewById<TextInputLayout>(Resource.Id.layoutEdtLastName);
            middle_name_til = view.FindViewById<TextInputLayout>(Resource.Id.contact_middle_name_layout);
            numer_til = view.FindViewById<TextInputLayout>(Resource.Id.layoutEdtPhoneNumber);
            email_til = view.FindViewById<TextInputLayout>(Resource.Id.layoutEdtEmail);
            postal_code_til = view.FindViewById<TextInputLayout>(Resource.Id.contact_postal_code_layout);
            comment_til = view.FindViewById<TextInputLayout>(Resource.Id.contact_comment_layout);
            radio_group = view.FindViewById<RadioGroup>(Resource.Id.contact_title_group);
            left_cb = view.FindViewById<RadioButton>(Resource.Id.contact_title_left);
            right_cb = view.FindViewById<RadioButton>(Resource.Id.contact_title_right);
            Submit = view.FindViewById<Button>(Resource.Id.contact_submit);

            // Labels and hints are copied once, not bound, so later changes to these view model
            // strings will not appear until the view is created again.
            TitlePage.Text = Vm.TitlePage;
            Subtitle.Text = Vm.Subtitle;
            PersonalInformation.Text = Vm.PersonalInfoText;
            TellUs.Text = Vm.TellUsString;
            left_cb.Text = Vm.TextCheckboxLeft;
            right_cb.Text = Vm.TextCheckboxRight;
            Submit.Text = Vm.ButtonSubmit;
            name_til.Hint = Vm.FirstNameHint;
            middle_name_til.Hint = Vm.MiddleNameHint;
            surname_til.Hint = Vm.LastNameHint;
            numer_til.Hint = Vm.PhoneNumberHint;
            email_til.Hint = Vm.EmailHint;
            postal_code_til.Hint = Vm.PostCodeHint;
            comment_til.Hint = Vm.MessageHint;
            // Both visibility flags are read only here; Gone removes the group or the middle name
            // layout from the layout as well as hiding it.
            radio_group.Visibility = Vm.PersonTitleVisibility ? ViewStates.Visible : ViewStates.Gone;
            middle_name_til.Visibility = Vm.MiddleNameVisibility ? ViewStates.Visible : ViewStates.Gone;

            // With TwoWay, typing updates the view model property, and setting the property from
            // code rewrites the field's text.
            this.AddBinding(() => Vm.FirstName, () => name_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.Middlename, () => middle_name_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastName, () => surname_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumber, () => numer_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.Email, () => email_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PostalCode, () => postal_code_et.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.Message, () => comment_et.Text, BindingMode.TwoWay);
            // Each radio button is bound to its own view model flag, so the view model sees two
            // booleans rather than one selected title.
            this.AddBinding(() => Vm.LeftCheckBoxSelected, () => left_cb.Checked, BindingMode.TwoWay);
            this.AddBinding(() => Vm.RightCheckBoxSelected, () => right_cb.Checked, BindingMode.TwoWay);
            this.AddBinding(() => Vm.CaractersLeft, () => CharactersLeft.Text, BindingMode.OneWay);
            // Enabled comes from the view model's validation, while Clickable is toggled by this
            // fragment around a send; a tap reaches Submit_Click only while both allow it.
            this.AddBinding(() => Vm.ButtonEnabled, () => Submit.Enabled, BindingMode.OneWay);
            // These bindings carry no target property; they only run the update method whenever
            // the flag changes.
            this.AddBinding(() => Vm.EmailErrorLabelHidden, BindingMode.OneWay).WhenSourceChanges(UpdateEmailError);
            this.AddBinding(() => Vm.PhoneNumberErrorLabelHidden, BindingMode.OneWay).WhenSourceChanges(UpdatePhoneNumberError);

            // The view model raises these events to reach the view: one on a network failure, the
            // other once a send can be tried again.
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;
            Vm.EnableConfirmButton += EnableSubmit;
            Submit.Click += Submit_Click;
        }

        private void PresentNetworkAlert(string title, string message)
        {
            
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // The positive button sends the form again through the same path as a Submit tap.
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                // Submit_Click ignores its sender and arguments, so passing null is enough for a
                // retry.
                Submit_Click(null, null);
            });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                // Dismisses the dialog saved below; by the time this button can be tapped, Show
                // has already stored it in the field.
                alert.Dismiss();
            });
            // The dialog is kept so the negative button can dismiss it.
            alert = builder.Show();
        }

        private async void Submit_Click(object sender, EventArgs e)
        {
            
            // Submit stays unclickable until EnableSubmit runs, which stops double sends while the
            // request is pending.
            Submit.Clickable = false;
            // Sent before the request is awaited, so the action is recorded even when the send
            // then fails.
            Vm.SendAnalyticsAction(NavigationDescriptor);
            // async void: an exception thrown by the send is not returned to any caller.
            await Vm.SendContactAsync(NavigationDescriptor);
        }

        private void UpdateEmailError()
        {
            // A null error clears the message shown on the TextInputLayout.
            email_til.Error = Vm.EmailErrorLabelHidden ? null : Vm.EmailErrorLabel;
        }

        private void UpdatePhoneNumberError()
        {
            // Mirrors UpdateEmailError: a hidden flag clears the error, otherwise the view model's
            // phone number message is shown.
            numer_til.Error = Vm.PhoneNumberErrorLabelHidden ? null : Vm.PhoneNumberErrorLabel;
        }

        private void EnableSubmit()
        {
            // Reached through the view model's EnableConfirmButton event, not from any tap on this
            // screen.
            Submit.Clickable = true;
        }
    }
}
