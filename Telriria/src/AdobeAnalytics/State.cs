/*
 * Holds the catalogue of screen names reported to analytics, each a shared State instance built
 * from a colon-separated path, some with "{0}" or "{1}" slots. StateByName turns a C# field name
 * back into one of these instances through reflection, so a screen can be picked from a string.
 * Track first stores the call's parameters on the instance and then passes the navigation
 * descriptor, the instance itself and the optional ApplyArguments to AnalyticsManager.Track.
 * Because every field is one object shared by all callers, two screens tracked through the same
 * field at once share one parameter set, and the last Track call wins.
 */
using System;
using Telriria.NavigationModel;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Analytics name of a screen. Each static field is one shared instance, so the parameters
    /// given to Track stay on it until the next Track call on the same field.
    /// </summary>
    public class State : BaseTrack
    {
        #region State_Variables

        /// <summary>
        /// Names are colon-separated paths, from the app root down to the screen. Renaming one
        /// changes the value reported for that screen.
        /// </summary>
        public static State Splash = new State("App:Splash");
        /// <summary>
        /// Each onboarding step has two entries, the screen and its skip prompt; the prompt's path
        /// is the screen's path with ":Skip Confirmation" appended, so it nests under that screen
        /// in path-based reports.
        /// </summary>
        public static State OnboardingStart = new State("App:Onboarding:Start");
        public static State OnboardingStartVideo = new State("App:Onboarding:Start:Video");
        public static State OnboardingCloseVideo = new State("App:Onboarding:Close:Video");
        public static State OnboardingSelectAid = new State("App:Onboarding:Select Aid");
        public static State OnboardingSelectAidSkipConfirmation = new State("App:Onboarding:Select Aid:Skip Confirmation");
        public static State OnboardingEnterName = new State("App:Onboarding:Enter Name");
        public static State OnboardingEnterNameSkipConfirmation = new State("App:Onboarding:Enter Name:Skip Confirmation");
        public static State OnboardingPickDate = new State("App:Onboarding:Pick Date");
        public static State OnboardingPickDateSkipConfirmation = new State("App:Onboarding:Pick Date:Skip Confirmation");
        public static State OnboardingEnableLocation = new State("App:Onboarding:Enable location");
        public static State OnboardingEnableLocationSkipConfirmation = new State("App:Onboarding:Enable location:Skip Confirmation");
        public static State OnboardingTYP = new State("App:Onboarding:TYP");

        /// <summary>
        /// These three steps carry "iOS" in their reported paths as fixed text; nothing here
        /// selects them by platform, so any platform check lies with the caller.
        /// </summary>
        public static State PairingFlowTurnOnBT = new State("App:Pairing Flow:Turn on BT");
        public static State PairingFlowFindiOSMenu = new State("App:Pairing Flow:Find iOS menu");
        public static State PairingFlowSelectIniOSMenu = new State("App:Pairing Flow:Select in iOS menu");

        /// <summary>
        /// Pairing steps for finding and selecting the hearing aid; all share the "App:Pairing
        /// Flow" prefix with the Bluetooth steps above and the later pairing entries.
        /// </summary>
        public static State PairingFlowTurnOnHA = new State("App:Pairing Flow:Turn on HA");
        public static State PairingFlowLookingForHA = new State("App:Pairing Flow:Looking for HA");
        public static State PairingFlowSelectHA = new State("App:Pairing Flow:Select HA");
        public static State PairingFlowSelectBatteryType = new State("App:Pairing Flow:Select Battery Type");
        /// <summary>
        /// The field name carries "DeviceType", but the value has no placeholder, so every call
        /// reports the same fixed path whatever parameters Track receives.
        /// </summary>
        public static State PairingFlow_DeviceType_ConnectingToHA = new State("App:Pairing Flow:Connecting to HA");

        /// <summary>
        /// The field name and the reported value do not line up one to one: SettingsPrivacyPolicy
        /// reports "Details Change" while FromSettingsPrivacyPolicy reports "Details". Match
        /// reports to screens by the string, not by the field name.
        /// </summary>
        public static State SettingsPrivacyPolicy = new State("App:Settings:Privacy Policy Details Change");
        public static State OnboardingPrivacyPolicy = new State("App:Onboarding:Privacy Policy");
        public static State FromSettingsPrivacyPolicy = new State("App:Settings:Privacy Policy Details");
        public static State PrivacyPolicyChange = new State("App:Settings:Privacy Policy Display Change");

        /// <summary>
        /// Most firmware update screens nest under "App:Settings:Firmware Update", and error or
        /// result screens add one more segment under the step they belong to, for example
        /// ":Downloading Firmware:Download Failed".
        /// </summary>
        public static State FirmwareUpdate = new State("App:Settings:Firmware Update");
        public static State FirmwareUpdateGenericError = new State("App:Settings:Firmware Update:Error");
        public static State FirmwareUpdatServiceUnavailable = new State("App:Settings:Firmware Update:Update Unavailable");
        public static State FirmwareUpdatePrivacyNotice = new State("App:Settings:Firmware Update:Privacy Notice");
        public static State FirmwareUpdateTermsAndConditions = new State("App:Settings:Firmware Update:Privacy Notice:Terms & Conditions");
        public static State FirmwareUpdateCheckingUpdates = new State("App:Settings:Firmware Update:Checking For Updates");
        public static State FirmwareUpdateUpToDate = new State("App:Settings:Firmware Update:Checking For Updates:Up to date");
        public static State FirmwareUpdateFirmwareAvaible = new State("App:Settings:Firmware Update:Firmware Available");
        public static State FirmwareUpdateDownloadingFirmware = new State("App:Settings:Firmware Update:Downloading Firmware");
        public static State FirmwareUpdateDownloadFailed = new State("App:Settings:Firmware Update:Downloading Firmware:Download Failed");
        public static State FirmwareUpdateReadyForInstallation = new State("App:Settings:Firmware Update:Ready for Installation");
        /// <summary>
        /// This entry and the next four write "FirmwareUpdate" with no space, so their paths start
        /// with a different segment than the other firmware entries and do not group with them
        /// under a "Firmware Update" prefix.
        /// </summary>
        public static State FirmwareUpdateInstalling = new State("App:Settings:FirmwareUpdate:Installing");
        public static State FirmwareUpdateInstallingGenericError = new State("App:Settings:FirmwareUpdate:Installing:Generic Error");
        public static State FirmwareUpdateInstallingBluetoothError = new State("App:Settings:FirmwareUpdate:Installing:Bluetooth Error");
        public static State FirmwareUpdateInstallingDisconnectError = new State("App:Settings:FirmwareUpdate:Installing:Disconnect Error");
        public static State FirmwareUpdateInstallingHardFailedReinstall = new State("App:Settings:FirmwareUpdate:Installing:Hard:Failed Reinstall");
        public static State FirmwareUpdateCompleted = new State("App:Settings:Firmware Update:Update Completed");
        public static State FirmwareUpdateCheckingHAStatus = new State("App:Settings:Firmware Update:Checking HA Status");
        public static State FirmwareUpdateCheckingHAStatusFailed = new State("App:Settings:Firmware Update:Checking HA Status:Failed");
        public static State FirmwareUpdateInstallNotCompleted = new State("App:Settings:Firmware Update:Install not completed");
        public static State FirmwareUpdateResume = new State("App:Settings:Firmware Update:Resume Firmware Update");
        public static State FirmwareUpdaterebootHA = new State("App:Settings:Firmware Update:Reboot HA");
        public static State FirmwareUpdateUpdateFailed = new State("App:Settings:Firmware Update:Firmware Update Failed");
        public static State FirmwareUpdateResettingFirmware = new State("App:Settings:Firmware Update:Resetting Firmware");
        public static State FirmwareUpdateResetComplete = new State("App:Settings:Firmware Update:Resetting Firmware:Reset Complete");
        public static State FirmwareUpdateResetFailed = new State("App:Settings:Firmware Update:Resetting Firmware:Reset Failed");

        /// <summary>
        /// DFU mode screens sit directly under "App", not under "App:Settings", even though their
        /// field names start with FirmwareUpdate.
        /// </summary>
        public static State FirmwareUpdateDFUMode = new State("App:DFU Mode");
        public static State FirmwareUpdateResetPopup = new State("App:DFU Mode:Reset Firmware Popup");

        /// <summary>
        /// More pairing flow steps declared apart from the earlier pairing group; their placement
        /// here does not change their paths, which share the "App:Pairing Flow" prefix.
        /// </summary>
        public static State PairingFlow_DeviceType_RetrievingHAInfo = new State("App:Pairing Flow:Retrieving HA info");
        public static State PairingFlow_DeviceType_TYP = new State("App:Pairing Flow:TYP");
        public static State PairingFlow_DeviceType_WaitingForBootHA = new State("App:Pairing Flow:WaitingForBoot");

        /// <summary>
        /// Fixed path with no placeholder, so Track parameters do not change the reported value.
        /// </summary>
        public static State PairingFlowHANotFound = new State("App:Pairing Flow:HA not found");

        /// <summary>
        /// "{0}" is filled from the parameters passed to Track, for example the slide being shown.
        /// With no parameters the name is reported with the literal "{0}".
        /// </summary>
        public static State WhatsnewSlider = new State("App:Whats New Slider:{0}");

        /// <summary>
        /// Like WhatsnewSlider, the last path segment comes from the first Track parameter.
        /// </summary>
        public static State AppTour = new State("App:Tour:{0}");

        /// <summary>
        /// Settings root; most entries below extend this path with one or more segments.
        /// </summary>
        public static State Settings = new State("App:Settings");
        public static State SettingsPersonalInformation = new State("App:Settings:Personal Information");
        public static State SettingsPersonalInformationAdd = new State("App:Settings:Personal Information:Add");
        public static State SettingsPersonalInformationAddSaved = new State("App:Settings:Personal Information:Add:Saved");
        public static State SettingsPersonalInformationEditSaved = new State("App:Settings:Personal Information:Edit:Saved");
        public static State SettingsPersonalInformationView = new State("App:Settings:Personal Information:View");
        public static State SettingsPersonalInformationEdit = new State("App:Settings:Personal Information:Edit");
        public static State SettingsMyHA = new State("App:Settings:My HA");
        /// <summary>
        /// Despite the Settings prefix in its field name, this reports "App:Connect", a sibling of
        /// Settings rather than a child.
        /// </summary>
        public static State SettingsConnect = new State("App:Connect");
        public static State SettingsImprint = new State("App:Settings:Imprint");
        public static State SettingsImprintTermsAndConditions = new State("App:Settings:Imprint:Terms and conditions");
        public static State SettingsImprintManufacturer = new State("App:Settings:Imprint:Manufacturer");
        public static State SettingsChangeHAtype = new State("App:Settings:Change HA type");
        public static State SettingsChangeHAtypeSelect = new State("App:Settings:Change HA type:Select");
        public static State SettingsAboutTelriria = new State("App:Settings:About Telriria");

        /// <summary>
        /// Reported as a single segment under "App", outside any settings or services group.
        /// </summary>
        public static State PopupRatingApp = new State("App:RatingPopUp");

        public static State Home = new State("App:Home");

        public static State ContactUs = new State("App:Contact us");

        #region ControlCenter
        /// <summary>
        /// "{0}" sits directly before the screen label with no separator, so any separator the
        /// caller wants must be part of the parameter.
        /// </summary>
        public static State ControlCenterVolume = new State("App:Control Center:{0}Volume Control");
        /// <summary>
        /// Same layout as ControlCenterVolume: the parameter is placed directly before "Hearing
        /// Direction".
        /// </summary>
        public static State ControlCenterHearingDirection = new State("App:Control Center:{0}Hearing Direction");
        /// <summary>
        /// These two fixed paths have a space after the last colon (": Save as New", ": Update"),
        /// so that space is part of the reported segment.
        /// </summary>
        public static State ControlCenterSaveAsNew = new State("App:Control Center:Personal Program: Save as New");
        public static State ControlCenterSaveAsNewEdit = new State("App:Control Center:Personal Program: Update");
        /// <summary>
        /// Same placeholder layout as the volume entry, placed before "Noise and Wind".
        /// </summary>
        public static State ControlCenterNoiseWind = new State("App:Control Center:{0}Noise and Wind");
        /// <summary>
        /// This format has no colon between "Control Center" and "{0}", unlike its neighbours.
        /// Whatever the parameter holds is joined straight onto "Control Center".
        /// </summary>
        public static State ControlCenterBalance = new State("App:Control Center{0}Balance");
        /// <summary>
        /// Placeholder placed before "Treble And Bass", with the colon after "Control Center" as in
        /// the volume entry.
        /// </summary>
        public static State ControlCenterTrebleAndBass = new State("App:Control Center:{0}Treble And Bass");
        /// <summary>
        /// The next three are fixed connection-status screens of the control center and take no
        /// parameters.
        /// </summary>
        public static State ControlCenterTurnOnBluethooth = new State("App:Control Center:Turn on Bluetooth");
        public static State ControlCenterConnectionIssue = new State("App:Control Center:Connection Issue");
        public static State ControlCenterConnecting = new State("App:Control Center:Connecting");
        #endregion

        #region Services
        /// <summary>
        /// Services root; the entries below branch into "For You", "For You HA", "Store And
        /// Contact" and "Store Locator".
        /// </summary>
        public static State Services = new State("App:Services");

        public static State ServicesForYou = new State("App:Services:For You");
        public static State ServicesForYouCompanion = new State("App:Services:For You:Companion");

        /// <summary>
        /// "For You HA" is one segment of its own, so these paths are siblings of "App:Services:For
        /// You", not children of it.
        /// </summary>
        public static State ServicesForYouHA = new State("App:Services:For You HA");
        public static State ServicesForYouHAHearingAidType = new State("App:Services:For You HA:Hearing Aid Type");
        public static State ServicesForYouHAHearingAidTypeChangeHA = new State("App:Services:For You HA:Hearing Aid Type:Change Hearing Aid");
        public static State ServicesForYouHAInfo = new State("App:Services:For You HA:Info");
        public static State ServicesForYouHAFindHA = new State("App:Services:For You HA:Find My HA");


        public static State ServicesStoreAndContact = new State("App:Services:Store And Contact");
        public static State ServicesStoreAndContactBookAppointment = new State("App:Services:Store And Contact: Book An Appointment");
        public static State ServicesStoreAndContactContactUs = new State("App:Services:Store And Contact:Contact Us");


        /// <summary>
        /// Articles and News hang under "For You", while Tutorials and FAQs below hang under "For
        /// You HA".
        /// </summary>
        public static State ServicesArticlesAndNews = new State("App:Services:For You:Articles and News");

        public static State ServicesTutorials = new State("App:Services:For You HA:Tutorial");
        /// <summary>
        /// The item entries add one segment taken from the first Track parameter under their list's
        /// path.
        /// </summary>
        public static State ServicesArticlesAndNewsItem = new State("App:Services:For You:Articles and News:{0}");
        public static State ServicesTutorialsItem = new State("App:Services:For You HA:Tutorial:{0}");

        /// <summary>
        /// Fixed path under "For You HA", a sibling of the Tutorial entries.
        /// </summary>
        public static State ServicesFaqs = new State("App:Services:For You HA:FAQs");
        #endregion

        /// <summary>
        /// BAA screens: a root plus four fixed children, none with placeholders.
        /// </summary>
        public static State BAA = new State("App:BAA");
        public static State BAADateTime = new State("App:BAA:DateTime");
        public static State BAADetails = new State("App:BAA:Details");
        public static State BAASummary = new State("App:BAA:Summary");
        public static State BAATYP = new State("App:BAA:TYP");

        /// <summary>
        /// The map screen reports "App:Locate My Device", while the other three FMA entries share
        /// the "App:Find my Aid" prefix.
        /// </summary>
        public static State FMAMap = new State("App:Locate My Device");
        public static State FMASignal = new State("App:Find my Aid:Signal Strength");
        public static State FMABT = new State("App:Find my Aid:Turn on Bluetooth");
        public static State FMACourtesyPage = new State("App:Find my Aid:Connection Issues");

        /// <summary>
        /// Language and country selection sits directly under "App" as its own group.
        /// </summary>
        public static State MiltiCountrySelectLanguageAndCountry = new State("App:Select Language and country");
        public static State MiltiCountrySelectLanguageAndCountryConfirmPage = new State("App:Select Language and country:Confirm Page");
        public static State MiltiCountrySelectLanguageAndCountryApplyingSettings = new State("App:Select Language and country:Applying Settings");
        /// <summary>
        /// This value and the next nest under "Applaying Settings", a segment spelled differently
        /// from the one reported by MiltiCountrySelectLanguageAndCountryApplyingSettings, so they
        /// do not appear as its children in path-based reports.
        /// </summary>
        public static State MiltiCountrySelectLanguageAndCountryApplyingSettingsFailed = new State("App:Select Language and country:Applaying Settings:Failed");
        public static State MiltiCountrySelectLanguageAndCountryApplyingSettingsSuccess = new State("App:Select Language and country:Applaying Settings:Success");
        /// <summary>
        /// One format is used for both the country and the language screen; the caller picks which
        /// by the parameter.
        /// </summary>
        public static State MiltiCountrySelectLanguageAndCountrySelectCountryORLanguage = new State("App:Select Language and country:{0}");


        /// <summary>
        /// Store locator screens, all fixed paths under "App:Services:Store Locator".
        /// </summary>
        public static State ServicesStoreLocator = new State("App:Services:Store Locator");
        public static State ServicesStoreLocatorFindAddress = new State("App:Services:Store Locator:Find address");
        public static State ServicesStoreLocatorNearbyStoresList = new State("App:Services:Store Locator:Nearby stores List");
        public static State ServicesStoreLocatorNearbyStoresMap = new State("App:Services:Store Locator:Nearby stores Map");
        public static State ServicesStoreLocatorNearbyStoresMapSelected = new State("App:Services:Store Locator:Nearby stores Map:Selected");
        public static State ServicesStoreLocatorStoreDetails = new State("App:Services:Store Locator:Store details");

        /// <summary>
        /// The teaser segment after "App:Companion:" comes from the first Track parameter.
        /// </summary>
        public static State Companion_TeaserCode_ = new State("App:Companion:{0}");
        /// <summary>
        /// Takes two parameters. With only one, string.Format throws a FormatException when Name is
        /// read.
        /// </summary>
        public static State CompanionRated_CtaType__CtaTitleORCtaIcon_ = new State("AppCompanion:Rated {0} {1}");

        #endregion
        /// <summary>
        /// Parameters given here act only as defaults, because Track overwrites them on every call.
        /// </summary>
        public State(string name, string[] parameters = null) : base(name, parameters)
        {
        }

        /// <summary>
        /// Looks up a screen by the C# field name, for example "Home", not by the analytics string.
        /// It returns null for a null or empty name, a name with no matching public static field,
        /// or wrong letter case, since reflection lookup is case-sensitive.
        /// </summary>
        public static State StateByName(string fieldName)
        {
            // A null or empty name skips reflection entirely and falls through to the null return.
            if (!string.IsNullOrEmpty(fieldName))
            {
                // Only public static fields declared on State are searched; without
                // FlattenHierarchy, public static fields declared on BaseTrack are not returned,
                // and properties are never considered.
                System.Reflection.FieldInfo fieldInfo = typeof(State).GetField(fieldName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                // A null FieldInfo means no public static field of that exact name exists on
                // State.
                if (fieldInfo != null)
                {
                    // Static fields need no target instance, hence the null argument. The cast
                    // throws if a public static field of another type ever matches the name.
                    return (State)fieldInfo.GetValue(null);
                }
            }
            // Shared result for a null or empty name and for a name with no matching field;
            // callers must check for null before calling Track.
            return null;
        }

        /// <summary>
        /// Parameters must be set before calling the manager, because the manager reads Name, which
        /// is formatted from them. An empty call clears any earlier parameters.
        /// </summary>
        public override void Track(NavigationDescriptor navigationDescriptor, ApplyArguments applyArguments = null, params string[] parameters)
        {
            // A call with no parameters passes an empty array, not null, so the placeholders get
            // no values; a caller passing null explicitly stores null instead.
            Parameters = parameters;
            // ApplyArguments is handed through unchanged; this method adds nothing else to the
            // call, so any extra handling belongs to AnalyticsManager.
            AnalyticsManager.Track(navigationDescriptor, this, applyArguments);
        }

    }

}
