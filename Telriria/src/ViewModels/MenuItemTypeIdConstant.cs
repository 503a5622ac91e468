/*
 * Holds the string identifiers of the app's screens, grouped by area, together with two extension
 * methods that turn an identifier into an AppConfigurationItemKey. Each method first checks a
 * lookup table from AppConfigurationProvider. Otherwise it builds the key by prefixing "SETTINGS_"
 * or "SERVICES_" to the uppercased identifier, and then resolves that string through
 * InverseLookupKey. The values mix snake_case and PascalCase, and both forms pass through the same
 * conversion. Because they are const, the values are copied into every compiled caller, so a
 * changed value reaches other assemblies only after those are rebuilt.
 */
using Telriria.NavigationModel;
using Telriria.Providers;
using System;

namespace Telriria.ViewModels
{
    /// <summary>
    /// Screen identifiers used as navigation destinations and tracking keys. Values are matched as
    /// exact strings, so changing one breaks every lookup that uses it, including configuration
    /// keys built from it.
    /// </summary>
    public static class MenuItemTypeIdConstant
    {
        #region Services

        /// <summary>
        /// Most values in this region start with "services_", so a services key built by convention
        /// repeats that word: "services_hub" becomes "SERVICES_SERVICES_HUB".
        /// </summary>
        public const string Services = "services_hub";
        public const string ForYourHearingAids = "services_for_your_ha";
        public const string Guidance = "services_faqs";
        public const string Articles = "services_articles";
        public const string ArticleDetails = "services_article_details";
        public const string TutorialsAndArticles = "tutorials_and_articles";
        public const string ForYou = "for_you";
        public const string StoreContact = "store_contact";
        public const string PairingFragment = "pairing_fragment";
        /// <summary>
        /// FindMyAidViewModel navigates to this value as a string literal rather than through the
        /// constant, so changing it here leaves those navigations on the old string.
        /// </summary>
        public const string FindHearingAid = "find_hearing_aid";
        /// <summary>
        /// Mixed-case values such as this one are uppercased whole by the conversion helpers below,
        /// with no underscores added between words.
        /// </summary>
        public const string FindHearingAidControlCenter = "FindHearingAidControlCenter";

        /// <summary>
        /// Services and settings each have a hearing-aid type screen, this one and
        /// SettingsHearingAidType. Their values differ only in the prefix, so by convention they
        /// become "SERVICES_SERVICES_HA_TYPE" and "SETTINGS_SETTINGS_HA_TYPE".
        /// </summary>
        public const string Information = "services_ha_info";
        public const string ServicesHearingAidType = "services_ha_type";

        public const string MyAppointment = "services_my_appointments";
        public const string Companion = "services_companion";

        /// <summary>
        /// The contact identifiers come in prefixed and unprefixed forms. Each one is a separate
        /// destination and, by convention, a separate key.
        /// </summary>
        public const string ServicesContactUs = "services_contact_us";
        public const string ServicesContactUsEmail = "services_contact_us_email";
        public const string ContactUs = "contact_us";
        public const string ContactUsThankYou = "contact_us_thank_you";
        public const string YoutubePlayer = "youtube_player";

        /// <summary>
        /// Shares the value "for_you" with ForYou, so both names resolve to the same destination
        /// and configuration key. A switch over these constants cannot list both.
        /// </summary>
        public const string KnowledgeCenter = "for_you";
        /// <summary>
        /// The value is the ForYourHearingAids value plus a "_change_ha" suffix, yet it is compared
        /// as a whole string like every other identifier.
        /// </summary>
        public const string ForYourHearingAidsChangeHA = "services_for_your_ha_change_ha";

        #endregion

        #region Book An Appointment

        /// <summary>
        /// The constant names do not follow the values: BookAnAppointmentMenu holds
        /// "book_appointment" and BookAnAppointment holds "book_appointment_page".
        /// </summary>
        public const string BookAnAppointmentMenu = "book_appointment";
        public const string BookAnAppointment = "book_appointment_page";
        public const string BookAnAppointmentDateTime = "book_appointment_datetime";
        public const string BookAnAppointmentDetails = "book_appointment_details";
        public const string BookAnAppointmentSummary = "book_appointment_summary";
        public const string BookAnAppointmentThankYouPage = "book_appointment_thankyoupage";
        /// <summary>
        /// This value is PascalCase and most others are snake_case. The converted configuration key
        /// differs accordingly.
        /// </summary>
        public const string BookAppointmentForbidden = "BookAppointmentForbidden";

