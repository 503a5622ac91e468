/*
 * Backs a settings screen where the user enters first and last name, email with a confirmation
 * copy, phone number and how long ago a hearing aid was fitted, chosen from four ranges. The
 * constructor prefills from the stored account and fitting date. Every field setter re-runs
 * validation and FieldsStatus, which decides whether the update button is enabled and reports that
 * through SetUpdateButtonStatus. UpdateButtonPressed pushes the next route, then stores the
 * account and turns the chosen range into a fitting date. HearingAidTimeMethods does both
 * directions of that mapping: stored date to range or display text, and range back to a date.
 */
using System;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using GalaSoft.MvvmLight.Command;
using Xamarin.Essentials;

namespace Telriria.ViewModels
{
    /// <summary>
    /// Holds one copy of each field together with its error-label visibility and first-edit flag;
    /// every text label is looked up through LabelProvider on each get.
    /// </summary>
    public class SettingsPersonalInformationViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Error labels are hidden and first-time flags raised before Prefill, because Prefill
        /// assigns through the setters, which overwrite them. For example, a saved email clears
        /// EmailFirstTime and sets EmailErrorLabelHidden from that email's validity.
        /// </summary>
        public SettingsPersonalInformationViewModel()
        {
            UpdateButtonCommand = new RelayCommand(UpdateButtonPressed);
            EmailErrorLabelHidden = true;
            ConfirmEmailErrorLabelHidden = true;
            PhoneNumberErrorLabelHidden = true;
            EmailFirstTime = true;
            ConfirmEmailFirstTime = true;
            PhoneNumberFirstTime = true;
            Prefill();
            Title = App.LabelProvider.Get("SET_00");
        }
        public RelayCommand UpdateButtonCommand { get; set; }

        /// <summary>
        /// Raised at the end of every FieldsStatus call with the new enabled value, even when the
        /// value did not change. It has no subscriber while the constructor runs, and the
        /// null-conditional invoke covers that case.
        /// </summary>
        public event Action<bool> SetUpdateButtonStatus;

        /// <summary>
        /// Each flag stays true until its setter runs once; a prefilled value also counts as that
        /// first run.
        /// </summary>
        public bool EmailFirstTime;
        public bool ConfirmEmailFirstTime;
        public bool PhoneNumberFirstTime;

        public bool startWithPrefill;

        /// <summary>
        /// Records whether Prefill found a stored account.
        /// </summary>
        AccountStateForEditPage accountState;

        /// <summary>
        /// A saved field that is null is skipped, so the property keeps its current value. Each
        /// assignment goes through a setter, so validation and FieldsStatus run once per field.
        /// During construction Email is set while EmailConfirm is still empty, so the confirm check
        /// waits until EmailConfirm is assigned on the next line.
        /// </summary>
        public void Prefill()
        {
            Account Saved = MyStorageManager.RetrieveAccount();

            if (Saved != null)
            {
                accountState = AccountStateForEditPage.Saved;

                if (Saved.FirstName != null)
                {
                    FirstName = Saved.FirstName;
                }
                if (Saved.LastName != null)
                {
                    LastName = Saved.LastName;
                }
                if (Saved.Email != null)
                {
                    Email = Saved.Email;
                    EmailConfirm = Saved.Email;
                }
                if (Saved.PhoneNumber != null)
                {
                    PhoneNumber = Saved.PhoneNumber;
                }
            }
            else
            {
                accountState = AccountStateForEditPage.NotSaved;
            }

            // Runs whether or not an account exists, so a stored fitting date alone still
            // preselects a range.
            HearingAidTime = HearingAidTimeMethods.GeType();
        }

        /// <summary>
        /// Reads storage on every get rather than caching. A fitting date whose year is 1, the year
        /// of DateTime.MinValue, counts as no date.
        /// </summary>
        public bool NoInfo
        {
            get
            {
                //NoInfo is true when there is no saved account and no fitting date
                if (MyStorageManager.RetrieveAccount() == null && MyStorageManager.GetFittingDate().Year == 1)
                {
                    return true;
                } 
                return false;
            }
        }



        public void NavigateToAccountEditor()
        {
            this.GoTo("edit_personal_information", NavigationType.Push);

        }

        /// <summary>
        /// For when the account is not yet saved this VM is used
        /// </summary>
        public void NavigateToAccountNotSaved()
        {
            this.GoTo("personal_information_account_notsaved", NavigationType.Push);
        }
       
