/*
 * Collects a visitor's first name, last name, email, confirmation email and phone number during
 * appointment booking, and keeps them in sync with a BookAppointmentPersonalDetailViewModel
 * through MvvmLight bindings. Each field has a boolean flag and an error text; the flag is true
 * when the error is hidden and false when the TextInputLayout should show the text. Those flags
 * are driven both by the view model's "hidden" properties and by local text-change and focus
 * handlers. The continue button runs the view model's command, and when the view model raises
 * OnCallCompleted the fragment picks the next screen from the shared AppointmentFlow state and
 * OnLineBookingStatus. A network failure shows a dialog whose positive button runs the same
 * command again.
 */
using System;
using Telriria.Helpers;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Telriria.ViewModels;
using Android.App;
using Android.Support.Design.Widget;
using Telriria.Droid.Helpers;
using Android.Support.V7.Widget;
using Android.Text.Method;
using Telriria.Models;
using Telriria.ViewModels.Base;
using GalaSoft.MvvmLight.Helpers;
using Android.Net;
using Android.Views.InputMethods;
using Telriria.Droid.Base;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Text.Style;
using Android.Util;
using Xamarin.Essentials;
using Application = Android.App.Application;
using SQLite;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// Views are looked up and bindings wired in OnViewCreated, so every view field stays null
    /// until then. The error setters further down touch those views and must not run before it.
    /// </summary>
    public class PersonalDetailsFragmentBookAppointment : BaseFragment<BookAppointmentPersonalDetailViewModel>
    {
        /// <summary>
        /// These wrap the edit texts and show the hint text and the red error text below each
        /// field.
        /// </summary>
        private TextInputLayout layoutEdtFirstName;
        private TextInputLayout layoutEdtLastName;
        private TextInputLayout layoutEdtEmail;
        private TextInputLayout layoutEdtConfirmEmail;
        private TextInputLayout layoutEdtPhoneNumber;
        
        private TextView titlePersonalDetail;
        private TextView privacyPolicy;
        //Name Variable
        private EditText FirstName;
        private EditText LastName;
        private EditText Email;
        private EditText ConfirmEmail;
        private EditText PhoneNumber;
        private AppCompatCheckBox SaveDataConsense;
        
        private TextView SaveDataConsense_text;
        private AppCompatCheckBox PrivacyConsense;
        private TextView PrivacyConsense_text;
        
        private Button SendData;
        private TextView LabelHeader;
        private LinearLayout LayoutDetails;
        private ScrollView scrollView;
        /// <summary>
        /// Defaults to true and stays true when NewInstance is called without a value, because no
        /// key is written to the bundle in that case.
        /// </summary>
        private bool _OnLineBookingStatus = true;

        /// <summary>
        /// Each field pair is a hidden-flag and its error message; the matching public properties
        /// bind them to the view model and update the layouts.
        /// </summary>
        private bool _ErrorName;
        private string _FirstNameErrorText;
        private bool _ErrorLastName;
        private string _LastNameErrorText;
        private bool _ErrorMail;
        private string _EmailErrorText;
        private bool _ErrorConfirmEmail;
        private string _ConfirmEmailErrorText;
        private bool _ErrorPhoneNumber;
        private string _PhoneNumberErrorText;

        protected override int LayoutResource => Resource.Layout.PersonalInfoDetails;

        public bool OnLineBookingStatus
        {
            get => _OnLineBookingStatus;
            set => _OnLineBookingStatus = value;
        }

        /// <summary>
        /// Always attaches a bundle, even an empty one, so OnViewCreated can test Arguments.IsEmpty
        /// without a null check. A null argument leaves the key out instead of storing false.
        /// </summary>
        public static PersonalDetailsFragmentBookAppointment NewInstance(bool? onLineBookingStatus = null)
        {
            var bundle = new Bundle();
            if (onLineBookingStatus != null)
                bundle.PutBoolean("OnLineBookingStatus", onLineBookingStatus.Value);
            return new PersonalDetailsFragmentBookAppointment
            {
                Arguments = bundle
            };
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // An empty bundle means no status was passed, so the field keeps its default of true.
            if (!Arguments.IsEmpty) 
                OnLineBookingStatus = Arguments.GetBoolean("OnLineBookingStatus");

            layoutEdtFirstName = (TextInputLayout)view.FindViewById(Resource.Id.layoutEdtFirstName);
            layoutEdtLastName = (TextInputLayout)view.FindViewById(Resource.Id.layoutEdtLastName);
            layoutEdtEmail = (TextInputLayout)view.FindViewById(Resource.Id.layoutEdtEmail);
            layoutEdtConfirmEmail = (TextInputLayout)view.FindViewById(Resource.Id.layoutEdtConfirmEmail);
            layoutEdtPhoneNumber = (TextInputLayout)view.FindViewById(Resource.Id.layoutEdtPhoneNumber);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);
            titlePersonalDetail = view.FindViewById<TextView>(Resource.Id.titlePersonalDetail);
            FirstName = view.FindViewById<EditText>(Resource.Id.FirstName);
            LastName = view.FindViewById<EditText>(Resource.Id.LastName);
            Email = view.FindViewById<EditText>(Resource.Id.Email);
            ConfirmEmail = view.FindViewById<EditText>(Resource.Id.ConfirmEmail);
            PhoneNumber = view.FindViewById<EditText>(Resource.Id.PhoneNumber);
            SaveDataConsense = view.FindViewById<AppCompatCheckBox>(Resource.Id.SaveDataConsense);
            SaveDataConsense_text = view.FindViewById<TextView>(Resource.Id.SaveDataConsense_text);
            PrivacyConsense = view.FindViewById<AppCompatCheckBox>(Resource.Id.PrivacyConsense);
            PrivacyConsense_text = view.FindViewById<TextView>(Resource.Id.PrivacyConsense_text);
            SendData = view.FindViewById<Button>(Resource.Id.SendInterestToCentre);
            LabelHeader = view.FindViewById<TextView>(Resource.Id.textView5);
            LayoutDetails = view.FindViewById<LinearLayout>(Resource.Id.layoutDetail);
            privacyPolicy = view.FindViewById<TextView>(Resource.Id.privacyPolicy);

            // The click is routed through SingleClickListener with the given 1500 rather than
            // subscribing BtnConfirm_Click directly.
            SendData.Click +=
                new SingleClickListener((BtnConfirm_Click), 1500).OnClick;

            // The view model calls back here once its continue call finishes, and asks for an
            // alert when that call hits a network error.
            Vm.OnCallCompleted += _SendData;
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;

            // ScrollTo takes GetX and GetY, which are positions relative to the field's parent, so
            // a focused field is brought toward the top. The two fields below scroll to the send
            // button instead.
            Email.FocusChange += delegate
            {
                scrollView.ScrollTo((int) Email.GetX(), (int) Email.GetY());
            };

            ConfirmEmail.FocusChange += delegate
            {
                scrollView.ScrollTo((int) SendData.GetX(), (int) SendData.GetY());
            };

            PhoneNumber.FocusChange += delegate
            {
                scrollView.ScrollTo((int) SendData.GetX(), (int) SendData.GetY());
            };

            this.AddBinding(() => Vm.FirstNamePlaceHolder, () => layoutEdtFirstName.Hint, BindingMode.OneWay);
            this.AddBinding(() => Vm.LastNamePlaceHolder, () => layoutEdtLastName.Hint, BindingMode.OneWay);
            this.AddBinding(() => Vm.EmailPlaceholder, () => layoutEdtEmail.Hint, BindingMode.OneWay);
            this.AddBinding(() => Vm.ConfirmEmailPlacehloder, () => layoutEdtConfirmEmail.Hint, BindingMode.OneWay);
            this.AddBinding(() => Vm.PhoneNumberPlaceholder, () => layoutEdtPhoneNumber.Hint, BindingMode.OneWay);
            // OneTime bindings read these HTML labels once and convert them to formatted text;
            // later changes in the view model are not shown.
            this.AddBinding(() => Vm.LabelSaveData, () => SaveDataConsense_text.TextFormatted, BindingMode.OneTime)
                .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.LabelConsent, () => PrivacyConsense_text.TextFormatted, BindingMode.OneTime)
                   .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.LabelHeader, () => LabelHeader.TextFormatted, BindingMode.OneTime)
                .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.FirstName, () => FirstName.Text, BindingMode.TwoWay);
            // Each error text is bound before its hidden-flag, so the text is already in place
            // when the flag's binding first runs the setter that shows it.
            this.AddBinding(() => Vm.FirstNameErrorLabel, () => FirstNameErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.FirstNameErrorLabelHidden, () => ErrorName, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastName, () => LastName.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastNameErrorLabel, () => LastNameErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastNameErrorLabelHidden, () => ErrorLastName, BindingMode.TwoWay);
            this.AddBinding(() => Vm.Email, () => Email.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.EmailErrorLabel, () => EmailErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ConfirmEmail, () => ConfirmEmail.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ConfirmEmailErrorLabel, () => ConfirmEmailErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ConfirmEmailErrorLabelHidden, () => ErrorConfirmEmail, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumber, () => PhoneNumber.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumberErrorLabel, () => PhoneNumberErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ButtonSavedataSelected, () => SaveDataConsense.Checked, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ContinueButtonEnabled, () => SendData.Enabled, BindingMode.TwoWay);
            // Inverted, so the button stops taking clicks while a network call is running and
            // takes them again once it ends.
            this.AddBinding(() => Vm.NetworkCallInProgress, () => SendData.Clickable, BindingMode.TwoWay).ConvertSourceToTarget(InvertedBoolConverter);
            this.AddBinding(() => Vm.TitleSection, () => titlePersonalDetail.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonText, () => SendData.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            // Adds underline to the existing paint flags with a bitwise OR instead of replacing
            // them.
            privacyPolicy.PaintFlags = privacyPolicy.PaintFlags | PaintFlags.UnderlineText;

            privacyPolicy.Click += PrivacyPolicy_Click;

            // Set after the bindings, so the checkbox starts checked whatever value the binding
            // has just applied.
            SaveDataConsense.Checked = true;
            
            // Hides the email error when the field is empty or the view model reports the address
            // valid. Any other text leaves the flag unchanged until focus leaves the field.
            Email.AfterTextChanged += delegate(object sender, AfterTextChangedEventArgs args)
            {
                if (string.IsNullOrWhiteSpace(Email.Text))
                {
                    ErrorMail = true;
                    return;
                }

                if (Vm.IsValidEmail())
                {
                    ErrorMail = true;
                }
            };
            
            // Compares the two emails on every keystroke. A mismatch shows the confirm error
            // through the view model flag, which the two-way binding passes to ErrorConfirmEmail.
            // A match hides it. Either way the field is marked as no longer first-time.
            ConfirmEmail.AfterTextChanged += delegate(object sender, AfterTextChangedEventArgs args)
            {
                if (!IsValidConfirmEmail())
                {
                    Vm.ConfirmEmailErrorLabelHidden = false;
                    Vm.ConfirmEmailFirstTime = false;
                    return;
                }

                Vm.ConfirmEmailErrorLabelHidden = true;
                Vm.ConfirmEmailFirstTime = false;
            };
            
            // Both branches set the flag to true, so any edit hides the phone error. Showing it
            // again is left to PhoneEditTextOnFocusChanged when focus leaves the field.
            PhoneNumber.AfterTextChanged += delegate(object sender, AfterTextChangedEventArgs args)
            {
                if (string.IsNullOrWhiteSpace(PhoneNumber.Text))
                {
                    ErrorPhoneNumber = true;
                    return;
                }

                ErrorPhoneNumber = true;
            };
             
            // Touching the details layout outside the inputs closes the soft keyboard.
            LayoutDetails.Touch += delegate
            {
                AndroidExtensions.HideSoftKeyboard(Activity);
            };
            PrivacyConsense.Visibility = ViewStates.Gone;
            privacyPolicy.Visibility = ViewStates.Gone;

            // These run in addition to the scroll handlers added above. A FocusChange event calls
            // every subscribed handler.
            Email.FocusChange += EmailEditTextOnFocusChanged;
            PhoneNumber.FocusChange += PhoneEditTextOnFocusChanged;

        }
        
        private void BtnConfirm_Click(object arg1, EventArgs arg2)
        {
            Vm.ContinueButtonCommand.Execute(null);
        }

        /// <summary>
        /// On gaining focus the email is no longer treated as first-time, and an empty confirm
        /// field is flagged if it doesn't match, for example when the email already has text. On
        /// losing focus the email flag is set from the view model's validity check, an empty email
        /// hides the error again, and the confirm flag ends up hidden only when both fields hold
        /// the same text.
        /// </summary>
        private void EmailEditTextOnFocusChanged(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (focusChangedEventArgs.HasFocus)
            {
                Vm.EmailFirstTime = false;

                if (string.IsNullOrWhiteSpace(ConfirmEmail.Text) && !IsValidConfirmEmail())
                {
                    ErrorConfirmEmail = false;
                }
            }
            else
            {
                ErrorMail = Vm.IsValidEmail();

                if (IsValidConfirmEmail())
                {
                    ErrorConfirmEmail = true;
                }

                if (string.IsNullOrWhiteSpace(Email.Text))
                {
                    ErrorMail = true;
                }

                if(!IsValidConfirmEmail())
                {
                    ErrorConfirmEmail = false;
                }
            }
        }

        /// <summary>
        /// Validates only when focus leaves the field. An empty or invalid number shows the error
        /// (false), and a number the view model accepts hides it.
        /// </summary>
        private void PhoneEditTextOnFocusChanged(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (!focusChangedEventArgs.HasFocus)
            {
                if (string.IsNullOrWhiteSpace(PhoneNumber.Text))
                {
                    ErrorPhoneNumber = false;
                }
                else if (!Vm.IsValidPhoneNumber())
                {
                    ErrorPhoneNumber = false;
                }
                else
                {
                    ErrorPhoneNumber = true;
                }
            }
        }

        /// <summary>
        /// Each time the fragment starts, every field begins without an error. The hidden flags go
        /// to the view model, and the error display of the phone, email and confirm layouts is also
        /// switched off directly on the layouts.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Vm.EmailErrorLabelHidden = true;
            Vm.ConfirmEmailErrorLabelHidden = true;
            Vm.PhoneNumberErrorLabelHidden = true;
            Vm.FirstNameErrorLabelHidden = true;
            Vm.LastNameErrorLabelHidden = true;
            layoutEdtPhoneNumber.ErrorEnabled = false;
            layoutEdtEmail.ErrorEnabled = false;
            layoutEdtConfirmEmail.ErrorEnabled = false;
        }

        /// <summary>
        /// Kept in a field so the negative button's handler can dismiss the dialog that Show
        /// returns. It is assigned before any button can be pressed.
        /// </summary>
        Android.Support.V7.App.AlertDialog _dialog;
        /// <summary>
        /// Title and message come from the view model. The positive button runs the continue
        /// command again.
        /// </summary>
        private void PresentNetworkAlert(string title, string message)
        {
            var builder = new Android.Support.V7.App.AlertDialog.Builder(this.Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) => {
                Vm.ContinueButtonCommand.Execute(null);
            });

            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                _dialog.Dismiss();
            });
            _dialog = builder.Show();
        }
        

        /// <summary>
        /// Returning Handled = false for other actions lets the default IME behaviour run. Done
        /// moves focus to the next view below and marks the event handled.
        /// </summary>
        private void PhoneNumber_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Handle pressing the right button on the soft keyboard
            e.Handled = false;
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
            {
                PhoneNumber.FocusSearch(FocusSearchDirection.Down);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Checks the string against Android's built-in email address pattern.
        /// </summary>
        public bool IsValidEmail(string target)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(target).Matches();
        }

        public bool IsValidConfirmEmail()
        {
            if (ConfirmEmail.Text.Equals(Email.Text))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// True hides the error and clears the edit text's own error. False shows the stored
        /// FirstNameErrorText on the layout. The same pattern holds for the four setters below.
        /// </summary>
        public bool ErrorName
        {
            get => _ErrorName;
            set
            {
                _ErrorName = value;
                if (!_ErrorName)
                {
                    UpdateFirstNameErrorText(FirstNameErrorText);
                    layoutEdtFirstName.ErrorEnabled = true;
                }
                else
                {
                    FirstName.Error = null;
                    layoutEdtFirstName.ErrorEnabled = false;
                }
            }
        }

        /// <summary>
        /// A plain store. Changing it does not refresh an error that is already shown; the new text
        /// appears the next time ErrorName is set to false.
        /// </summary>
        public string FirstNameErrorText
        {
            get => _FirstNameErrorText;
            set => _FirstNameErrorText = value;
        }

        private void UpdateFirstNameErrorText(string title)
        {
            layoutEdtFirstName.Error = title;
        }
        /// <summary>
        /// False shows LastNameErrorText on the layout. True turns error display off and clears the
        /// edit text's error.
        /// </summary>
        public bool ErrorLastName
        {
            get => _ErrorLastName;
            set
            {
                _ErrorLastName = value;
                if (!_ErrorLastName)
                {
                    UpdateLastNameErrorText(LastNameErrorText);
                    layoutEdtLastName.ErrorEnabled = true;
                }
                else
                {
                    layoutEdtLastName.ErrorEnabled = false;
                    LastName.Error = null;
                }
            }
        }

        /// <summary>
        /// Set through the two-way binding from the view model's last-name error label and read
        /// only when ErrorLastName becomes false.
        /// </summary>
        public string LastNameErrorText
        {
            get => _LastNameErrorText;
            set => _LastNameErrorText = value;
        }

        private void UpdateLastNameErrorText(string title)
        {
            layoutEdtLastName.Error = title;
        }
        /// <summary>
        /// False turns on error display and then writes EmailErrorText. True turns it off and
        /// clears the edit text's error.
        /// </summary>
        public bool ErrorMail
        {
            get => _ErrorMail;
            set
            {
                _ErrorMail = value;
                if (!_ErrorMail)
                {
                    layoutEdtEmail.ErrorEnabled = true;
                    UpdateEmailErrorText(EmailErrorText);
                }
                else
                {
                    layoutEdtEmail.ErrorEnabled = false;
                    Email.Error = null;
                }
            }
        }

        /// <summary>
        /// Read only when ErrorMail switches to false; changing it alone does not update the
        /// layout.
        /// </summary>
        public string EmailErrorText
        {
            get => _EmailErrorText;
            set => _EmailErrorText = value;
        }

        private void UpdateEmailErrorText(string title)
        {
            layoutEdtEmail.Error = title;
        }
        /// <summary>
        /// False turns on error display on the confirm layout and shows ConfirmEmailErrorText. True
        /// hides it. The view model's ConfirmEmailErrorLabelHidden reaches this setter through the
        /// two-way binding.
        /// </summary>
        public bool ErrorConfirmEmail
        {
            get => _ErrorConfirmEmail;
            set
            {
                _ErrorConfirmEmail = value;
                if (!_ErrorConfirmEmail)
                {
                    layoutEdtConfirmEmail.ErrorEnabled = true;
                    UpdateConfirmEmailErrorText(ConfirmEmailErrorText);
                }
                else
                {
                    layoutEdtConfirmEmail.ErrorEnabled = false;
                    ConfirmEmail.Error = null;
                }
            }
        }

        /// <summary>
        /// Bound from the view model's confirm email error label and shown only when
        /// ErrorConfirmEmail becomes false.
        /// </summary>
        public string ConfirmEmailErrorText
        {
            get => _ConfirmEmailErrorText;
            set => _ConfirmEmailErrorText = value;
        }

        private void UpdateConfirmEmailErrorText(string title)
        {
            layoutEdtConfirmEmail.Error = title;
        }
        /// <summary>
        /// False shows PhoneNumberErrorText on the layout. True hides it. It is set directly by the
        /// phone handlers in OnViewCreated and PhoneEditTextOnFocusChanged.
        /// </summary>
        public bool ErrorPhoneNumber
        {
            get => _ErrorPhoneNumber;
            set
            {
                _ErrorPhoneNumber = value;
                if (!_ErrorPhoneNumber)
                {
                    layoutEdtPhoneNumber.ErrorEnabled = true;
                    UpdatePhoneNumberErrorText(PhoneNumberErrorText);
                }
                else
                {

                    layoutEdtPhoneNumber.ErrorEnabled = false;
                    PhoneNumber.Error = null;
                }
            }
        }

        /// <summary>
        /// Bound from the view model's phone error label and read only when ErrorPhoneNumber
        /// becomes false.
        /// </summary>
        public string PhoneNumberErrorText
        {
            get => _PhoneNumberErrorText;
            set => _PhoneNumberErrorText = value;
        }

        private void UpdatePhoneNumberErrorText(string title)
        {
            layoutEdtPhoneNumber.Error = title;
        }
        
        /// <summary>
        /// Runs after the view model's continue call completes. If booking is not available it goes
        /// to the confirmation detail. Otherwise online booking goes to the summary, and offline
        /// booking pushes the thank-you page with the status passed as its only parameter.
        /// </summary>
        private void _SendData()
        {
            if (AppointmentFlow.Instance.BookNotAvailable)
            {
                Vm.GoToBookAppointmentConfirmationDetail();
            }
            else
            {
                if (OnLineBookingStatus)
                {
                    Vm.GoToBookAppointmentSummary();
                }
                else
                {
                    object[] parameters = { OnLineBookingStatus };
                    Vm.GoTo("book_appointment_thankyoupage", NavigationModel.NavigationType.Push, "BookAppointmentsPersonalDetails", parameters);
                }
                
            }
        }

        /// <summary>
        /// Opens the privacy dialog with the activity's platform fragment manager under a fixed
        /// tag.
        /// </summary>
        private void PrivacyPolicy_Click(object sender, EventArgs e)
        {
            var dialog = new CustomDialogPrivacy();
            dialog.Show(Activity.FragmentManager, "alert_on_boarding_skip");
        }

        /// <summary>
        /// A bare dialog showing the privacy layout with a close button that dismisses it.
        /// </summary>
        public class CustomDialogPrivacy : DialogFragment
        {
            public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {

                var view = inflater.Inflate(Resource.Layout._dialog_privacy, container);
                // RequestFeature has to run before the window shows content, so the title bar is
                // removed here while the view is still being created.
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

                ImageView Close_Btn = view.FindViewById<ImageView>(Resource.Id.close_btn);
                Close_Btn.Click += Close_Btn_Click;

                return view;
            }

            private void Close_Btn_Click(object sender, EventArgs e)
            {
                this.Dismiss();
            }
        }
    }
}
