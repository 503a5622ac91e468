/*
 * Lets the user edit personal details and pick when hearing aid use began, binding text fields,
 * hints and labels to SettingsPersonalInformationViewModel and showing validation errors on the
 * TextInputLayout around each field. OnViewCreated finds the views, prefills the view model, adds
 * bindings and handlers, then checks the radio button that matches the stored fit time, which runs
 * the radio handler and fills newDateTime and newFitTime. The update button's click handler saves
 * those two values to storage. The toolbar button opens a confirm dialog that deletes the account.
 * In the ErrorMail, ErrorConfirmEmail and ErrorPhoneNumber flags, true means no error is shown and
 * false shows the stored error text.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.NavigationModel;
using Telriria.ViewModels;

using Android.Support.Design.Widget;

using Calligraphy;

using GalaSoft.MvvmLight.Helpers;

using Android.Content;
using Telriria.Droid.Base;
using Android.Util;
using Android.Views.InputMethods;
using StorageManager;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class PersonalInformationEditFragment : BaseFragment<SettingsPersonalInformationViewModel>
    {
        EditText FirstName, LastName, Email, EmailConfirm, Telephone;
        TextView TopLabel, StartHearingAidTitle, MainTitle;
        TextView StartHearingAidLabel;
        Button EditInformation;
        RadioGroup StartHearingAid;
        RadioButton FirstButton, SecondButton, ThirdButton, FourthButton;
        AlertDialog alert;
        TextInputLayout layoutEdtFirstName, layoutEdtLastName, layoutEdtEmail, layoutEdtConfirmEmail, layoutEdtPhoneNumber;
        RadioButton CheckedButton;
        /// <summary>
        /// Read from the "NoInfo" argument; when false, the toolbar delete button is shown and
        /// wired.
        /// </summary>
        bool NoInfo;
        /// <summary>
        /// newDateTime, newHearingAidType and newFitTime are filled by
        /// StartHearingAid_CheckedChange and persisted by EditInformation_Click.
        /// </summary>
        DateTime newDateTime;
        HearingAidTime newHearingAidType;
        OnboardingViewModel.FitTime newFitTime;
        /// <summary>
        /// The bundle is empty, so Arguments.GetBoolean("NoInfo") yields false and the delete
        /// button appears.
        /// </summary>
        public static Android.Support.V4.App.Fragment NewInstance()
        {
            return new PersonalInformationEditFragment { Arguments = new Bundle() };
        }
        protected override int LayoutResource => Resource.Layout.Fragment_Personal_Information_Edit;
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            NoInfo = Arguments.GetBoolean("NoInfo");

            // FirstName takes the view with the lastname id and LastName the one with the
            // firstname id; the two name layouts below pair the same way, so each hint binding
            // lands on the layout around the field it belongs to.
            FirstName = view.FindViewById<EditText>(Resource.Id.editText_lastname);
            LastName = view.FindViewById<EditText>(Resource.Id.editText_firstname);
            Email = view.FindViewById<EditText>(Resource.Id.edt_email);
            EmailConfirm = view.FindViewById<EditText>(Resource.Id.edt_confirm_email);
            Telephone = view.FindViewById<EditText>(Resource.Id.default_phone);
            StartHearingAid = view.FindViewById<RadioGroup>(Resource.Id.radioButton_StartHearingaid);
            StartHearingAidLabel = view.FindViewById<TextView>(Resource.Id.txt_hearing_label);
            MainTitle = view.FindViewById<TextView>(Resource.Id.txt_personal_info_label);
            TopLabel = view.FindViewById<TextView>(Resource.Id.txt_label_top);
            EditInformation = view.FindViewById<Button>(Resource.Id.btn_create_account);
            FirstButton = view.FindViewById<RadioButton>(Resource.Id.radioButton_today);
            SecondButton = view.FindViewById<RadioButton>(Resource.Id.radioButton_thisMonth);
            ThirdButton = view.FindViewById<RadioButton>(Resource.Id.radioButton_thisYear);
            FourthButton = view.FindViewById<RadioButton>(Resource.Id.radioButton_more);
            LinearLayout linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout);
            layoutEdtEmail = (TextInputLayout)view.FindViewById(Resource.Id.layout_email);
            layoutEdtConfirmEmail = (TextInputLayout)view.FindViewById(Resource.Id.layout_confirm_email);
            layoutEdtPhoneNumber = (TextInputLayout)view.FindViewById(Resource.Id.layout_phone);
            layoutEdtFirstName = (TextInputLayout)view.FindViewById(Resource.Id.layout_lastname);
            layoutEdtLastName = (TextInputLayout)view.FindViewById(Resource.Id.layout_firstname);
            // Touching the background layout closes the soft keyboard.
            linearLayout.Touch += (sender, e) => { AndroidExtensions.HideSoftKeyboard(Activity); };

            Vm.Prefill();

            // Both this command and EditInformation_Click are attached to the same button click.
            EditInformation.SetCommand("Click", Vm.UpdateButtonCommand);

            this.AddBinding(() => Vm.FirstName, () => FirstName.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastName, () => LastName.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.Email, () => Email.Text, BindingMode.TwoWay);
            // Error texts arrive through these bindings but are only stored; they reach a layout
            // when the matching Error flag is set to false.
            this.AddBinding(() => Vm.EmailErrorLabel, () => EmailErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.EmailConfirm, () => EmailConfirm.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ConfirmEmailErrorLabel, () => ConfirmEmailErrorText, BindingMode.TwoWay);
            // A hidden flag of true from the view model sets ErrorConfirmEmail to true, which
            // turns the confirm error off.
            this.AddBinding(() => Vm.ConfirmEmailErrorLabelHidden, () => ErrorConfirmEmail, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumber, () => Telephone.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumberErrorLabel, () => PhoneNumberErrorText, BindingMode.TwoWay);
            this.AddBinding(() => Vm.FirstNamePlaceHolder, () => layoutEdtFirstName.Hint, BindingMode.TwoWay);
            this.AddBinding(() => Vm.LastNamePlaceHolder, () => layoutEdtLastName.Hint, BindingMode.TwoWay);
            this.AddBinding(() => Vm.EmailPlaceholder, () => layoutEdtEmail.Hint, BindingMode.TwoWay);
            this.AddBinding(() => Vm.EmailConfirmPlaceholder, () => layoutEdtConfirmEmail.Hint, BindingMode.TwoWay);
            this.AddBinding(() => Vm.PhoneNumberPlaceholder, () => layoutEdtPhoneNumber.Hint, BindingMode.TwoWay);
            this.AddBinding(() => Vm.HearingAidTimeLabel, () => StartHearingAidLabel.TextFormatted, BindingMode.TwoWay, null, null)
                .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.FirstButton, () => FirstButton.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.SecondButton, () => SecondButton.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.ThirdButton, () => ThirdButton.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.FourthButton, () => FourthButton.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.MainTitleEdit, () => MainTitle.TextFormatted, BindingMode.TwoWay, null, null)
               .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TopLabelUpdate, () => TopLabel.TextFormatted, BindingMode.TwoWay, null, null)
               .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonLabel, () => EditInformation.TextFormatted, BindingMode.TwoWay, null, null)
               .ConvertSourceToTarget(HtmlToTextConverter);
            // One-way, so the button's enabled state only follows the view model.
            this.AddBinding(() => Vm.ButtonEnabled, () => EditInformation.Enabled, BindingMode.OneWay);

            // The delete button is wired only in this case. Every path that leaves the screen
            // detaches the handler again, so repeated visits do not stack subscriptions.
            if (!NoInfo)
            {
                ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Visible;
                ParentMainFragment.ImageButtonToolbar.Click += ImageButtonToolbar_Click;
            }

            Email.FocusChange += EmailEditTextOnFocusChanged;
            Telephone.FocusChange += PhoneEditTextOnFocusChanged;

            // Runs on every edit: an empty field or a valid number clears the error, and any other
            // text shows the phone error.
            Telephone.AfterTextChanged += (sender, args) =>
            {
                if (string.IsNullOrWhiteSpace(Telephone.Text))
                {
                    ErrorPhoneNumber = true;
                }
                else
                {
                    if (ValidatorHelper.IsValidPhoneNumber(Telephone.Text))
                    {
                        ErrorPhoneNumber = true;
                    }

                    else
                    {
                        ErrorPhoneNumber = false;
                    }
                }
            };
            EditInformation.Click += EditInformation_Click;
            // The handler is attached before the stored fit time checks a button, so that check
            // runs it and fills newDateTime and newFitTime; in the other order both keep their
            // defaults (DateTime.MinValue and null) until the user picks. With no stored fit time,
            // no button is checked here.
            StartHearingAid.CheckedChange += StartHearingAid_CheckedChange;
            if (MyStorageManager.GetFitTime() != null)
            {
                switch (MyStorageManager.GetFitTime().TimeType)
                {
                    case HearingAidTime.Today:
                        FirstButton.Checked = true;
                        break;
                    case HearingAidTime.ThisMonth:
                        SecondButton.Checked = true;
                        break;
                    case HearingAidTime.ThisYear:
                        ThirdButton.Checked = true;
                        break;
                    case HearingAidTime.More:
                        FourthButton.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Gaining focus hides the email error, and the confirm error too when the confirm field is
        /// empty, and clears the first-time flags. Losing focus sets the email error from validity,
        /// with an empty field always clearing it. It then shows the confirm error only when the
        /// two texts differ. The two IsValidConfirmEmail checks are opposites, so exactly one of
        /// them sets the flag.
        /// </summary>
        private void EmailEditTextOnFocusChanged(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (focusChangedEventArgs.HasFocus)
            {
                Vm.EmailErrorLabelHidden = true;
                Vm.EmailFirstTime = false;

                if (string.IsNullOrWhiteSpace(EmailConfirm.Text))
                {
                    Vm.ConfirmEmailErrorLabelHidden = true;
                    Vm.ConfirmEmailFirstTime = false;
                }
            }
            else
            {
                ErrorMail = ValidatorHelper.IsValidEmail(Email.Text);

                if (IsValidConfirmEmail())
                {
                    ErrorConfirmEmail = true;
                }

                if (string.IsNullOrWhiteSpace(Email.Text))
                {
                    ErrorMail = true;
                }

                if (!IsValidConfirmEmail())
                {
                    ErrorConfirmEmail = false;
                }
            }
        }

        /// <summary>
        /// Runs on both gaining and losing focus: an empty field clears the error and an invalid
        /// number shows it. A valid number leaves the current state unchanged.
        /// </summary>
        private void PhoneEditTextOnFocusChanged(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (string.IsNullOrWhiteSpace(Telephone.Text))
            {
                ErrorPhoneNumber = true;
            }
            else if (!ValidatorHelper.IsValidPhoneNumber(Telephone.Text))
            {
                ErrorPhoneNumber = false;
            }
        }

        /// <summary>
        /// Runs on every start, disabling the button and resetting every error label and layout so
        /// errors from an earlier visit are not shown.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Vm.ButtonEnabled = false;
            Vm.EmailErrorLabelHidden = true;
            Vm.ConfirmEmailErrorLabelHidden = true;
            Vm.PhoneNumberErrorLabelHidden = true;
            Vm.EmailFirstTime = false;
            Vm.PhoneNumberFirstTime = false;
            Vm.ConfirmEmailFirstTime = false;
            layoutEdtEmail.ErrorEnabled = false;
            layoutEdtPhoneNumber.ErrorEnabled = false;
            layoutEdtConfirmEmail.ErrorEnabled = false;
        }

        /// <summary>
        /// Maps the checked button to a fit type and a derived date, and reports the type to the
        /// view model. If the checked id matches none of the four buttons, no branch runs and the
        /// previous newDateTime and newHearingAidType stay.
        /// </summary>
        private void StartHearingAid_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {

            if (MyStorageManager.GetFitTime() != null)
            {
                // The stored instance is reused, so setting TimeType below changes that object
                // before it is saved.
                newFitTime = MyStorageManager.GetFitTime();

            }
            else
            {
                newFitTime = new OnboardingViewModel.FitTime();
            }
            DateTime dateTimeNow = DateTime.Now;

            // The checked id is looked up in the activity's whole view hierarchy, and the match is
            // done by position in the group, not by id.
            CheckedButton = Activity.FindViewById<RadioButton>(StartHearingAid.CheckedRadioButtonId);
            int idx = StartHearingAid.IndexOfChild(CheckedButton);
            int todayIdx = StartHearingAid.IndexOfChild(FirstButton);
            int thisMonthIdx = StartHearingAid.IndexOfChild(SecondButton);
            int thisYearIdx = StartHearingAid.IndexOfChild(ThirdButton);
            int moreIdx = StartHearingAid.IndexOfChild(FourthButton);

            if (idx.Equals(todayIdx))
            {
                newDateTime = dateTimeNow;
                newHearingAidType = HearingAidTime.Today;

                newFitTime.TimeType = newHearingAidType;
            }
            else if (idx.Equals(thisMonthIdx))
            {
                // Keeps only year and month, so a check made on the 15th at 14:30 stores the 1st
                // of that month at midnight.
                dateTimeNow = new DateTime(dateTimeNow.Year, dateTimeNow.Month, 1);
                newDateTime = dateTimeNow;
                newHearingAidType = HearingAidTime.ThisMonth;
                newFitTime.TimeType = newHearingAidType;
            }
            else if (idx.Equals(thisYearIdx))
            {
                // Exactly one year back, same day and time of day.
                dateTimeNow = dateTimeNow.AddYears(-1);
                newDateTime = dateTimeNow;
                newHearingAidType = HearingAidTime.ThisYear;
                newFitTime.TimeType = newHearingAidType;
            }
            else if (idx.Equals(moreIdx))
            {
                // 366 days back, which is one day earlier than ThisYear's one-year step when that
                // year spans 365 days.
                dateTimeNow = dateTimeNow.AddDays(-366);
                newDateTime = dateTimeNow;
                newHearingAidType = HearingAidTime.More;
                newFitTime.TimeType = newHearingAidType;
            }

            Vm.HearingAidTime = newHearingAidType;
        }

        /// <summary>
        /// Detaches the delete handler, shows the saved toast, and hides the keyboard only when
        /// NoInfo is false. It then saves newDateTime and newFitTime as the last radio change left
        /// them.
        /// </summary>
        void EditInformation_Click(object sender, EventArgs e)
        {
            ParentMainFragment.ImageButtonToolbar.Click -= ImageButtonToolbar_Click;

            if (NoInfo)
            {
                if (ParentFragment is IToastHandlerHolder holder)
                {
                    holder.ShowToast(Vm.ModifySavedMessage);
                }
            }
            else
            {
                if (ParentFragment is IToastHandlerHolder holder)
                {
                    holder.ShowToast(Vm.ModifySavedMessage);
                }
                AndroidExtensions.HideSoftKeyboard(Activity);
            }
            MyStorageManager.SaveFittingDate(newDateTime);
            MyStorageManager.SaveFitTime(newFitTime);

        }

        /// <summary>
        /// Undoes the toolbar setup from OnViewCreated and switches the view model back to the view
        /// state before the base back handling runs.
        /// </summary>
        public override bool OnBackPressed()
        {
            AndroidExtensions.HideSoftKeyboard(Activity);
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.Click -= ImageButtonToolbar_Click;
            Vm.ChangeStateToPersonalInformationView();
            return base.OnBackPressed();
        }

        /// <summary>
        /// Privacy dialog with its title bar removed; the close icon dismisses it.
        /// </summary>
        public class CustomDialogPrivacy : Android.App.DialogFragment
        {
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = inflater.Inflate(Resource.Layout.Dialog_Privacy_Consense, container);
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
                ImageView close_btn = view.FindViewById<ImageView>(Resource.Id.privacy_close_btn);
                close_btn.Click += Close_Btn_Click;

                return view;
            }
            void Close_Btn_Click(object sender, EventArgs e)
            {
                this.Dismiss();
            }
        }
        /// <summary>
        /// Uses the framework FragmentManager because the dialog is an Android.App.DialogFragment
        /// rather than a support-library one.
        /// </summary>
        void PrivacyConsenseLink_Click(object sender, EventArgs e)
        {
            CustomDialogPrivacy dialog = new CustomDialogPrivacy();
            dialog.Show(Activity.FragmentManager, "alert_on_boarding_skip");
        }

        /// <summary>
        /// The setter drives the email layout: false enables its error and applies EmailErrorText,
        /// and true disables it and clears the EditText error.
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

        bool _ErrorMail;
        /// <summary>
        /// Set by the binding from Vm.EmailErrorLabel; it only stores the text, which is shown on
        /// the next false ErrorMail.
        /// </summary>
        public string EmailErrorText
        {
            get => _EmailErrorText;
            set
            {
                _EmailErrorText = value;
            }
        }
        string _EmailErrorText;

        /// <summary>
        /// A tap while the dialog is showing is ignored, which prevents a second dialog on a double
        /// tap; the handler stays attached, so the button works again however the dialog closes.
        /// </summary>
        void ImageButtonToolbar_Click(object sender, EventArgs e)
        {
            if (Context != null && alert?.IsShowing != true)
            {
                alert = new AlertDialog.Builder(Context)
                .SetTitle(Vm.DialogCancelTitle)
                .SetMessage(Vm.DialogCancelText)
                .SetPositiveButton(Vm.PositiveButtonText, ConfirmDeleteAccount_Click)
                .SetNegativeButton(Vm.NegativeButtonText, CancelDeleteAccount_Click)
                .Show();
            }
        }

        /// <summary>
        /// Only closes the dialog; the account is kept.
        /// </summary>
        private void CancelDeleteAccount_Click(object sender, DialogClickEventArgs e)
        {
            alert.Dismiss();
        }

        /// <summary>
        /// Deletes the account and stored fit data, navigates to the not-saved screen, then hides
        /// the toolbar button and detaches its handler so it cannot fire on the next screen.
        /// </summary>
        private void ConfirmDeleteAccount_Click(object sender, DialogClickEventArgs e)
        {
            Vm.DeleteAccount();
            Vm.DeleteFitTimeAndDate();
            Vm.GoTo("personal_information_account_notsaved", NavigationType.Push);
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.Click -= ImageButtonToolbar_Click;
            if (ParentFragment is IToastHandlerHolder holder)
            {
                holder.ShowToast(Vm.ToastDeletedText);
            }
        }

        void UpdateEmailErrorText(string title)
        {
            layoutEdtEmail.Error = title;
        }

        /// <summary>
        /// Same pattern as ErrorMail, applied to the confirm-email layout and
        /// ConfirmEmailErrorText.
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
                    EmailConfirm.Error = null;
                }
            }
        }

        bool _ErrorConfirmEmail;
        public string ConfirmEmailErrorText
        {
            get => _ConfirmEmailErrorText;
            set
            {
                _ConfirmEmailErrorText = value;
            }
        }
        string _ConfirmEmailErrorText;
        void UpdateConfirmEmailErrorText(string title)
        {
            layoutEdtConfirmEmail.Error = title;
        }


        /// <summary>
        /// Same pattern as ErrorMail, applied to the phone layout and PhoneNumberErrorText.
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
                    Telephone.Error = null;
                }

            }
        }

        bool _ErrorPhoneNumber;
        public string PhoneNumberErrorText
        {
            get => _PhoneNumberErrorText;
            set
            {
                _PhoneNumberErrorText = value;
            }
        }
        string _PhoneNumberErrorText;

        void UpdatePhoneNumberErrorText(string title)
        {
            layoutEdtPhoneNumber.Error = title;
        }

        /// <summary>
        /// Matches() requires the whole string to fit Android's built-in email address pattern.
        /// </summary>
        public bool IsValidEmail(string target)
        {
            return Android.Util.Patterns.EmailAddress.Matcher(target).Matches();
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison, so two empty fields count as matching.
        /// </summary>
        public bool IsValidConfirmEmail()
        {
            if (EmailConfirm.Text.Equals(Email.Text))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