        /// <summary>
        /// The route is chosen before anything is saved, so it reflects storage as it was before
        /// this press: "add" when neither account nor fitting date exists, "edit" otherwise.
        /// Afterwards the names are trimmed, while email and phone are stored as typed. The
        /// account's HearingAidTime is stored as an empty string because the range is persisted as
        /// a fitting date instead. With a Default range the stored date is left unchanged.
        /// </summary>
        void UpdateButtonPressed()
        {
            if (MyStorageManager.RetrieveAccount() == null && MyStorageManager.GetFittingDate().Year == 1)
            {
                this.GoTo("settings_personal_information_add_saved", NavigationType.Push, "", true);
            }
            else
            {
                this.GoTo("settings_personal_information_edit_saved", NavigationType.Push, "", true);

            }
            
            /*
             * Save ALL attributes when updateButton is pressed
             */

            Account account = new Account
            {
                FirstName = this.FirstName?.Trim(),
                LastName = this.LastName?.Trim(),
                Email = this.Email,
                PhoneNumber = this.PhoneNumber,
                HearingAidTime = ""
            };


            //decide how the HearingAidTime sets the new Fitting Date
            HearingAidTimeMethods.SetNewFittingDate(this.HearingAidTime);

            //then save the account
            MyStorageManager.SaveAccount(account);
        }



        /// <summary>
        /// Deletes the saved account and the fitting date
        /// </summary>
        public void DeleteAccount()
        {
            // The separately stored fit time is kept; only DeleteFitTimeAndDate removes it.
            MyStorageManager.RemoveSavedAccount();
            MyStorageManager.RemoveFittingDate();
        }



        /// <summary>
        /// The saved account is kept.
        /// </summary>
        public void DeleteFitTimeAndDate()
        {
            MyStorageManager.RemoveFitTime();

            MyStorageManager.RemoveFittingDate();
        }

        #region TEXTS AND LABELS ------------ LOCALIZATION


        public string MainTitle
        {
            get
            {
                return LabelProvider.Get("SET_54");

            }
        }

        /// <summary>
        /// Depends on NoInfo, so the title follows whatever is in storage at the moment the getter
        /// runs.
        /// </summary>
        public string MainTitleEdit
        {
            get
            {
                if (NoInfo)
                {
                    return LabelProvider.Get("SET_46");
                }
                else return LabelProvider.Get("SET_34");
            }
        }

        public string TopLabelUpdate
        {
            get
            {
                if (NoInfo)
                    return LabelProvider.Get("SET_48");
                else return LabelProvider.Get("SET_35");
            }

        }

        public string ButtonLabel
        {
            get
            {
                if (NoInfo)
                    return LabelProvider.Get("SET_51");
                else return LabelProvider.Get("SET_40");
            }
        }

        public string ButtonLabelEdit
        {
            get
            {
                return LabelProvider.Get("SET_33");

            }
        }

        public string TopLabel
        {
            get
            {
                return LabelProvider.Get("SET_27");

            }
        }

        public string DialogCancelTitle
        {
            get
            {
                return LabelProvider.Get("SET_41");
            }
        }


        public string DialogCancelText
        {
            get
            {
                return LabelProvider.Get("SET_42");
            }
        }

        public string HearingAidTimeLabel
        {
            get
            {
                return LabelProvider.Get("SET_32");
            }
        }


        public string DialogCancelButtonTitle
        {
            get
            {

                return LabelProvider.Get("SET_44");
            }
        }

        public string DialogActionButtonTitle
        {
            get
            {

                return LabelProvider.Get("SET_43");
            }
        }

        public string PrivacyCheck
        {
            get
            {
                return LabelProvider.Get("SET_49");

            }
        }

        public string ModifySavedMessage
        {
            get
            {
                return LabelProvider.Get("SET_52");
            }
        }

        #endregion

        #region First name 


        string _FirstName;

        public string FirstName
        {
            get
            {
                return _FirstName;
            }

            set
            {
                // Every name change re-evaluates the button, because a name alone is enough to
                // enable it.
                this.Set(() => FirstName, ref _FirstName, value);
                FieldsStatus();
            }
        }

        public string FirstNamePlaceHolder
        {
            get
            {
                return LabelProvider.Get("SET_28");
            }
        }

        #endregion

        #region HearingAidTime (segmented control)

        HearingAidTime _HearingAidTime;
        public HearingAidTime HearingAidTime
        {
            get => _HearingAidTime;

            set
            {
                // The display text is computed before FieldsStatus, so both are current when the
                // button state is reported.
                this.Set(() => HearingAidTime, ref _HearingAidTime, value);

                calculateHearingTimeText(value);
                FieldsStatus();

            }
        }

