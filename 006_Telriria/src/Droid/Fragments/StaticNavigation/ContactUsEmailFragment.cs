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
        private AlertDialog alert;

        protected override int LayoutResource => Resource.Layout.screen_contact_us_email;

        public static ContactUsEmailFragment NewInstance()
        {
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

        public ContactUsEmailFragment()
        {
        }

        private void PresentNetworkAlert(string title, string message)
        {
            
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // The positive button sends the form again through the same path as a Submit tap.
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                Submit_Click(null, null);
            });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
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
            numer_til.Error = Vm.PhoneNumberErrorLabelHidden ? null : Vm.PhoneNumberErrorLabel;
        }

        private void EnableSubmit()
        {
            Submit.Clickable = true;
        }
    }
}
