/*
 * Drives a privacy consent screen with one mandatory field (the first) and two optional ones (the
 * second and third). Init reads the last navigation destination to pick a mode. In onboarding or
 * from-settings mode, the consent group is loaded from config, every field starts unchecked, and
 * the action button accepts the policy. In "settings_privacy" mode, the group is loaded from
 * storage, the stored answers are shown, and the button asks the view for a revoke popup. Field
 * setters write straight into the shared PrivacyGroup, while views react to the events and call
 * back into the public methods.
 */
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;

namespace Telriria.ViewModels
{
    public class PrivacyPolicyViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Stays null until Init assigns it, and an unknown PageType leaves it null.
        /// </summary>
        public RelayCommand ButtonPushed { get; set; }
        /// <summary>
        /// Plain field with no change notification, so ActionButtonText is not re-raised when
        /// Status changes.
        /// </summary>
        public PrivacyStatus Status;
        string _ActionButtonText;
        string _SecondFieldButtonText;
        string _ThirdFieldButtonText;
        bool _FirstFieldAccepted;
        bool _SecondFieldAccepted;
        bool _ThirdFieldAccepted;
        string _ToastMessage;

        public event Action PresentRevokePopUp;
        public event Action SecondPresentPopUp;
        public event Action ThirdPresentPopUp;
        public event Action GoToNextPageAndroid;
        public event Action DismissPage;
        public event Action ShowToast;
        public event Action PrivacyPolicyCloseAction;

        public string PageType { get; set; }
        /// <summary>
        /// Replaced in Init; the field setters write into whichever instance is current, which is
        /// why Init loads the group before setting the fields.
        /// </summary>
        PrivacyPolicyGroup PrivacyGroup = new PrivacyPolicyGroup();
        public AnimatorDescriptor AnimDesc = new AnimatorDescriptor("animation_waves_0_", 2, 0);
        public PrivacyPolicyViewModel()
        {
        }

        public void Init() 
        {
            // A missing stack or a blank destination falls back to "PrivacyPolicyFromSettings" on
            // the next line.
            PageType = NavigationViewModel?.NavigationStack?.LastOrDefault()?.Destination;
            if (string.IsNullOrWhiteSpace(PageType))
                PageType = "PrivacyPolicyFromSettings";
            // Static flag set here; nothing in this class sets it back to false.
            PrivacyPolicyGroup.PrivacyPolicyIsShowing = true;
            switch (PageType)
            {
                case "PrivacyPolicyFromSettings":
                case "PrivacyPolicyOnboarding":
                    PrivacyGroup = PrivacyPolicyGroup.GetFromConfig();
                    Status = PrivacyStatus.PrivacyDenied;
                    // The chained assignment runs every setter, so the second and third setters
                    // each store Declined, set a toast message and raise ShowToast.
                    FirstFieldAccepted = SecondFieldAccepted = ThirdFieldAccepted = false;
                    ButtonPushed = new RelayCommand(AcceptPrivacyPolicy);
                    break;
                case "settings_privacy":
                    PrivacyGroup = PrivacyPolicyGroup.GetFromStorage();
                    Status = PrivacyStatus.PrivacyAccepted;
                    Title = LabelProvider.Get("SET_00");
                    // Set to true without reading storage, and the setter also writes Accepted
                    // into SensitiveData.
                    FirstFieldAccepted = true;
                    SecondFieldAccepted = PrivacyGroup.PromotionalInformation.Answer == AnswerType.Accepted;
                    ThirdFieldAccepted = PrivacyGroup.CommercialProfiling.Answer == AnswerType.Accepted;
                    ButtonPushed = new RelayCommand(CallPresentRevokePopUp);
                    break;
                default:
                    break;
            }
        }

        public bool OnlyMandatoryFlag => ConditionalLogicProvider.Logics.SingleMandatoryFlagPrivacyPolicy;
        public string TitleText => LabelProvider.Get("SET_17");
        public string BodyText => LabelProvider.Get("SET_22");
        public string ShowMoreBtnTxt => LabelProvider.Get("SET_67");
        public string ShowLessBtnTxt => LabelProvider.Get("SET_68");
        /// <summary>
        /// Denied shows the SET_69 label and any other status shows PF_06, the same pair the
        /// optional field buttons use.
        /// </summary>
        public string ActionButtonText => Status == PrivacyStatus.PrivacyDenied ? LabelProvider.Get("SET_69") : LabelProvider.Get("PF_06");
        public string SecondFieldButtonText
        {
            get => _SecondFieldButtonText;
            set => Set(ref _SecondFieldButtonText, value);
        }
        public string ThirdFieldButtonText
        {
            get => _ThirdFieldButtonText;
            set => Set(ref _ThirdFieldButtonText, value);
        }
        public string PopUpTitle => LabelProvider.Get("SET_70");
        public string PopUpMandatoryMessage => LabelProvider.Get("SET_71");
        public string PopUpOptionaSecondFieldlMessage => LabelProvider.Get("SET_90");
        public string PopUpOptionalThirdFieldMessage => LabelProvider.Get("SET_91");
        public string PopUpCancelButtonTitle => LabelProvider.Get("SET_73");
        public string PopUpButtonConfirmTitle => LabelProvider.Get("SET_72");