        #endregion

        #region Store Locator
        public const string StoreLocator = "services_store_locator";
        public const string StoreLocatorFindAddress = "store_locator_findaddress";
        public const string StoreLocatorNearbyStoresList = "store_locator_nearby_stores_list";
        public const string StoreLocatorNearbyStoresMap = "store_locator_nearby_stores_map";
        public const string StoreLocatorNearbyStoresMapSelected = "store_locator_nearby_stores_map_selected";
        public const string StoreLocatorStoreDetails = "store_locator_store_details";
        /// <summary>
        /// Like the other Forbidden identifiers, this value is PascalCase. By convention it becomes
        /// "SETTINGS_STORELOCATORFORBIDDEN" or "SERVICES_STORELOCATORFORBIDDEN".
        /// </summary>
        public const string StoreLocatorForbidden = "StoreLocatorForbidden";

        #endregion

        #region Pairing

        public const string PairingBenefits = "pairing_benefits";
        public const string PairingStartFlow = "pairing_start_flow";
        public const string PairingEnableBluetooth = "pairing_enable_bluetooth";
        public const string PairingAllowBluetooth = "pairing_allow_bluetooth";
        /// <summary>
        /// Upper-case letters inside a snake_case value are harmless to the conversion, which
        /// uppercases the whole string: "pairing_turn_HA_on" becomes "SETTINGS_PAIRING_TURN_HA_ON".
        /// </summary>
        public const string PairingTurnHearingAidsOn = "pairing_turn_HA_on";
        public const string PairingLookingForDevice = "pairing_looking_for_device";
        public const string PairingSelectYourDevice = "pairing_select_device";
        public const string PairingConnectingToYourHearingAid = "pairing_connecting";
        public const string PairingRetrievingInformation = "pairing_retreive_info";
        public const string PairingSuccesfullyConnected = "pairing_successfully_connected";
        public const string PairingHearingAidNotFound = "pairing_ha_not_found";
        public const string PairingReconnecting = "pairing_reconnecting";
        public const string PairingConnectionIssue = "pairing_connection_issue";
        public const string PairingFoundMfiHearingAid = "pairing_mfi_ha_founded";
        public const string PairingMfiNotPaired = "pairing_mfi_not_paired";
        public const string PairingError = "pairing_error";
        public const string PairingTurnHearingAidsOnWaitForBoot = "pairing_waiting_for_boot";
        public const string PairingFlowMFiSelectIniOSMenu = "pairing_MFi_SelectIniOSMenu";
        /// <summary>
        /// This value starts with an upper-case letter while its neighbour starts with a lower-case
        /// one. After uppercasing, two values that differed only by case would build the same
        /// convention key while staying distinct destinations.
        /// </summary>
        public const string PairingFlowMfiFindiOSMenu = "Pairing_Mfi_FindiOSMenu";

        public const string PairingSelectBatteryType = "pairing_select_battery_type";
        public const string PairingMfiPairedAndConnected = "pairing_mfi_paired_and_connected";
        public const string PairingTurnHearingAidsOnWaitForMfiConnected = "pairing_waiting_for_mfi_connected";
        /// <summary>
        /// Converts like its snake_case neighbours despite the leading capital, to
        /// "SETTINGS_UNPAIRING_TUTORIAL".
        /// </summary>
        public const string UnpairingTutorial = "Unpairing_tutorial";
        public const string PairingFirmwareUnsupported = "pairing_firmware_unsupported";

        #endregion

        #region Find Hearing Aid
        public const string FindHearingAidSignal = "find_hearing_aid_signal";
        public const string FindHearingAidNetwork = "find_hearing_aid_network";
        /// <summary>
        /// GoToMap in FindMyAidViewModel uses this constant, while its failure path uses the same
        /// text as a literal, so the two must stay equal.
        /// </summary>
        public const string FindHearingAidMap = "find_hearing_aid_map";
        /// <summary>
        /// The value ends in "_bt"; lookups must use the value, not the constant name.
        /// </summary>
        public const string FindHearingAidNoBt = "find_hearing_aid_bt";
        public const string FindHearingAidConnect = "find_hearing_aid_connect";
        public const string FindHearingAidConnecting = "find_hearing_aid_connecting";
        public const string FindHearingAidConnectionCourtesyPage = "find_hearing_aid_courtesy_connection";
        /// <summary>
        /// Also used by FindMyAidViewModel both through this constant and as a literal of the same
        /// text.
        /// </summary>
        public const string FindHearingAidNoPositionCourtesyPage = "find_hearing_aid_no_positioncourtesy";
        /// <summary>
        /// Differs from FindHearingAidNoPositionCourtesyPage. Both exist, and the view model below
        /// navigates to the courtesy page, not this one.
        /// </summary>
        public const string FindHearingAidNoPositionControlCenter = "FindhearingAidNoPositionControlCenter";
        #endregion

