/*
 * Runs a multi-page onboarding sequence (hearing aid type, name, fitting time, location, then a
 * final page) from one view model, where Onboarding_PageType decides the label text, the skip
 * modal to open and the next destination. As the user advances, each page's answer is stored on
 * the shared OnboardingFlow.Instance. SaveFlow later writes those answers to MyStorageManager and
 * falls back to paired-device data when the flow lacks a form factor or fitting date. The skip
 * confirmation commands read the Destination of the last navigation stack entry to choose which
 * analytics action to track and, for Yes, which page to push. Each of them then invokes
 * DismissRequest.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.RuleEngine;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Command;
using LocationManager;
using SdkManager;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class OnboardingViewModel : HearingAidsTypeViewModel
    {
        /// <summary>
        /// Invoked at the end of every skip-dialog command, whether or not the destination matched
        /// a known skip modal; if no handler is assigned, the null-conditional call does nothing.
        /// </summary>
        public System.Action DismissRequest;
        /// <summary>
        /// Order matters: on the Fitting page, GoNextPage reads the selected row with
        /// ElementAt(index), so the list shown must use this order.
        /// </summary>
        public ObservableCollection<FitTime> FitTimeCollection;

        public RelayCommand YesButtonTapped { get; set; }
        public RelayCommand NoButtonTapped { get; set; }
        public RelayCommand CloseTapped { get; set; }
        public RelayCommand OpenSkipDialog { get; set; }

        /// <summary>
        /// Public backing field for Onboarding_PageType; assigning it directly has the same effect
        /// as the property, because the setter does nothing else.
        /// </summary>
        public Onboarding_PageType _Onboarding_PageType;

        public bool PrivacyPolicyAccepted()
        {
            return false;
        }

        /// <summary>
        /// Hold the raw text last set; the Name and Surname getters turn an empty string here into
        /// null.
        /// </summary>
        string _Name;
        string _Surname;

        // Callback
        public event Action<bool> FieldsAreFull;

        /// <summary>
        /// Binds the four dialog commands and builds the fitting-time options. Their titles are
        /// resolved from LabelProvider once, here, so a later label change does not reach existing
        /// FitTime items.
        /// </summary>
        public OnboardingViewModel()
        {
            YesButtonTapped = new RelayCommand(DialogYesPressed);
            NoButtonTapped = new RelayCommand(DialogNoPressed);
            CloseTapped = new RelayCommand(DialogClosePressed);
            OpenSkipDialog = new RelayCommand(SkipDialog);

            FitTimeCollection = new ObservableCollection<FitTime>()
                {
                    new FitTime() { Title = LabelProvider.Get("OB_20"), TimeType = HearingAidTime.Today },
                    new FitTime() { Title = LabelProvider.Get("OB_21"), TimeType = HearingAidTime.ThisMonth },
                    new FitTime() { Title = LabelProvider.Get("OB_22"), TimeType = HearingAidTime.ThisYear },
                    new FitTime() { Title = LabelProvider.Get("OB_23"), TimeType = HearingAidTime.More },
                };
        }

        /// <summary>
        /// Confirms a skip. The last stack entry's destination is one of the names that SkipDialog
        /// opens. The skipped page's analytics action is tracked, and the page after it is pushed.
        /// For example, "OnboardingPickDateSkip" pushes "OnboardingEnableLocation", the same target
        /// as GoNextPage on Fitting, but without storing a fit time or fitting date.
        /// </summary>
        private void DialogYesPressed()
        {
            // Check last destination
            if (this.NavigationViewModel?.NavigationStack?.LastOrDefault().Destination is string navigationDestination)
            {
                // Any other destination, or a null one (the pattern match fails), tracks nothing
                // and navigates nowhere; the dialog is still dismissed below.
                switch (navigationDestination)
                {
                    case "OnboardingSelectAidSkip":
                        Action.OnboardingSelectAidSkipConfirmationYes.Track(this.NavigationViewModel?.NavigationStack?.LastOrDefault());
                        GoTo("OnboardingEnterName", NavigationType.Push);
                        break;
                    case "OnboardingEnterNameSkip":
                        Action.OnboardingEnterNameSkipConfirmationYes.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        GoTo("OnboardingPickDate", NavigationType.Push);
                        break;
                    case "OnboardingPickDateSkip":
                        Action.OnboardingPickDateSkipConfirmationYes.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        GoTo("OnboardingEnableLocation", NavigationType.Push);
                        break;
                    case "OnboardingEnableLocationSkip":
                        Action.OnboardingEnableLocationSkipConfirmationYes.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        GoTo("OnboardingTYP", NavigationType.Push);
                        break;
                    default:
                        break;
                }
            }

            // Runs after the push above, so the new page is requested before the dialog is closed.
            DismissRequest?.Invoke();

        }
        /// <summary>
        /// Declines a skip: only the page-specific "No" action is tracked and no navigation
        /// happens, so the user stays on the page they tried to skip.
        /// </summary>
        private void DialogNoPressed()
        {
            // Check last destination
            if (this.NavigationViewModel?.NavigationStack?.LastOrDefault().Destination is string navigationDestination)
            {
                switch (navigationDestination)
                {
                    case "OnboardingPickDateSkip":
                        Action.OnboardingPickDateSkipConfirmationNo.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingEnterNameSkip":
                        Action.OnboardingEnterNameSkipConfirmationNo.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingSelectAidSkip":
                        Action.OnboardingSelectAidSkipConfirmationNo.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingEnableLocationSkip":
                        Action.OnboardingEnableLocationSkipConfirmationNo.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    default:
                        break;
                }
            }

            DismissRequest?.Invoke();
        }
        /// <summary>
        /// Same flow as DialogNoPressed, but it tracks the "Close" variants so analytics can tell
        /// closing the dialog apart from answering No.
        /// </summary>
        private void DialogClosePressed()
        {
            if (this.NavigationViewModel?.NavigationStack?.LastOrDefault().Destination is string navigationDestination)
            {
                switch (navigationDestination)
                {
                    case "OnboardingPickDateSkip":
                        Action.OnboardingPickDateSkipConfirmationClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingEnterNameSkip":
                        Action.OnboardingEnterNameSkipConfirmationClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingSelectAidSkip":
                        Action.OnboardingSelectAidSkipConfirmationClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    case "OnboardingEnableLocationSkip":
                        Action.OnboardingEnableLocationSkipConfirmationClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                        break;
                    default:
                        break;
                }
            }

            DismissRequest?.Invoke();
        }

        /// <summary>
        /// The setter raises no change notification, so the string properties below reflect a new
        /// page type only when they are read again.
        /// </summary>
        public Onboarding_PageType Onboarding_PageType
        {
            set { _Onboarding_PageType = value; }
            get { return _Onboarding_PageType; }
        }
        /// <summary>
        /// Returns an empty string for Splash and any page type not listed. OB_02 and OB_04 are
        /// also returned by the fixed secondary-text properties further down.
        /// </summary>
        public string TitleString
        {
            get
            {
                switch (Onboarding_PageType)
                {
                    case Onboarding_PageType.Types:
                        return LabelProvider.Get("OB_02");
                    case Onboarding_PageType.PersonalDetail:
                        return LabelProvider.Get("OB_04");
                    case Onboarding_PageType.Fitting:
                        return LabelProvider.Get("OB_19");
                    case Onboarding_PageType.LocationServices:
                        return LabelProvider.Get("OB_13");
                    case Onboarding_PageType.Done:
                        return LabelProvider.Get("OB_24");
                    case Onboarding_PageType.SkipAlert:
                        return LabelProvider.Get("OB_09");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Tracks the skip attempt, then opens that page's confirmation modal without animation.
        /// The destination names here are the exact keys that DialogYesPressed, DialogNoPressed and
        /// DialogClosePressed switch on. Splash, Done and SkipAlert have no skip case, so calling
        /// this on them does nothing.
        /// </summary>
        public void SkipDialog()
        {
            switch (Onboarding_PageType)
            {
                case Onboarding_PageType.Types:
                    Action.OnboardingSelectAidSkip.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    GoTo("OnboardingSelectAidSkip", NavigationType.ModalNoAnimation);
                    break;
                case Onboarding_PageType.PersonalDetail:
                    Action.OnboardingEnterNameSkip.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    GoTo("OnboardingEnterNameSkip", NavigationType.ModalNoAnimation);
                    break;
                case Onboarding_PageType.Fitting:
                    Action.OnboardingPickDateSkip.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    GoTo("OnboardingPickDateSkip", NavigationType.ModalNoAnimation);
                    break;
                case Onboarding_PageType.LocationServices:
                    Action.OnboardingEnableLocationSkip.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    GoTo("OnboardingEnableLocationSkip", NavigationType.ModalNoAnimation);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Precondition: on Types and Fitting, index must be a valid row of DeviceList or
        /// FitTimeCollection, because ElementAt throws ArgumentOutOfRangeException for the default
        /// -1. PersonalDetail and LocationServices ignore index.
        /// </summary>
        public void GoNextPage(int index = -1)
        {
            switch (Onboarding_PageType)
            {
                case Onboarding_PageType.Types:
                    // The chosen descriptor goes into the shared flow, and the base class
                    // selection is updated from the same index, before moving to the name page.
                    UpdateOnboardingFlowHearingAidType(DeviceList.ElementAt(index));
                    SelectHearingAidTypeByIndex(index);
                    GoTo("OnboardingEnterName", NavigationType.Push);
                    break;
                case Onboarding_PageType.PersonalDetail:
                    // Names are trimmed, and a null Name or Surname (the getters return null for
                    // empty text) stays null. Email, phone, consent and privacy are cleared. The
                    // account is saved at once and also kept in the flow, so SaveFlow saves it
                    // again.
                    Account saveAccount = new Account()
                    {
                        FirstName = Name?.Trim(),
                        LastName = Surname?.Trim(),
                        Email = null,
                        PhoneNumber = null,
                        Consensus = false,
                        Privacy = false,
                    };
                    // Save account
                    MyStorageManager.SaveAccount(saveAccount);
                    UpdateOnboardingFlowAccount(saveAccount);
                    GoTo("OnboardingPickDate", NavigationType.Push);
                    break;
                case Onboarding_PageType.Fitting:
                    // The FitTime is stored as chosen, and a concrete fitting date is then derived
                    // from its TimeType relative to now.
                    UpdateOnboardingFlowFitTime(FitTimeCollection.ElementAt(index));

                    // Today keeps the current date and time unchanged.
                    DateTime fittingDate = DateTime.Now;
                    switch (FitTimeCollection.ElementAt(index).TimeType)
                    {
                        case HearingAidTime.Today:
                            HearingAidTimeMethods.SetNewFittingDate(HearingAidTime.Today);
                            break;
                        case HearingAidTime.ThisMonth:
                            HearingAidTimeMethods.SetNewFittingDate(HearingAidTime.ThisMonth);
                            // Resets to midnight on the first of the current month. For example,
                            // the 15th at 10:30 becomes the 1st at 00:00.
                            fittingDate = new DateTime(fittingDate.Year, fittingDate.Month, 1);
                            break;
                        case HearingAidTime.ThisYear:
                            HearingAidTimeMethods.SetNewFittingDate(HearingAidTime.ThisYear);
                            // Same day and time one year earlier.
                            fittingDate = fittingDate.AddYears(-1);
                            break;
                        case HearingAidTime.More:
                            HearingAidTimeMethods.SetNewFittingDate(HearingAidTime.More);
                            // Exactly 366 days earlier, with the time of day kept.
                            fittingDate = fittingDate.AddDays(-366);
                            break;
                    }

                    // Stored only in the flow here; SaveFlow persists it when it is not
                    // default(DateTime).
                    UpdateOnboardingFlowFittingDate(fittingDate);
                    GoTo("OnboardingEnableLocation", NavigationType.Push);
                    break;
                case Onboarding_PageType.LocationServices:
                    // If we have permissions, track "enable" action
                    if (TelririaLocationManager.Instance.HasLocationPermissions && TelririaLocationManager.Instance.LocationEnabledAndAuthorized)
                    {
                        Action.OnboardingEnableLocationEnable.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    }
                    GoTo("OnboardingTYP", NavigationType.Push);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Only LocationServices, Done and SkipAlert have body text; every other page type gets an
        /// empty string.
        /// </summary>
        public string TextString
        {
            get
            {
                switch (Onboarding_PageType)
                {
                    case Onboarding_PageType.LocationServices:
                        return LabelProvider.Get("OB_27");
                    case Onboarding_PageType.Done:
                        return LabelProvider.Get("OB_25");
                    case Onboarding_PageType.SkipAlert:
                        return LabelProvider.Get("OB_10");
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Types and Fitting return an empty string here, as does any unlisted page type.
        /// </summary>
        public string ButtonTextString
        {
            get
            {
                switch (Onboarding_PageType)
                {
                    case Onboarding_PageType.Splash:
                        return LabelProvider.Get("OB_00");
                    case Onboarding_PageType.PersonalDetail:
                        return LabelProvider.Get("OB_07");
                    case Onboarding_PageType.LocationServices:
                        return LabelProvider.Get("OB_15");
                    case Onboarding_PageType.Done:
                        return LabelProvider.Get("OB_26");
                    case Onboarding_PageType.SkipAlert:
                        return LabelProvider.Get("OB_12");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// All four page types that SkipDialog handles share the OB_08 key. Done and unlisted types
        /// return an empty string.
        /// </summary>
        public string Button2TextString
        {
            get
            {
                switch (Onboarding_PageType)
                {
                    case Onboarding_PageType.Splash:
                        return LabelProvider.Get("OB_01");
                    case Onboarding_PageType.Types:
                        return LabelProvider.Get("OB_08");
                    case Onboarding_PageType.PersonalDetail:
                        return LabelProvider.Get("OB_08");
                    case Onboarding_PageType.Fitting:
                        return LabelProvider.Get("OB_08");
                    case Onboarding_PageType.LocationServices:
                        return LabelProvider.Get("OB_08");
                    case Onboarding_PageType.SkipAlert:
                        return LabelProvider.Get("OB_11");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Unlike the page-type switches above, these getters always return a fixed key. Several
        /// keys are shared with other properties: OB_02 and OB_04 with TitleString, and OB_07 and
        /// OB_08 with the button texts.
        /// </summary>
        public string Onboarding_types_secondary_text1
        {
            get
            {
                return LabelProvider.Get("OB_02");
            }
        }
        public string Onboarding_types_secondary_text2
        {
            get
            {
                return LabelProvider.Get("OB_03");
            }
        }
        public string Onboarding_types_secondary_text3
        {
            get
            {
                return LabelProvider.Get("OB_04");
            }
        }
        public string Onboarding_types_alert_title
        {
            get
            {
                return LabelProvider.Get("OB_05");
            }
        }
        public string Onboarding_types_alert_info_text1
        {
            get
            {
                return LabelProvider.Get("OB_06");
            }
        }
        public string Onboarding_types_alert_info_text2
        {
            get
            {
                return LabelProvider.Get("OB_07");
            }
        }
        public string Onboarding_types_alert_info_text3
        {
            get
            {
                return LabelProvider.Get("OB_08");
            }
        }
        /// <summary>
        /// Reuse OB_05 and OB_06, the same keys as Onboarding_types_alert_title and
        /// Onboarding_types_alert_info_text1.
        /// </summary>
        public string Onboarding_personaldetails_firstname_placeholder
        {
            get
            {
                return LabelProvider.Get("OB_05");
            }
        }
        public string Onboarding_personaldetails_lastname_placeholder
        {
            get
            {
                return LabelProvider.Get("OB_06");
            }
        }

        /// <summary>
        /// OB_15 is also ButtonTextString for LocationServices.
        /// </summary>
        public string Onboarding_personaldetails_alert_title
        {
            get
            {
                return LabelProvider.Get("OB_14");
            }
        }
        public string Onboarding_personaldetails_alert_text
        {
            get
            {
                return LabelProvider.Get("OB_15");
            }
        }
        public string Onboarding_personaldetails_alert_button1_text
        {
            get
            {
                return LabelProvider.Get("OB_16");
            }
        }
        public string Onboarding_personaldetails_alert_button2_text
        {
            get
            {
                return LabelProvider.Get("OB_17");
            }
        }

        /// <summary>
        /// Reuse OB_26, OB_27 and OB_25, which ButtonTextString on Done, TextString on
        /// LocationServices and TextString on Done also return.
        /// </summary>
        public string Onboarding_location_alert_text
        {
            get
            {
                return LabelProvider.Get("OB_26");
            }
        }
        public string Onboarding_location_alert_button1_text
        {
            get
            {
                return LabelProvider.Get("OB_27");
            }
        }
        public string Onboarding_location_alert_button2_text
        {
            get
            {
                return LabelProvider.Get("OB_25");
            }
        }


        /// <summary>
        /// Reading writes null back into _Name when it is empty, so the getter never returns "".
        /// Whitespace-only text is kept as is.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_Name))
                {
                    _Name = null;
                }
                return _Name;
            }
            set
            {
                _Name = value;
                // Runs on every assignment with the raw value, so typing in either field
                // re-evaluates FieldsAreFull.
                FieldsStatus();
            }
        }
        /// <summary>
        /// Mirrors Name: the getter turns an empty _Surname into null, and the setter re-checks
        /// both fields.
        /// </summary>
        public string Surname
        {
            get
            {
                if (string.IsNullOrEmpty(_Surname))
                {
                    _Surname = null;
                }
                return _Surname;
            }
            set
            {
                _Surname = value;
                FieldsStatus();
            }
        }

        /// <summary>
        /// Reads the backing fields, not the getters, so an empty string still counts as non-null
        /// here. For example, Name "Ann" with Surname null raises nothing; Surname " " raises
        /// false; Name "Ann" with Surname "Lee" raises true.
        /// </summary>
        public void FieldsStatus()
        {
            if (_Name != null && _Surname != null)
            {
                if (_Name.Trim() != "" && _Surname.Trim() != "")
                {
                    FieldsAreFull?.Invoke(true);
                }
                else
                {
                    FieldsAreFull?.Invoke(false);
                }
            }
        }

        /// <summary>
        /// These setters write into the OnboardingFlow singleton, so the values are shared across
        /// view model instances until they are overwritten.
        /// </summary>
        public void UpdateOnboardingFlowAccount(Account account)
        {
            OnboardingFlow.Instance.Account = account;
        }
        public void UpdateOnboardingFlowHearingAidType(HAFormFactorDescriptor hearingAidType)
        {
            OnboardingFlow.Instance.HearingAidFormFactor = hearingAidType;
        }
        public void UpdateOnboardingFlowFitTime(FitTime fitTime)
        {
            OnboardingFlow.Instance.FitTime = fitTime;
        }
        public void UpdateOnboardingFlowFittingDate(DateTime fittingDate)
        {
            // Retain onboarding data in the Onboarding Flow model
            OnboardingFlow.Instance.FittingDate = fittingDate;
        }

        /// <summary>
        /// Persists each flow value that is set. When the flow has no form factor or no fitting
        /// date, the paired device's value is saved instead, but only if SDKManagerPairingHelper
        /// reports that value as available; otherwise nothing is saved for that item. An unset
        /// FittingDate is detected by comparing it with default(DateTime). The rule engine's
        /// completion date is set to now every time, even when nothing else is saved.
        /// </summary>
        public void SaveFlow()
        {
            // Save Account if exists
            if (OnboardingFlow.Instance.Account != null)
                MyStorageManager.SaveAccount(OnboardingFlow.Instance.Account);

            // Save Hearing Aid Type if exists
            if (OnboardingFlow.Instance.HearingAidFormFactor != null)
                MyStorageManager.SaveHearingAidFormFactor(OnboardingFlow.Instance.HearingAidFormFactor.FormFactor);
            else if (SDKManagerPairingHelper.IsFormFactorCurrentlyAvailable())
                MyStorageManager.SaveHearingAidFormFactor(SDKManager.Instance.PairedDevice.Info.HearingAidType);

            // Save FitTime if it exists
            if (OnboardingFlow.Instance.FitTime != null)
                MyStorageManager.SaveFitTime(OnboardingFlow.Instance.FitTime);

            // Save or Update Fitting Date
            if (OnboardingFlow.Instance.FittingDate != default(DateTime))
                MyStorageManager.SaveFittingDate(OnboardingFlow.Instance.FittingDate);
            else if (SDKManagerPairingHelper.IsFittingDateCurrentlyAvailable())
                MyStorageManager.SaveFittingDate(SDKManager.Instance.PairedDevice.Usage.FittingDate);

            // Save Rule Engine Completion Date
            TelririaRuleRequest.Instance.OnboardingCompletionDate = DateTime.Now;
        }

        /// <summary>
        /// One row of FitTimeCollection. Title is the localized label, and TimeType is read by
        /// GoNextPage to derive the fitting date; TimeType is a public field, not a property.
        /// </summary>
        public class FitTime
        {
            public string Title { get; set; }
            public HearingAidTime TimeType;
        }
    }
}