        public string FirstFieldTitle => LabelProvider.Get("SET_89");
        public string FirstFieldText => LabelProvider.Get("SET_86");

        public string SecondFieldTitle => LabelProvider.Get("SET_90");
        public string SecondFieldText => LabelProvider.Get("SET_87");

        public string ThirdFieldTitle => LabelProvider.Get("SET_91");
        public string ThirdFieldText => LabelProvider.Get("SET_88");

        public bool FirstFieldAccepted
        {
            get => _FirstFieldAccepted;
            set
            {
                // The answer is written before Set, so the group is updated even when the value
                // did not change.
                PrivacyGroup.SensitiveData.Answer = value ? AnswerType.Accepted : AnswerType.Declined;
                Set(ref _FirstFieldAccepted, value);
            }
        }
        public bool SecondFieldAccepted
        {
            get => _SecondFieldAccepted;
            set
            {
                PrivacyGroup.PromotionalInformation.Answer = value ? AnswerType.Accepted : AnswerType.Declined;
                // Accepting gives toast SET_94 and button SET_69, while declining gives SET_93 and
                // PF_06.
                ToastMessage = value ? LabelProvider.Get("SET_94") : LabelProvider.Get("SET_93");
                SecondFieldButtonText = value ? LabelProvider.Get("SET_69") : LabelProvider.Get("PF_06");
                ShowToast?.Invoke();
                Set(ref _SecondFieldAccepted, value);
            }
        }
        public bool ThirdFieldAccepted
        {
            get => _ThirdFieldAccepted;
            set
            {
                PrivacyGroup.CommercialProfiling.Answer = value ? AnswerType.Accepted : AnswerType.Declined;
                ToastMessage = value ? LabelProvider.Get("SET_94") : LabelProvider.Get("SET_93");
                ThirdFieldButtonText = value ? LabelProvider.Get("SET_69") : LabelProvider.Get("PF_06");
                ShowToast?.Invoke();
                Set(ref _ThirdFieldAccepted, value);
            }
        }
        /// <summary>
        /// The close button is hidden only in the from-settings mode.
        /// </summary>
        public bool IsCloseButtonHidden => PageType == "PrivacyPolicyFromSettings";
        public string ToastMessage
        {
            get => _ToastMessage;
            set => Set(ref _ToastMessage, value);
        }