        /// <summary>
        /// Default, or any other value, sets the text to null.
        /// </summary>
        void calculateHearingTimeText(HearingAidTime h)
        {
            if (h.Equals(HearingAidTime.Today))
            {
                HearingAidTimeText = LabelProvider.Get("SET_36");

            }
            else if (h.Equals(HearingAidTime.ThisMonth))
            {
                HearingAidTimeText = LabelProvider.Get("SET_37");
            }
            else if (h.Equals(HearingAidTime.ThisYear))
            {
                HearingAidTimeText = LabelProvider.Get("SET_38");
            }
            else if (h.Equals(HearingAidTime.More))
            {
                HearingAidTimeText = LabelProvider.Get("SET_39");
            }
            else
            {
                HearingAidTimeText = null;
            }

        }

        /// <summary>
        /// Uses the same mapping as calculateHearingTimeText, but returns an empty string instead
        /// of null for Default or any other value.
        /// </summary>
        public string GetTextForSegmentSection(HearingAidTime h)
        {
            if (h.Equals(HearingAidTime.Today))
            {
                return LabelProvider.Get("SET_36");

            }
            else if (h.Equals(HearingAidTime.ThisMonth))
            {
                return LabelProvider.Get("SET_37");
            }
            else if (h.Equals(HearingAidTime.ThisYear))
            {
                return LabelProvider.Get("SET_38");
            }
            else if (h.Equals(HearingAidTime.More))
            {
                return LabelProvider.Get("SET_39");
            }
            else
            {
                return "";
            }
        }




        string _HearingAidTimeText;

        public string HearingAidTimeText
        {
            get
            {
                return _HearingAidTimeText;
            }

            set
            {
                this.Set(() => HearingAidTimeText, ref _HearingAidTimeText, value);
            }
        }
        #endregion

        #region Validators

