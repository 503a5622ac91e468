/*
 * Collects and validates the customer's first name, last name, email, confirmation email and phone
 * number for an appointment request, prefilled from the stored account. Each field setter stores
 * the value, updates that field's error-label flag (whose setter raises SetBarStatus), clears the
 * field's FirstTime flag, and recomputes both ContinueButtonEnabled and CanContinue. Continue
 * copies the fields into an account, saves it if the save-data toggle is on, and hands it to
 * AppointmentFlow. For stores without online booking it first requests a callback, then raises
 * OnCallCompleted. HandleApplyArguments fills the analytics context for this page from
 * AppointmentFlow and the navigation stack.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Telriria.AdobeAnalytics;
using Xamarin.Essentials;
using GalaSoft.MvvmLight.Command;
using Java.Util;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using Newtonsoft.Json;
using Action = System.Action;
using Adobe_Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class BookAppointmentPersonalDetailViewModel : MyBaseViewModel
    {
        #region FirstTime

        /// <summary>
        /// Each FirstTime flag starts true and is cleared by the first assignment to its property,
        /// including assignments made by Prefill. updateContinueButtonEnabled keeps the button
        /// disabled until all five are false.
        /// </summary>
        public bool FirstNameFirstTime = true;

        public bool LastNameFirstTime = true;

        public bool EmailFirstTime = true;

        public bool ConfirmEmailFirstTime = true;

        public bool PhoneNumberFirstTime = true;

        #endregion

        #region RelayCommands

        public RelayCommand ContinueButtonCommand { get; set; }
        
        #endregion

        #region API

        /// <summary>
        /// Backing field for NetworkCallInProgress. Writing the property instead of this field also
        /// re-evaluates the Continue button, which stays disabled while the flag is true.
        /// </summary>
        public bool _NetworkCallInProgress = false;

        public bool NetworkCallInProgress
        {
            get => _NetworkCallInProgress;
            set
            {
                Set(() => NetworkCallInProgress, ref _NetworkCallInProgress, value);
                // Recomputing here turns Continue off for the length of the callback request and
                // re-evaluates it once the flag is cleared.
                updateContinueButtonEnabled();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by each error-label flag setter with the new hidden value and the field's index:
        /// 1 first name, 2 last name, 3 email, 4 confirmation email, 5 phone number.
        /// </summary>
        public event Action<bool, int> SetBarStatus;
        /// <summary>
        /// Raised when Continue finishes without an exception: at once for online-booking stores,
        /// or after the callback request for the others.
        /// </summary>
        public event Action OnCallCompleted;

        /// <summary>
        /// Raised with two label texts when the callback request or its logging throws.
        /// </summary>
        public event Action<string, string> ShouldPresentNetworkErrorAlert;
        #endregion

        #region Fields

        /// <summary>
        /// Phone pattern read from app configuration. The constructor replaces it with the
        /// configured default if the pattern cannot be compiled.
        /// </summary>
        private string ValidRegex = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.PhoneNumberRegex);
        private string _FirstName;
        private string _FirstNameErrorLabel;
        private bool _FirstNameErrorLabelHidden;

        private string _LastName;
        private bool _LastNameErrorLabelHidden;

        private string _Email;
        private bool _EmailErrorLabelHidden;

        private string _ConfirmEmail;
        private bool _ConfirmEmailErrorLabelHidden;

        private string _PhoneNumber;
        private bool _PhoneNumberErrorLabelHidden;

        #endregion


        public BookAppointmentPersonalDetailViewModel()
        {
            Title = LabelProvider.Get("BA_45");
            // All five error labels start hidden, so no error shows before the user types. Each of
            // these setters also raises SetBarStatus.
            FirstNameErrorLabelHidden = true;
            LastNameErrorLabelHidden = true;
            EmailErrorLabelHidden = true;
            ConfirmEmailErrorLabelHidden = true;
            PhoneNumberErrorLabelHidden = true;

            #region Commands

            ContinueButtonCommand = new RelayCommand(ContinueButtonPressed);
            
            #endregion
            
            // Matching an empty string forces the pattern to compile. An invalid or null pattern
            // throws an ArgumentException here (ArgumentNullException derives from it), and the
            // default pattern takes its place.
            try
            {
                var test = Regex.Match("", ValidRegex);
            }
            catch (ArgumentException e)
            {
                this.Log($"AppConfigError: the given PhoneRegex is not valid, backink up using the default PhoneRegex");
                ValidRegex = AppConfigurationProvider.Instance.GetDefaultValue(AppConfigurationItemKey.PhoneNumberRegex);
            }
            // Prefill must run after the pattern check, because the PhoneNumber setter validates
            // with ValidRegex.
            Prefill();
        }

        public override void HandleApplyArguments(ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);
            if (ctxData.Component == null)
                ctxData.Component = Component.Build();
            // Each call replaces the BookAnAppointmentOnline record, so values from an earlier
            // pass never carry over.
            ctxData.Component.BookAnAppointmentOnline = new BookAnAppointment();
            // For online booking the record gets step "2" and the chosen slot. For example, a slot
            // at 14:05 on a Tuesday gives WeekDay "Tuesday" and Time "14:05", on a 24-hour clock.
            if (AppointmentFlow.Instance.Store.OnLineBookingStatus)
            {
                ctxData.Component.BookAnAppointmentOnline.Step = "2";
                ctxData.Component.BookAnAppointmentOnline.WeekDay = AppointmentFlow.Instance.Datetime.DayOfWeek.ToString();
                ctxData.Component.BookAnAppointmentOnline.Time = AppointmentFlow.Instance.Datetime.ToString("HH:mm");
                ctxData.Page.PageInfo.BookingType = "Online Booking";
            }
            else
            {
                ctxData.Page.PageInfo.BookingType = "Call Me Back";
            }

            // The stack is scanned in its enumeration order, and the first Calendar or
            // MyAppointment page decides the flow. A MyAppointment page whose entry is not
            // "MyAppointments" counts as the store locator flow. If neither page is present,
            // BookingFlow keeps whatever value it already had.
            foreach (var item in NavigationViewModel.NavigationStack)
            {
                if (item.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    break;
                }
                
                if (item.PageId == (long)ConditionalLogicInfo.MyAppointment)
                {
                    if (item.PageEntry == "MyAppointments")
                    {
                        ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                        break;
                    }

                    ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                    break;
                }
            }
        }

        /// <summary>
        /// Copies only non-null account values, each through its setter, so prefilled fields are
        /// validated and count as already set. Both email fields get the stored email, so the
        /// confirmation matches from the start.
        /// </summary>
        public void Prefill()
        {
            Account account = MyStorageManager.RetrieveAccount();
            if (account != null)
            {
                if (account.FirstName != null)
                    FirstName = account.FirstName;
                if (account.LastName != null)
                    LastName = account.LastName;
                if (account.Email != null)
                {
                    Email = account.Email;
                    ConfirmEmail = account.Email;
                }
                
                if (account.PhoneNumber != null)
                    PhoneNumber = account.PhoneNumber;
            }
        }
        
        
        
        // MARK: - Interactions
        
        private async void ContinueButtonPressed()
        {
            Account account;
            // Tracking happens before anything else, against the current top page. The
            // null-conditional operators pass null when there is no navigation stack.
            Adobe_Action.BookAnAppointmentDetailsContinue.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
            account = MyStorageManager.RetrieveAccount();
            if (account != null)
            {
                // Names are trimmed when copied, while email and phone are copied as typed.
                // Privacy is set to true in both branches, and Consensus comes from the marketing
                // toggle.
                account.FirstName = FirstName?.Trim();
                account.LastName = LastName?.Trim();
                account.Email = Email;
                account.PhoneNumber = PhoneNumber;
                account.Consensus = MarketButtonSelected;
                account.Privacy = true;
            }
            else
            {
                account = new Account()
                {
                    FirstName = FirstName?.Trim(),
                    LastName = LastName?.Trim(),
                    Email = Email,
                    PhoneNumber = PhoneNumber,
                    Consensus = MarketButtonSelected,
                    Privacy = true,
                };
            }
            // Saving to storage depends on the save-data toggle, which defaults to true. The
            // account is handed to AppointmentFlow whether or not it was saved.
            if (ButtonSavedataSelected)
                MyStorageManager.SaveAccount(account);
            AppointmentFlow.Instance.Account = account;
            try
            {
                // Only stores without online booking make the callback request here; the online
                // path goes straight to OnCallCompleted.
                if (!OnlineBookingStatus){
                    NetworkCallInProgress = true;
                    await App.ConnectionHandler.RequestCallback(account, AppointmentFlow.Instance.Store);
                    LogTracker.Entities.Cloud.Store.LogCallMeBack(AppointmentFlow.Instance.Store.ShopNumber);
                    NetworkCallInProgress = false;
                }
                OnCallCompleted?.Invoke();
            }
            catch (Exception e)
            {
                // A failure in the request or in the logging clears the busy flag so Continue can
                // be enabled again, then asks the view to show the network error.
                NetworkCallInProgress = false;
                this.Log("Network Error: " + e);
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
            }
        }
        

        #region Properties API

        public string TitleSection => LabelProvider.Get("BA_12");

        public string LabelHeader => LabelProvider.Get("BA_13");

        public string LabelSaveData => LabelProvider.Get("BA_19");

        public string LabelConsent => LabelProvider.Get("BA_20");
        
        
        public string FirstName
        {
            get => _FirstName;
            set
            {
                Set(() => FirstName, ref _FirstName, value);
                // PerformNullOrEmptyCheck returns true for null, empty or whitespace-only text, so
                // the label is hidden only when the name has a visible character. For example, "
                // " shows the error and " Jo" hides it.
                FirstNameErrorLabelHidden = !PerformNullOrEmptyCheck(value);
                FirstNameFirstTime = false;
                updateContinueButtonEnabled();
                UpdateCanContinue();
            }
        }

        public string FirstNamePlaceHolder => LabelProvider.Get("BA_14");

        public string FirstNameErrorLabel
        {
            get => LabelProvider.Get("BA_24");
            set => Set(() => FirstNameErrorLabel, ref _FirstNameErrorLabel, value);
        }

        public bool FirstNameErrorLabelHidden
        {
            get => _FirstNameErrorLabelHidden;
            set
            {
                Set(() => FirstNameErrorLabelHidden, ref _FirstNameErrorLabelHidden, value);
                SetBarStatus?.Invoke(value, 1);
            }
        }
        
         private bool PerformNullOrEmptyCheck(string value)
         {
             return string.IsNullOrWhiteSpace(value);
         }

        public string LastName
        {
            get => _LastName;
            set
            {
                Set(() => LastName, ref _LastName, value);
                // Same rule as the first name: whitespace-only or null text shows the error.
                LastNameErrorLabelHidden = !PerformNullOrEmptyCheck(value);
                LastNameFirstTime = false;
                updateContinueButtonEnabled();
                UpdateCanContinue();
            }
        }
        
        public string LastNamePlaceHolder => LabelProvider.Get("BA_15");

        public string LastNameErrorLabel => LabelProvider.Get("BA_25");

        public bool LastNameErrorLabelHidden
        {
            get => _LastNameErrorLabelHidden;
            set
            {
                Set(() => LastNameErrorLabelHidden, ref _LastNameErrorLabelHidden, value);
                SetBarStatus?.Invoke(value, 2);
            }
        }
        
        public string Email
        {
            get => _Email;
            set
            {
                Set(() => Email, ref _Email, value);
                // The label is hidden when IsValidEmail matches. The confirmation is re-checked
                // only once it holds text, because isValidConfirmEmail lowercases ConfirmEmail and
                // needs a value.
                EmailErrorLabelHidden = IsValidEmail();
                if (!string.IsNullOrEmpty(ConfirmEmail))
                    ConfirmEmailErrorLabelHidden = isValidConfirmEmail();
                
                EmailFirstTime = false;
                updateContinueButtonEnabled();
                UpdateCanContinue();
            }
        }

        public string EmailPlaceholder => LabelProvider.Get("BA_16");

        public string EmailErrorLabel => LabelProvider.Get("BA_26");

        public bool EmailErrorLabelHidden
        {
            get => _EmailErrorLabelHidden;
            set {
                Set(() => EmailErrorLabelHidden, ref _EmailErrorLabelHidden, value);
                SetBarStatus?.Invoke(value, 3);
            }
        }

        public string ConfirmEmail
        {
            get => _ConfirmEmail;
            set
            {
                Set(() => ConfirmEmail, ref _ConfirmEmail, value);
                // The confirmation is compared with Email ignoring case; while Email is null the
                // label shows.
                ConfirmEmailErrorLabelHidden = isValidConfirmEmail();
                ConfirmEmailFirstTime = false;
                updateContinueButtonEnabled();
                UpdateCanContinue();
            }
        }

        public string ConfirmEmailPlacehloder => LabelProvider.Get("BA_17");

        public string ConfirmEmailErrorLabel => LabelProvider.Get("BA_27");

        public bool ConfirmEmailErrorLabelHidden
        {
            get => _ConfirmEmailErrorLabelHidden;
            set
            {
                Set(() => ConfirmEmailErrorLabelHidden, ref _ConfirmEmailErrorLabelHidden, value);
                SetBarStatus?.Invoke(value, 4);
            }
        }

        public string PhoneNumber
        {
            get => _PhoneNumber;
            set
            {
                Set(() => PhoneNumber, ref _PhoneNumber, value);
                // The label is hidden when the configured phone pattern matches.
                PhoneNumberErrorLabelHidden = IsValidPhoneNumber();
                PhoneNumberFirstTime = false;
                updateContinueButtonEnabled();
                UpdateCanContinue();
            }
        }

        public string PhoneNumberPlaceholder => LabelProvider.Get("BA_18");

        public string PhoneNumberErrorLabel => LabelProvider.Get("BA_28");

        public bool PhoneNumberErrorLabelHidden
        {
            get => _PhoneNumberErrorLabelHidden;
            set
            {
                Set(() => PhoneNumberErrorLabelHidden, ref _PhoneNumberErrorLabelHidden, value);
                SetBarStatus?.Invoke(value, 5);
            }
        }
        

        /// <summary>
        /// Separate from ContinueButtonEnabled: true as soon as both names contain non-whitespace
        /// text, regardless of email, phone or network state.
        /// </summary>
        private bool _CanContinue;
        public bool CanContinue
        {
            get
            {
                return _CanContinue;
            }

            set
            {
                 Set(() => CanContinue, ref _CanContinue, value);
            }
        }

        private void UpdateCanContinue()
        {
            CanContinue = !string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName);
        }

        public void Initialize()
        {

        }

        // MARK: - Validations
        
        public bool IsValidEmail()
        {
            if (Email != null)
            {
                var match = Regex.Match(Email, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                if (match.Success)
                    return true;
                return false;
            }
            return false;
        }

        public bool isValidConfirmEmail()
        {
            if (Email != null)
            {
                string emailLowercase = Email.ToLower();
                string confirmEmailLowerCase = ConfirmEmail.ToLower();
                if (confirmEmailLowerCase.Equals(emailLowercase))
                    return true;
                return false;
            }
            return false;
        }

        public bool IsValidPhoneNumber()
        {
            if (PhoneNumber != null)
            {
                // Regex.Match succeeds on a match anywhere in the text, so whether the whole
                // number must fit depends on anchors in the configured pattern.
                var match = Regex.Match(PhoneNumber, ValidRegex);
                if (match.Success)
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Raised on every assignment to ContinueButtonEnabled, even when the value is unchanged.
        /// </summary>
        public event Action ChangeContinueButtonState;
        
        private bool _ContinueButtonEnabled;
        public bool ContinueButtonEnabled 
        {
            get
            {
                return _ContinueButtonEnabled;
            }
            set
            {
                  Set(() => ContinueButtonEnabled, ref _ContinueButtonEnabled, value);
                 ChangeContinueButtonState?.Invoke();
            }
        }

        public void updateContinueButtonEnabled()
        {
            // Enabled only when no network call is in progress, every field has been set at least
            // once and all five error labels are hidden.
            if (!FirstNameFirstTime && !LastNameFirstTime &&  !EmailFirstTime && !ConfirmEmailFirstTime && !PhoneNumberFirstTime)
            {
                ContinueButtonEnabled = !NetworkCallInProgress && FirstNameErrorLabelHidden && LastNameErrorLabelHidden && EmailErrorLabelHidden && ConfirmEmailErrorLabelHidden && PhoneNumberErrorLabelHidden;
            }
            else
            {
                // While any field is untouched the button stays off, whatever the error labels
                // say. For example, a stored account with no phone number leaves
                // PhoneNumberFirstTime true until the user types one.
                ContinueButtonEnabled = false;
            }
            
        }
        
        /// <summary>
        /// Defaults to true, so Continue saves the account to storage unless the user turns this
        /// off.
        /// </summary>
        private bool _ButtonSaveDataSelected=true;
        public bool ButtonSavedataSelected { 
            get
            {
                return _ButtonSaveDataSelected;
            }
            set
            {
                 Set(() => ButtonSavedataSelected, ref _ButtonSaveDataSelected, value);
            }
        }

        public bool isBookNotAvaible => AppointmentFlow.Instance.BookNotAvailable;

        /// <summary>
        /// Read from AppointmentFlow's current store on each access. Continue uses it to decide
        /// whether to request a callback.
        /// </summary>
        public bool OnlineBookingStatus => AppointmentFlow.Instance.Store.OnLineBookingStatus;

        public string MarketConsentMessage => LabelProvider.Get("BA_22");

        public string MarketPolicyMessage =>  "Read market Policy.*";

        /// <summary>
        /// Starts false and is copied to the account's Consensus flag on Continue.
        /// </summary>
        private bool _MarketButtonSelected;
        public bool MarketButtonSelected
        {
            get
            {
                return _MarketButtonSelected;
            }
            set
            {
                 Set(() => MarketButtonSelected, ref _MarketButtonSelected, value);
            }
        }



        public string ButtonText => LabelProvider.Get("BA_23");

        public string PositiveButtonText => LabelProvider.Get("AL_05");

        public string NegativeButtonText => LabelProvider.Get("AL_04");


        public void GoToBookAppointmentSummary()
        {
            GoTo("book_appointment_summary");
        }
        
        public void GoToBookAppointmentConfirmationDetail()
        {
            GoTo("book_appointment_thankyoupage");
        }

        #endregion

    }
}