        #region ForYou
        public const string RequestACollback = "request_collback";
        public const string UsageHistory = "usage_history";
        public const string HearingHealth = "hearing_health";
        public const string SaveProgram = "save_personal_program";
        public const string EditProgram = "edit_personal_program";

        public const string RatingAppPopup = "rating_app_popup";
        #endregion

        #region Settings
        /// <summary>
        /// TabSettings and Settings are separate destinations. By convention the first becomes
        /// "SETTINGS_SETTINGS" and the second "SETTINGS_SETTINGS_HUB".
        /// </summary>
        public const string TabSettings = "settings";
        public const string Settings = "settings_hub";
        public const string AddPersonalInformation = "add_personal_information";
        public const string SettingsPersonalInformationAddSaved = "settings_personal_information_add_saved";
        public const string SettingsPersonalInformationEditSaved = "settings_personal_information_edit_saved";
        public const string RevokePrivacyPolicy = "settings_privacy";
        /// <summary>
        /// These two values name the context, onboarding or settings, rather than optional or
        /// mandatory, so string comparisons must use the values.
        /// </summary>
        public const string AskOptionalPrivacyPolicy = "PrivacyPolicyOnboarding";
        public const string AskMandatoryPrivacyPolicy = "PrivacyPolicyFromSettings";
        public const string EditPersonalInformation = "edit_personal_information";
        public const string PrivacyPolicyCourtesypage = "privacy_policy_change";

        /// <summary>
        /// Holds "settings_about", the value traced in the ToSettingConfKey example.
        /// </summary>
        public const string AboutTelriria = "settings_about";
        public const string Manufacturer = "settings_manufacturer";
        public const string TermsCondition = "settings_terms";
        /// <summary>
        /// Sits in the settings region without the "settings_" prefix, so its convention key is
        /// "SETTINGS_IMPRINT_HUB".
        /// </summary>
        public const string Imprint = "imprint_hub";
        public const string MyDevice = "settings_mydevices";
        public const string AppVersion = "app_version";
        public const string SettingsHearingAidType = "settings_ha_type";
        public const string SettingsHearingAidTypeSelect = "settings_ha_type_select";
        public const string SettingsConnect = "settings_connect";
        #endregion

        #region Control Center

        /// <summary>
        /// This value is snake_case, while the other identifiers in both Control Center regions are
        /// PascalCase. "ControlCenterConnecting", for instance, converts to
        /// "SETTINGS_CONTROLCENTERCONNECTING".
        /// </summary>
        public const string ControlCenter = "control_center";
        public const string ControlCenterConnectionIssue = "ControlCenterConnectionIssue";
        public const string ControlCenterConnecting = "ControlCenterConnecting";
        public const string ControlCenterForbidden = "ControlCenterForbidden";
        public const string ControlCenterEnableBluetooth = "ControlCenterEnableBluetooth";

        #endregion

        #region Onboarding
        /// <summary>
        /// Onboarding values are PascalCase with no separators. Each Skip identifier is its step's
        /// value with "Skip" appended, as with "OnboardingEnterName" and "OnboardingEnterNameSkip".
        /// </summary>
        public const string OnboardingStart = "OnboardingStart";
        public const string OnboardingSelectAid = "OnboardingSelectAid";
        public const string OnboardingSelectAidSkip = "OnboardingSelectAidSkip";
        public const string OnboardingEnterName = "OnboardingEnterName";
        public const string OnboardingEnterNameSkip = "OnboardingEnterNameSkip";
        /// <summary>
        /// The constant names and their values differ here (Fitting vs PickDate, Done vs TYP). Code
        /// that compares strings must use the values.
        /// </summary>
        public const string Onboarding_Fitting = "OnboardingPickDate";
        public const string Onboarding_FittingSkip = "OnboardingPickDateSkip";
        public const string Onboarding_LocationServices = "OnboardingEnableLocation";
        public const string Onboarding_LocationServicesSkip = "OnboardingEnableLocationSkip";
        public const string Onboarding_Done = "OnboardingTYP";
        #endregion

