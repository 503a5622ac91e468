/*
 * Defines the fixed set of user actions that the app reports to analytics, each a shared static
 * instance holding a colon-separated name format. Formats without placeholders are reported as
 * written, while those with {0} or {1} are completed from the strings passed to Track. Track
 * stores those strings on the instance and then hands the instance, with the current navigation
 * descriptor and optional apply arguments, to AnalyticsManager.Track. Because each action is one
 * shared object, the parameters from the latest Track call stay on it and decide what Name returns
 * until the next call.
 */
using System;
using Telriria.NavigationModel;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Concrete BaseTrack whose parameters are supplied when the event fires rather than at
    /// construction, so one instance serves every value its placeholders can take.
    /// </summary>
    public class Action:BaseTrack
    {
        #region ActionVariables
        /// <summary>
        /// Each onboarding step has four skip actions: the skip tap itself and the Yes, No and
        /// Close choices on the confirmation that follows it. None of these formats has a
        /// placeholder, so Track needs no parameters for them.
        /// </summary>
        public static Action OnboardingSelectAidSkip = new Action("App:Onboarding:Select Aid:Skip");
        public static Action OnboardingSelectAidSkipConfirmationYes = new Action("App:Onboarding:Select Aid:Skip Confirmation:Yes");
        public static Action OnboardingSelectAidSkipConfirmationNo = new Action("App:Onboarding:Select Aid:Skip Confirmation:No");
        public static Action OnboardingSelectAidSkipConfirmationClose = new Action("App:Onboarding:Select Aid:Skip Confirmation:Close");
        public static Action OnboardingEnterNameSkip = new Action("App:Onboarding:Enter Name:Skip");
        public static Action OnboardingEnterNameSkipConfirmationYes = new Action("App:Onboarding:Enter Name:Skip Confirmation:Yes");
        public static Action OnboardingEnterNameSkipConfirmationNo = new Action("App:Onboarding:Enter Name:Skip Confirmation:No");
        public static Action OnboardingEnterNameSkipConfirmationClose = new Action("App:Onboarding:Enter Name:Skip Confirmation:Close");
        public static Action OnboardingPickDateSkip = new Action("App:Onboarding:Pick Date:Skip");
        public static Action OnboardingPickDateSkipConfirmationYes = new Action("App:Onboarding:Pick Date:Skip Confirmation:Yes");
        public static Action OnboardingPickDateSkipConfirmationNo = new Action("App:Onboarding:Pick Date:Skip Confirmation:No");
        public static Action OnboardingPickDateSkipConfirmationClose = new Action("App:Onboarding:Pick Date:Skip Confirmation:Close");
        public static Action OnboardingEnableLocationSkip = new Action("App:Onboarding:Enable location:Skip");
        public static Action OnboardingEnableLocationSkipConfirmationYes = new Action("App:Onboarding:Enable location:Skip Confirmation:Yes");
        public static Action OnboardingEnableLocationSkipConfirmationNo = new Action("App:Onboarding:Enable location:Skip Confirmation:No");
        public static Action OnboardingEnableLocationSkipConfirmationClose = new Action("App:Onboarding:Enable location:Skip Confirmation:Close");
        public static Action OnboardingEnableLocationEnable = new Action("App:Onboarding:Enable location:Enable");
        public static Action OnboardingTYPLaunchApp = new Action("App:Onboarding:TYP:Launch App");


        public static Action PairingFlowSelectHASearchAgain = new Action("App:Pairing Flow:Select HA:Search Again");
        public static Action PairingFlowHANotFoundTryAgain = new Action("App:Pairing Flow:HA not found:Try Again");
        public static Action PairingFlowHANotFoundNoPairing = new Action("App:Pairing Flow:HA not found:No pairing");
        
        /// <summary>
        /// There is one Close action per pairing step, so the reported name tells which step the
        /// Close was tapped on.
        /// </summary>
        public static Action PairingFlowTurnOnBTClose = new Action("App:Pairing Flow:Turn on BT:Close");
        public static Action PairingFlowFindiOSMenuClose = new Action("App:Pairing Flow:Find iOS menu:Close");
        public static Action PairingFlowSelectIniOSMenuClose = new Action("App:Pairing Flow:Select in iOS menu:Close");
        public static Action PairingFlowTurnOnHAClose = new Action("App:Pairing Flow:Turn on HA:Close");
        public static Action PairingFlowLookingForHAClose = new Action("App:Pairing Flow:Looking for HA:Close");
        public static Action PairingFlowSelectHAClose = new Action("App:Pairing Flow:Select HA:Close");
        public static Action PairingFlow_DeviceTypeConnectiongToHAClose = new Action("App:Pairing Flow:Connecting to HA:Close");
        public static Action PairingFlow_DeviceTypeRetrievingHAInfoClose = new Action("App:Pairing Flow:Retrieving HA info:Close");
        public static Action PairingFlow_DeviceTypeTYPClose = new Action("App:Pairing Flow:TYP:Close");
        public static Action PairingFlowHANotFoundClose = new Action("App:Pairing Flow:HA not found:Close");

        public static Action PairingFlowTurnOnHAContinue = new Action("App:Pairing Flow:Turn on HA:Continue");
        public static Action PairingFlowSelectHAContinue = new Action("App:Pairing Flow:Select HA:Continue");
        public static Action PairingFlowSelectBatteryTypeContinue = new Action("App:Pairing Flow:Select Battery Type:Continue");
        public static Action PairingFlow_DeviceTypeTYPContinue = new Action("App:Pairing Flow:TYP:Continue");
        
        public static Action OnboardingPrivacyPolicyClose = new Action("App:Onboarding:Privacy Policy:Close");
        /// <summary>
        /// This format has two placeholders, so Track must receive at least two parameters. For
        /// example, ("2", "Open") gives App:Settings:Privacy Policy Details Change:Section2:Open,
        /// while passing only one makes string.Format in BaseTrack.Name throw FormatException.
        /// </summary>
        public static Action PrivacyPolicyChangeSection = new Action("App:Settings:Privacy Policy Details Change:Section{0}:{1}");

        /// <summary>
        /// The whole last segment comes from the parameter: Track(descriptor, null, "Outdoor")
        /// reports App:Home:Outdoor. Called with no parameters, it reports the literal
        /// App:Home:{0}.
        /// </summary>
        public static Action Home_ProgramName_ = new Action("App:Home:{0}");
        public static Action Home_ChangeVolume = new Action("App:Home:Volume Control:Change");
        
        /// <summary>
        /// Companion and tour actions take the teaser or tour code as {0}.
        /// Companion_TeaserCode__Cta_ also needs {1} for the action slot, so ("T1", "2") gives
        /// App:Companion:T1:Action 2.
        /// </summary>
        public static Action Companion_TeaserCode_Close = new Action("App:Companion:{0}:Close");
        public static Action Companion_TeaserCode__Cta_ = new Action("App:Companion:{0}:Action {1}");
        public static Action App_Tour_Skip = new Action("App:Tour:{0}:Skip");
        
        public static Action RateAppNotEnjoying = new Action("App:RatingPopUP:NotEnjoying");
        public static Action RateAppEnjoying = new Action("App:RatingPopUP:Enjoying");
        public static Action Settings_My_HA_RemoveHA = new Action("App:Settings:My HA:Remove HA");
        public static Action Services_StoreContact_ContactUs_SendMail = new Action("App:Services:Store Contact:Contact Us:Send Mail");
        public static Action Services_StoreContact_ContactUs_CallMe = new Action("App:Services:Store Contact:Contact Us:Call Me");
        public static Action ContactUsSendMail = new Action("App:Contact us:Send email");
        public static Action ContactUsCallMe = new Action("App:Contact us:Call me");
        public static Action ForYouHAChangeHAType = new Action("App:Services:For You HA:Change Hearing Aid Type");
        /// <summary>
        /// The first six language-and-country actions are fixed names, and the two Selected actions
        /// at the end take the chosen country or language as {0}. In the first five formats the
        /// space after the colon is part of the reported name, because the Trim in BaseTrack.Name
        /// only strips the ends of the whole string.
        /// </summary>
        public static Action MultiCountryChangeCountry = new Action("App:Select Language and country: Change Country");
        public static Action MultiCountryChangeLanguage = new Action("App:Select Language and country: Change Language");
        public static Action MultiCountryChangeCountryCancelSelection = new Action("App:Select Language and country: Cancel Selection");
        public static Action MultiCountryChangeCountryConfirmSelection = new Action("App:Select Language and country: Confirm Selection");
        public static Action MultiCountryChangeCountryRetryApply = new Action("App:Select Language and country: Retry Apply Settings");
        public static Action MultiCountryChangeCountryApplySuccessfull = new Action("App:Select Language and country:Applaying Settings:Success:Continue");
        public static Action MultiCountryCountrySelected = new Action("App:Select Language and country:Country Selection:{0} Selected");
        public static Action MultiCountryLanguageSelected = new Action("App:Select Language and country:Language Selection:{0} Selected");
        
        public static Action BookAnAppointmentTYPCancelAppointment = new Action("APP:BAA:TYP:Cancel Appointment");
        public static Action BookAnAppointmentBookAppointment = new Action("APP:BAA:Book an Appointment");
        public static Action BookAnAppointmentDetailsContinue = new Action("App:BAA:Details:Continue");
        public static Action BookAnAppointmentSummaryConfirmAppointment = new Action("App:BAA:Summary:Confirm appointment");
        
        public static Action StoreLocatorAllowLocation = new Action("App:Services:Store Locator:Allow Location");
        public static Action StoreLocatorLocateMe = new Action("App:Services:Store Locator:Locate me");
        public static Action StoreLocatorNearbyListLocateMe  = new Action("App:Services:Store Locator:Nearby stores List:Locate me");
        public static Action StoreLocatorNearbyMapLocateMe = new Action("App:Services:Store Locator:Nearby stores Map:Locate me");
        public static Action StoreLocatorNearbyStoresMapSelectedLocateMe = new Action("App:Services:Store Locator:Nearby stores Map:Selected:Locate me");
        public static Action StoreLocatorDetailsChangeStore = new Action("App:Services:Store Locator:Store details:Change store");
        /// <summary>
        /// This format belongs to the Store Locator store-details screen, and {0} becomes its final
        /// segment, so ("Call") gives App:Services:Store Locator:Store details:Call.
        /// </summary>
        public static Action BookAnAppointmentDetailButtons = new Action("App:Services:Store Locator:Store details:{0}");

        /// <summary>
        /// The entire prefix comes from {0}, so the caller supplies the screen path: ("App:Control
        /// Center") gives App:Control Center:Close. It is a separate instance from
        /// RemoteFirmwareClose even though both use {0}:Close, so their stored parameters do not
        /// mix.
        /// </summary>
        public static Action Controlcenter_Close = new Action("{0}:Close");
        public static Action Controlcenter_ChangeTrebleAndBass = new Action("App:Control Center:Treble and Bass:Change");
        public static Action Controlcenter_ChangeBalance = new Action("App:Control Center:Balance:Change");
        public static Action Controlcenter_ChangeVolume = new Action("App:Control Center:Volume Control:Change");
        public static Action Controlcenter_ChangeNoiseWind = new Action("App:Control Center:Noise And Wind:Change");
        public static Action Controlcenter_ChangeHearingDirection = new Action("App:Control Center:Hearing Direction:Change");
        public static Action Controlcenter_ConnectionIssueFMA = new Action("App:Control Center:Connection Issue:Find my Aid");
        public static Action Controlcenter_ConnectionIssueRetry = new Action("App:Control Center:Connection Issue:Retry");
        public static Action Controlcenter_ConnectionIssueEnableBluetooth = new Action("App:Control Center:Turn on Bluetooth:Turn on Bluetooth");
        /// <summary>
        /// {0} is placed between Save as New and Save, so ("Restaurant") gives App:Control
        /// Center:Personal Program:Save as New:Restaurant:Save.
        /// </summary>
        public static Action Controlcenter_SaveProgram = new Action("App:Control Center:Personal Program:Save as New:{0}:Save");
        
        /// <summary>
        /// Each remote-firmware action is only a button suffix after {0}, so the caller must pass
        /// the full screen path. Without a parameter, the literal format such as {0}:Exit is
        /// reported.
        /// </summary>
        public static Action RemoteFirmwareExit = new Action("{0}:Exit");
        public static Action RemoteFirmwareClose = new Action("{0}:Close");
        public static Action RemoteFirmwareContinue = new Action("{0}:Continue");
        public static Action RemoteFirmwareTryAgain = new Action("{0}:Try Again");
        public static Action RemoteFirmwareDone = new Action("{0}:Done");
        public static Action RemoteFirmwareDownload = new Action("{0}:Download");
        public static Action RemoteFirmwareInstall = new Action("{0}:Install");
        public static Action RemoteFirmwareStillNotWorking = new Action("{0}:Still Not Working");
        public static Action RemoteFirmwareReset = new Action("{0}:Reset");
        public static Action RemoteFirmwareResetInApp = new Action("{0}:Reset In App");
        public static Action RemoteFirmwareSkip = new Action("{0}:Skip");
        public static Action RemoteFirmwareBookAnAppointment = new Action("{0}:Book An Appointments");
        
        /// <summary>
        /// These actions use fixed names under two prefixes, App:Locate My Device and App:Find my
        /// Aid, and are reported exactly as written.
        /// </summary>
        public static Action LocateMyDeviceGetDirection = new Action("App:Locate My Device:Get Direction");
        public static Action LocateMyDeviceEnableBluethoot = new Action("App:Find my Aid:Turn on Bluetooth:Enable Bluetooth");
        public static Action LocateMyDeviceReconnect = new Action("App:Find my Aid:Reconnect");
        public static Action LocateMyDeviceLocate = new Action("App:Find my Aid:Locate");
        #endregion

        /// <summary>
        /// Passes the format and any initial parameters to BaseTrack unchanged. Every field above
        /// passes only the name, so Parameters stays null until Track sets it.
        /// </summary>
        public Action(string name, string[] parameters = null) : base(name, parameters)
        {
        }

        /// <summary>
        /// Parameters fill the format's placeholders in order. When none are given, the params
        /// array is empty and Name returns the format untouched.
        /// </summary>
        public override void Track(NavigationDescriptor navigationDescriptor, ApplyArguments applyArguments = null, params string[] parameters)
        {
            // Overwrites the previous call's parameters on this shared instance. It comes before
            // AnalyticsManager.Track so that Name, if read during that call, reflects this call's
            // values.
            Parameters = parameters;
            // Passes the instance itself rather than a formatted string, so the name is produced
            // from the parameters just stored.
            AnalyticsManager.Track(navigationDescriptor, this, applyArguments);
        }
    }
}