        /// <summary>
        /// Tapping an already accepted optional field only raises its popup and returns, so turning
        /// a field off goes through the view. Tapping a declined field accepts it (the negation
        /// always yields true here) and saves. Other enum values do nothing.
        /// </summary>
        public void optionalButtonPressed(ButtonPressed buttonPressed)
        {
            if (buttonPressed == ButtonPressed.Second)
            {
                if (SecondFieldAccepted)
                {
                    SecondPresentPopUp?.Invoke();
                    return;
                }
                SecondFieldAccepted = !SecondFieldAccepted;
                SaveOptionalData(2);
            }
            else if (buttonPressed == ButtonPressed.Third)
            {
                if (ThirdFieldAccepted)
                {
                    ThirdPresentPopUp?.Invoke();
                    return;
                }
                ThirdFieldAccepted = !ThirdFieldAccepted;
                SaveOptionalData(3);
            }
        }
        /// <summary>
        /// Saves the whole group, then tracks the change with the position and current answer from
        /// GetActionParameters.
        /// </summary>
        public void SaveOptionalData(int position)
        {
            PrivacyGroup.Save();
            AdobeAnalytics.Action.PrivacyPolicyChangeSection.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetActionParameters(position: position));
        }

        /// <summary>
        /// Logs a deny-all to both trackers with the SensitiveData version and the previous locale,
        /// and is skipped if either id is null.
        /// </summary>
        public void LogRevokeWithOldCountryAndLanguage(String previousCountry, String previousLanguage)
        {
            if (previousCountry != null && previousLanguage != null)
            {
                var sensitiveData = PrivacyGroup.SensitiveData;
                
                Telriria.LogTracker.Entities.Dwh.PrivacyPolicy.LogDenyAll(sensitiveData.Version.ToString(), previousCountry, previousLanguage);
                Telriria.LogTracker.Entities.Cloud.PrivacyPolicy.LogDenyAll(sensitiveData.Version.ToString(), previousCountry, previousLanguage);
            }
        }

        /// <summary>
        /// Analytics reads FirstFieldAccepted before saving, so the view must have set it to the
        /// revoked state first. The steps then clear the saved account, hearing aid position and
        /// form factor, forget the pairing, and delete all logs.
        /// </summary>
        public void OnMandatoryPrivacyPolicyRevoked()
        {
            AdobeAnalytics.Action.PrivacyPolicyChangeSection.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetActionParameters(position: 1));
            PrivacyGroup.Save();
            MyStorageManager.OnboardingPairingFlowStarted();

            // Remove HA
            MyStorageManager.RemoveSavedAccount();
            HearingAidPositionTracker.Instance.Forget();
            MyStorageManager.RemoveHearingAidFormFactor();

            // ForgetPairing HA
            SDKManagerPairingHelper.Instance.ForgetPairingAsync();

            // Removes all logs from the app
            Telriria.LogTracker.Uploader.DeleteAll();
        }

        /// <summary>
        /// didSelectTheSameCountry is true when the previous country id differs from the selected
        /// one, including when the previous one is null. For example, with previous "A", selected
        /// "B" and no first setup, revokeResend is true: the app logs deny-all for A, commits B,
        /// saves, and opens the language page.
        /// </summary>
        public void AcceptPrivacyPolicy()
        {
            var previousLanguage = Helpers.MultiCountryManager.Instance?.PreviousLanguageSelected?.Id;
            var previousCountry = Helpers.MultiCountryManager.Instance?.PreviousCountrySelected?.Id;
            var selectedCountry = App.LanguageCodeProvider.SelectedCountry.Id;
            bool didSelectTheSameCountry = previousCountry == selectedCountry ? false : true;
            bool revokeResend = (!App.LanguageCodeProvider.IsFirstSetup()) && didSelectTheSameCountry;
            
            if (revokeResend)
            {
                LogRevokeWithOldCountryAndLanguage(previousCountry, previousLanguage);
            }
            
            // When it is not the first setup and the country is unchanged, nothing is committed
            // and the previous selections stay as they were.
            if (App.LanguageCodeProvider.IsFirstSetup() || didSelectTheSameCountry)
            {
                App.LanguageCodeProvider.CommitLanguagePreference();
                Helpers.MultiCountryManager.Instance.PreviousCountrySelected = App.LanguageCodeProvider.SelectedCountry;
                Helpers.MultiCountryManager.Instance.PreviousLanguageSelected = App.LanguageCodeProvider.SelectedLangage;
            }

            // Runs on every path, after any commit above.
            PrivacyGroup.Save();

            if (revokeResend)
            {
                // The revoke path does not call DismissPage or OnboardingPairingFlowStarted.
                GoTo("multi_country_language_set");
            }
            else
            {
                GoToNextPageAndroid?.Invoke();
                MyStorageManager.OnboardingPairingFlowStarted();
                DismissPage?.Invoke();
            }
        }

        private void CallPresentRevokePopUp()
        {
            PresentRevokePopUp?.Invoke();
        }

        /// <summary>
        /// A position outside 1 to 3 reports "decline". For example, position 2 with the second
        /// field accepted returns ["2", "accept"].
        /// </summary>
        public string[] GetActionParameters(int position)
        {
            bool fieldAccepted = false;
            switch (position)
            {
                case 1:
                    fieldAccepted = FirstFieldAccepted;
                    break;
                case 2:
                    fieldAccepted = SecondFieldAccepted;
                    break;
                case 3:
                    fieldAccepted = ThirdFieldAccepted;
                    break;
            }

            string status = fieldAccepted ? "accept" : "decline";
            return new string[] { position.ToString(), status };
        }

        /// <summary>
        /// The close event is raised first, and then the pending language preference is aborted
        /// instead of committed.
        /// </summary>
        public void PrivacyPolicyCloseButtonTapped()
        {
            PrivacyPolicyCloseAction?.Invoke();
            App.LanguageCodeProvider.AbortLanguagePreference();
        }
    }
}