        /// <summary>
        /// Returns true when the value is null, empty or whitespace only. Callers therefore negate
        /// it to test whether a field is filled.
        /// </summary>
        bool PerformNullOrEmptyCheck(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        #endregion

        #region Last name

        string _LastName;

        public string LastName
        {
            get
            {
                return _LastName;
            }

            set
            {
                this.Set(() => LastName, ref _LastName, value);
                FieldsStatus();

            }
        }

        public string LastNamePlaceHolder
        {
            get
            {
                return LabelProvider.Get("SET_29");
            }
        }

        #endregion

        #region Email

        string _Email;

        public string Email
        {
            get
            {
                return _Email;
            }

            set
            {
                this.Set(() => Email, ref _Email, value);
                // The label is hidden exactly when the email is valid, so an invalid email shows
                // it.
                EmailErrorLabelHidden = ValidatorHelper.IsValidEmail(value);
                // The confirmation is rechecked only once it has text. Typing the email first does
                // not flag a mismatch, but editing the email after the confirmation exists does.
                if (!String.IsNullOrEmpty(EmailConfirm))
                {
                    ConfirmEmailErrorLabelHidden = ValidatorHelper.isValidConfirmEmail(this.Email, this.EmailConfirm);

                }

                EmailFirstTime = false;
                FieldsStatus();

            }
        }

        public string EmailPlaceholder
        {
            get
            {
                return LabelProvider.Get("SET_30");
            }
        }

        public string EmailErrorLabel
        {
            get
            {
                return LabelProvider.Get("BA_26");
            }
        }


        bool _EmailErrorLabelHidden;


        public bool EmailErrorLabelHidden
        {
            get
            {
                return _EmailErrorLabelHidden;
            }

            set
            {
                this.Set(() => EmailErrorLabelHidden, ref _EmailErrorLabelHidden, value);
            }
        }

        #endregion

        #region EmailConfirm

        string _EmailConfirm;

        public string EmailConfirm
        {
            get
            {
                return _EmailConfirm;
            }

            set
            {
                this.Set(() => EmailConfirm, ref _EmailConfirm, value);
                // Checked on every change, including when the confirmation becomes empty.
                ConfirmEmailErrorLabelHidden = ValidatorHelper.isValidConfirmEmail(this.Email, this.EmailConfirm);
                ConfirmEmailFirstTime = false;
                FieldsStatus();


            }
        }

        public string EmailConfirmPlaceholder
        {
            get
            {
                return LabelProvider.Get("BA_17");
            }
        }

        public string ConfirmEmailErrorLabel
        {
            get
            {
                return LabelProvider.Get("BA_27");
            }
        }


        bool _ConfirmEmailErrorLabelHidden;


        public bool ConfirmEmailErrorLabelHidden
        {
            get
            {
                return _ConfirmEmailErrorLabelHidden;
            }

            set
            {
                this.Set(() => ConfirmEmailErrorLabelHidden, ref _ConfirmEmailErrorLabelHidden, value);
            }
        }

        #endregion 

        #region Phone NUmber

        string _PhoneNumber;

        public string PhoneNumber
        {
            get
            {
                return _PhoneNumber;
            }

            set
            {
                this.Set(() => PhoneNumber, ref _PhoneNumber, value);
                // The label is hidden exactly when the validator accepts the number.
                PhoneNumberErrorLabelHidden = ValidatorHelper.IsValidPhoneNumber(value);
                PhoneNumberFirstTime = false;
                FieldsStatus();

            }
        }


        public string PhoneNumberPlaceholder
        {
            get
            {

                return LabelProvider.Get("SET_31");
            }
        }
        public string PhoneNumberErrorLabel
        {
            get
            {
                return LabelProvider.Get("BA_28");
            }
        }

        bool _PhoneNumberErrorLabelHidden;


        public bool PhoneNumberErrorLabelHidden
        {
            get
            {
                return _PhoneNumberErrorLabelHidden;
            }

            set
            {
                this.Set(() => PhoneNumberErrorLabelHidden, ref _PhoneNumberErrorLabelHidden, value);
            }
        }

        #endregion



        //
        //the labels of my segmented control.
        //
        public string FirstButton
        {
            get
            {
                return LabelProvider.Get("SET_36");
            }
        }
        public string SecondButton
        {
            get
            {
                return LabelProvider.Get("SET_37");
            }
        }
        public string ThirdButton
        {
            get
            {
                return LabelProvider.Get("SET_38");
            }
        }
        public string FourthButton
        {
            get
            {
                return LabelProvider.Get("SET_39");
            }
        }


        //
        //  button to delete my settings
        //

        public string PositiveButtonText
        {
            get
            {
                return LabelProvider.Get("SET_43");
            }
        }

        public string NegativeButtonText
        {
            get
            {
                return LabelProvider.Get("AL_07");
            }
        }

        public string ToastDeletedText
        {
            get
            {
                return LabelProvider.Get("SET_53");
            }
        }


        #region update Button
        bool _ButtonEnabled;
        public bool ButtonEnabled
        {
            get
            {
                return _ButtonEnabled;
            }
            set
            {
                this.Set(() => ButtonEnabled, ref _ButtonEnabled, value);
            }
        }



        /// <summary>
        /// Checks if First and last name are empty and if HearingAidTime=Default(time selection)
        /// and if IsValidEmail and isValidConfirm email and IsValidPhoneNumber method
        /// This method sets the Update button to enable/disable if all textfields are valid
        /// in the three scenarios when there  are no settings registered when settings are registered with 
        /// scenario 1:no email or phone number 
        /// scenario 2:EmailNumber not empty
        /// scenario 3: Phone Number not empty
        /// </summary>
        /// <returns></returns>
        public bool FieldsStatus()
        {
            // The button ends up enabled exactly when at least one of first name, last name,
            // range, email or phone is filled or non-Default, and both email and phone are either
            // blank or valid. EmailConfirm matters only when the email is filled. For example, a
            // blank form with only the phone set to an invalid number is disabled; setting only
            // the last name to "Smith" is enabled.
            bool namesTest = false;
            if (PerformNullOrEmptyCheck(this.FirstName) && PerformNullOrEmptyCheck(this.LastName))
            {

                // namesTest is true only when all five inputs are blank or Default; the
                // confirmation field plays no part.
                if (this.HearingAidTime.Equals(HearingAidTime.Default) && PerformNullOrEmptyCheck(this.Email) && PerformNullOrEmptyCheck(this.PhoneNumber))
                {
                    namesTest = true;
                }

            }

            bool validatedEmail = false;
            bool validatePhoneNumber = false;


            // A blank email passes. A filled email must be valid and must match the confirmation.
            if (!PerformNullOrEmptyCheck(this.Email))
            {
                if (ValidatorHelper.IsValidEmail(this.Email) && ValidatorHelper.isValidConfirmEmail(this.Email, this.EmailConfirm))
                {
                    validatedEmail = true;
                }
                else
                {
                    validatedEmail = false;
                }


            }
            else
            {
                validatedEmail = true;

            }

            // A blank phone passes; a filled one must satisfy the validator.
            if (!PerformNullOrEmptyCheck(this.PhoneNumber))
            {
                if (ValidatorHelper.IsValidPhoneNumber(this.PhoneNumber))
                {
                    validatePhoneNumber = true;
                }
                else
                {
                    validatePhoneNumber = false;
                }

            }
            else
            {
                validatePhoneNumber = true;

            }

            //if all textfields are empty, then the button is disabled
            if (namesTest == true)
            {
                ButtonEnabled = false; 
            }
            else
            {
                //if names are filled in but email and phone number are empty then the button is enabled
                if(!PerformNullOrEmptyCheck(this.FirstName) || !PerformNullOrEmptyCheck(this.LastName) || !this.HearingAidTime.Equals(HearingAidTime.Default))
                {
                    // Once any name or a range is given, the result depends only on email and
                    // phone being blank or valid.
                    if (validatePhoneNumber == true && validatedEmail == true)
                    {
                        ButtonEnabled = true;
                    }
                    else
                    {
                        ButtonEnabled = false;
                    }
                }
                //if only phone number is filled but it is valid, then the button is enabled
                else if (!PerformNullOrEmptyCheck(this.PhoneNumber) && validatePhoneNumber == true  && PerformNullOrEmptyCheck(this.Email) && validatedEmail == true || PerformNullOrEmptyCheck(this.PhoneNumber) && validatePhoneNumber == true && !PerformNullOrEmptyCheck(this.Email) && validatedEmail==true || !PerformNullOrEmptyCheck(this.PhoneNumber) && validatePhoneNumber == true && !PerformNullOrEmptyCheck(this.Email) && validatedEmail == true)
                {
                    // In the condition above, && binds tighter than ||, so three groups are ORed:
                    // phone only, email only, or both. This branch is reached only with blank
                    // names, a Default range and at least one of email or phone filled. A blank
                    // field always counts as validated, so the whole test reduces to both being
                    // validated.
                    ButtonEnabled = true; 
                }
                else
                {
                    ButtonEnabled = false; 
                } 
            }
            
            // Callers can use either the returned value or the event.
            SetUpdateButtonStatus?.Invoke(ButtonEnabled);
            return ButtonEnabled;
        }

        #endregion



        #region TestMethods

        /// <summary>
        /// Check if the entered email is the same
        /// </summary>
        /// <returns></returns>
        public bool isValidConfirmEmail()
        {
            // Compares the current Email and EmailConfirm without touching any error label or the
            // button state.
            return ValidatorHelper.isValidConfirmEmail(this.Email, this.EmailConfirm);
        }

        public bool IsValidEmail()
        {
            return ValidatorHelper.IsValidEmail(this.Email);
        }
        public bool IsValidPhoneNumber()
        {
            return ValidatorHelper.IsValidPhoneNumber(this.PhoneNumber);
        }

        public void ChangeStateToPersonalInformationView()
        {
            // The descriptor for the saved-account view supplies the four values copied below.
            NavigationDescriptor navigationDescriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_saved", null);

            // Count - 2 is the entry just beneath the top of the stack. The caller must ensure the
            // stack holds at least two entries, since a smaller count gives a negative index.
            if (NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count- 2] != null)
            {
                // Only an edit or add entry, as pushed by UpdateButtonPressed, is rewritten; any
                // other entry is left as it is.
                if (NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].Destination == "settings_personal_information_edit_saved" || NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].Destination == "settings_personal_information_add_saved")
                {
                    // The entry is changed in place, keeping its stack position, so all four
                    // identifying fields are replaced together to describe the saved-account page.
                    NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].Destination = navigationDescriptor.Destination;
                    NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].PageId = navigationDescriptor.PageId;
                    NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].TrackStateName = navigationDescriptor.TrackStateName;
                    NavigationViewModel.NavigationStack[NavigationViewModel.NavigationStack.Count - 2].TypeId = navigationDescriptor.TypeId;
                }
            }
        }

        #endregion

        #region HAt

        public string PrivacyPolicyTitle
        {
            get
            {
               return LabelProvider.Get("SET_17");
            }
        }

        public string PrivacyPolicyBody
        {
            get
            {
                return LabelProvider.Get("SET_22");
            }
        }


        #endregion
    }


    /// <summary>
    /// Helpers that map the saved fitting date to a HearingAidTime range and text,
    /// and store a new fitting date for a selected HearingAidTime.
    /// </summary>
   public static class HearingAidTimeMethods
    {
        /// <summary>
        /// Checks run from the narrowest range outward, mirroring GeType, so the text matches the
        /// preselected range. Both dates are truncated to midnight, so only calendar days are
        /// compared.
        /// </summary>
        public static string GetString()
        {
            DateTime Today = DateTime.Now.Date;

           DateTime savedDate = MyStorageManager.GetFittingDate().Date;

           // A matching day alone is not enough; month and year must also match, otherwise control
           // falls through to the month check.
           if (savedDate.Day.Equals(Today.Day))

           {
                if (savedDate.Month.Equals(Today.Month))
                {
                    if (savedDate.Year.Equals(Today.Year))
                    {
                        // The custom "yyy" pattern gives at least three year digits, so a
                        // four-digit year prints in full. The exact day is shown only for a date
                        // that is today.
                        return savedDate.ToString("dd MMMM yyy", App.LanguageCodeProvider.Formatter);
                    }
                }
            }
            // Same month and year as today, but a different day, shows month and year.
            if (savedDate.Month.Equals(Today.Month))
            {
                if (savedDate.Year.Equals(Today.Year)) 
                {
                    return savedDate.ToString("MMMM yyy", App.LanguageCodeProvider.Formatter); }
                }

            // Anything from exactly one year ago up to today shows the year only.
            // DateTime.MinValue never passes this test, so it reaches the check below.
            if (savedDate.CompareTo(Today.AddYears(-1)) >= 0)
            {
                return savedDate.ToString("yyy", App.LanguageCodeProvider.Formatter); }

            if (savedDate.Equals( DateTime.MinValue))
            {
                return "";}

            // Older than one year: the SET_77 label is prefixed to the year.
            return App.LabelProvider.Get("SET_77") + savedDate.ToString("yyy", App.LanguageCodeProvider.Formatter);

        }





        /// <summary>
        /// For each range, the date that SetNewFittingDate saves maps back to that same range. One
        /// exception: on the first day of a month, the ThisMonth date equals today and reads back
        /// as Today.
        /// </summary>
        public static HearingAidTime GeType()
        {
            DateTime Today = DateTime.Now.Date;

            DateTime fitDate = MyStorageManager.GetFittingDate().Date;

            // Day, month and year must all match today for Today.
            if (fitDate.Day.Equals(Today.Day))

            {
                if (fitDate.Month.Equals(Today.Month))
                {
                    if (fitDate.Year.Equals(Today.Year))
                    {
                        return HearingAidTime.Today;
                }
            }
            }
            if (fitDate.Month.Equals(Today.Month))
            {
                if (fitDate.Year.Equals(Today.Year)) { return HearingAidTime.ThisMonth; }
            }
            // Exactly one year ago still counts as ThisYear, because CompareTo returns 0 for equal
            // dates.
            if (fitDate.CompareTo(Today.AddYears(-1)) >= 0 )
            {
                return HearingAidTime.ThisYear; }

            // Reached only for dates older than one year, where DateTime.MinValue is singled out
            // as no date at all.
            if (fitDate.Equals(DateTime.MinValue))
            {
                return HearingAidTime.Default;
            }
            else
            {
                return HearingAidTime.More; }


        }



        /// <summary>
        /// Stores one representative date per range, chosen so that GeType places it back in that
        /// range.
        /// </summary>
        public static void SetNewFittingDate(HearingAidTime HTime)
        {
             DateTime Today = DateTime.Now.Date;

            switch (HTime)
            {

                case HearingAidTime.More:
                    // One day earlier than the ThisYear date, so it falls just outside the
                    // one-year window and reads back as More.
                    MyStorageManager.SaveFittingDate(Today.AddYears(-1).AddDays(-1));
                    break;
                case HearingAidTime.ThisYear:
                    // Exactly one year ago sits on the inclusive boundary of the one-year window,
                    // so it reads back as ThisYear.
                    MyStorageManager.SaveFittingDate(Today.AddYears(-1));
                    break;
                case HearingAidTime.ThisMonth:
                    // The first day of the current month; on the first of a month this equals
                    // today.
                    MyStorageManager.SaveFittingDate(new DateTime(Today.Year,Today.Month,1));
                    break;
                case HearingAidTime.Today:
                    MyStorageManager.SaveFittingDate(Today);

                    break;
                // For Default, nothing is saved and any previously stored fitting date stays in
                // place.
                default:
                    break;

            }



        }
    }

    }