        #region generic

        /// <summary>
        /// Generic screens mix both styles: "splash" and "home_page" are snake_case, while
        /// "WhatsnewSlider" and "HomeCheckBluetoothPage" are PascalCase.
        /// </summary>
        public const string Splash = "splash";
        public const string HomePage = "home_page";
        public const string HomeCompanion = "home_companion";

        public const string PersonalInformation = "settings_personal_info";

        /// <summary>
        /// WhatsNewViewModel puts this value in the Destination of the descriptor it passes to
        /// every view-state track call.
        /// </summary>
        public const string WhatsNew = "WhatsnewSlider";
        public const string HomeCheckBluetoothPage = "HomeCheckBluetoothPage"; 

        public const string PersonalInformationAccountSaved = "personal_information_account_saved";
        public const string PersonalInformationAccountNotSaved = "personal_information_account_notsaved";

        public const string Tutorials = "tutorials";
        public const string TutorialDetails = "tutorials_details";

        public const string TipsMain = "tips_main";
        #endregion

        #region  remote firmware
        /// <summary>
        /// Every value here starts with "remote_firmware_". Through ToServicesConfKey,
        /// "remote_firmware_up_to_date" becomes "SERVICES_REMOTE_FIRMWARE_UP_TO_DATE" unless the
        /// table lists it.
        /// </summary>
        public const string RemoteFirmwareBeforeProceedingPage = "remote_firmware_update";
        public const string RemoteFirmwarePleaseWaitPage = "remote_firmware_update_please_wait";
        public const string RemoteFirmwareResumeStart = "remote_firmware_update_resume_start";
        public const string RemoteFirmwarePrivacy = "remote_firmware_privacy_page";
        public const string RemoteFirmwareProgressCheckUpdatePage = "remote_firmware_check_update";
        public const string RemoteFirmwareProgressInstallPage = "remote_firmware_install_update";
        public const string RemoteFirmwareProgressDownloadPage = "remote_firmware_download_update";
        public const string RemoteFirmwareAvailablePage = "remote_firmware_available_update";
        public const string RemoteFirmwareReadyForInstallPage = "remote_firmware_ready_for_install_update";
        public const string RemoteFirmwareDownloadCompleteSuccessfullPage = "remote_firmware_successful_complete_update";
        /// <summary>
        /// The value reads "remote_firmware_privacy_popover", next to RemoteFirmwarePrivacy's
        /// "remote_firmware_privacy_page"; the two are separate destinations.
        /// </summary>
        public const string RemoteFirmwareUpdatePopover = "remote_firmware_privacy_popover";
        public const string RemoteFirmwareGenericErrorCloud = "remote_firmware_error_something_wrong";

        public const string RemoteFirmwareServiceUpdateUnavailable = "remote_firmware_update_unavailable";
        public const string RemoteFirmwareUpToDate = "remote_firmware_up_to_date";

        public const string RemoteFirmwareDownloadFailed = "remote_firmware_download_failed";
        public const string RemoteFirmwareStatusCheckFailed = "remote_firmware_status_check_failed";

        public const string RemoteFirmwareUpdateRebootHearingAids = "remote_firmware_update_reboot_hearing_aids";
        public const string RemoteFirmwareUpdateResetComplete = "remote_firmware_update_reset_complete";
        public const string RemoteFirmwareUpdateResetFailed = "remote_firmware_update_reset_failed";
        public const string RemoteFirmwareUpdateResetHomePage = "remote_firmware_update_reset_home_page";
        public const string RemoteFirmwareUpdateResettingFirmware = "remote_firmware_update_resetting_firmware";
        public const string RemoteFirmwareCheckingHearingAidStatus = "remote_firmware_checking_hearing_aid_status";
        public const string RemoteFirmwareUpdateFailed = "remote_firmware_update_failed";
        public const string RemoteFirmwareUpdateFailedReset = "remote_firmware_update_failed_reset";
        public const string RemoteFirmwareUpdateFailedReinstall = "remote_firmware_update_failed_reinstall";
        public const string RemoteFirmwareUpdateFirmwarePartiallyUpdated = "remote_firmware_update_firmware_partially_updated";
        public const string RemoteFirmwareErrorRecovery = "remote_firmware_error_recovery";
        public const string RemoteFirmwareErrorBluetoothOff = "remote_firmware_error_bluetooth_off";
        public const string RemoteFirmwareErrorDisconnected = "remote_firmware_error_disconnected";
        public const string RemoteFirmwareErrorGenericRetry = "remote_firmware_error_generic_retry";
        public const string RemoteFirmwareUpdateErrorInstallRebootHA = "remote_firmware_update_error_install_reboot";
        public const string RemoteFirmwareErrorAfterReboot = "remote_firmware_error_after_reboot";
        public const string RemoteFirmwareDialogReset = "remote_firmware_dialog_reset";
        #endregion

        #region multicountry

        /// <summary>
        /// Two home identifiers keep entry from onboarding apart from entry from settings.
        /// </summary>
        public const string MultiCountryHomeOnboarding = "multi_country_home_onboarding";
        public const string MultiCountryHomeFromSettings = "multi_country_home_from_settings";
        public const string MultiCountryLanguageList = "multi_country_language_list";
        public const string MultiCountryList = "multi_country_list";
        public const string MultiCountryFailed = "multi_country_failed";
        public const string MultiCountryLoading = "multi_country_loading";
        /// <summary>
        /// The value is "multi_country_language_set"; comparisons must use it, not the constant
        /// name.
        /// </summary>
        public const string MultiCountryLanguageSetted = "multi_country_language_set";
        public const string MultiCountryConfirmAlert = "multi_country_confirm_alert";


        #endregion

        #region Control Center  

        /// <summary>
        /// A second Control Center region. Its identifiers must stay distinct from those in the
        /// first one.
        /// </summary>
        public const string ControlCenterHaCharging = "ControlCenterHaCharging";
        public const string ControlCenterVolume = "ControlCenterVolume";
        public const string ControlCenterHearingDirection = "ControlCenterHearingDirection";
        public const string ControlCenterNoiseWind = "ControlCenterNoiseWind";
        public const string ControlCenterBalance = "ControlCenterBalance";
        public const string ControlCenterTrebleAndBass = "ControlCenterTrebleAndBass";

        #endregion

        #region App Tour

        /// <summary>
        /// Built by convention, this becomes "SETTINGS_APP_TOUR" or "SERVICES_APP_TOUR" when no
        /// table lists it.
        /// </summary>
        public const string AppTour = "app_tour";

        #endregion

        /// <summary>
        /// Maps a screen identifier to a settings configuration key. An explicit entry in the
        /// lookup table wins; otherwise the key is built by convention. For example,
        /// "settings_about" becomes "SETTINGS_SETTINGS_ABOUT" unless the table lists it.
        /// </summary>
        public static AppConfigurationItemKey ToSettingConfKey(this string k)
        {
            // The initial copy of k is overwritten in both branches. The table is queried with the
            // identifier as given, before any uppercasing, so table entries must use the raw
            // identifier.
            string key = k;
            // Looks the identifier up twice, once to test and once to read. A table entry replaces
            // the whole key, prefix included, and ToUpperInvariant keeps the built key the same
            // under every device culture.
            if (AppConfigurationProvider.Instance.LookupSettingsKeyTable.ContainsKey(k))
                 key = AppConfigurationProvider.Instance.LookupSettingsKeyTable[k];
            else
                key = "SETTINGS_" + k.ToUpperInvariant();

            // The string key is resolved to the enum through InverseLookupKey. What happens for an
            // unknown key is decided there.
            return AppConfigurationProvider.Instance.InverseLookupKey(key);
        }

        /// <summary>
        /// Same scheme as ToSettingConfKey but with the services table and the "SERVICES_" prefix.
        /// For example, "services_faqs" becomes "SERVICES_SERVICES_FAQS" if it is not in the table.
        /// </summary>
        public static AppConfigurationItemKey ToServicesConfKey(this string k)
        {
            // As in ToSettingConfKey, the raw identifier is looked up before any uppercasing.
            string key = k;
            if (AppConfigurationProvider.Instance.LookupServicesKeyTable.ContainsKey(k))
                key = AppConfigurationProvider.Instance.LookupServicesKeyTable[k];
            else
                key = "SERVICES_" + k.ToUpperInvariant();

            // Services keys resolve through the same InverseLookupKey method as settings keys.
            return AppConfigurationProvider.Instance.InverseLookupKey(key);
        }

    }
}
