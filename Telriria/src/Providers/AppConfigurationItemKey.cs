/*
 * Keys naming each app configuration item: minimum app versions and store URLs, settings and
 * services menu entries, per-event log entries, control center controls, store locator and
 * appointment parameters, email templates and senders, form field rules and usage thresholds.
 * Members get implicit values from zero in declaration order, so inserting or reordering members
 * renumbers later keys for any code that stores or compares them as numbers.
 */
namespace Telriria.Providers
{

    public enum AppConfigurationItemKey
    {
        /// <summary>
        /// First member, so default(AppConfigurationItemKey) and any unset field of this type is
        /// this Unknown key.
        /// </summary>
        AppConfigurationItemKeyUnknown,
        MinAppVersionIOS,
        SettingsAddPersonalInformationVisible,
        ServiceTutorial,
        ServiceAppTour,
        ServiceMyStatics,
        ServiceArticlesNews,
        ServiceTutorialsAndArticles,
        ServiceUsageHistory,
        ServicesStoreLocator,
        SettingsTermsCondition,
        GetStoresSearchLimit,
        SettingsAppVersion,
        ServicesMyAppointments,
        SettingsImprint,
        SettingsConnectHearingAid,
        SettingsMultyCountry,
        SettingsManufacturer,
        RuleVersion,
        UrlAppStoreIOS,
        SettingsPrivacyPolicy,
        SettingsPersonalInformationAccountNotSaved,
        ServicesForYourHearingAid,
        GetStoreSearchRadius,
        AppointmentType,
        CalendarSearchDaysRange,
        MobileAppointmentAvailability,
        GoogleAutoCompleteLenguage,
        ServicesContactUs,
        UrlAppStoreAndroid,
        ServicesHearingAidType,
        SettingsChangeHearingAidType,
        ServicesInformation,
        ServicesConnectHearingAid,
        ServicesGuidance,
        ServicesHearingHealt,
        LabelVersion,
        PrivacyPolicyVersion,
        SettingsConnectionFlow,
        MinAppVersionAndroid,
        GoogleAucompleteComponents,
        SettingsAboutTelriria,
        SettingsRemoteFirmwareUpdate,
        ServicesBookAppointment,
        ServicesForYou,
        SettingsFindHearingAid,
        SettingsPersonalInformationAccountSaved,
        ServicesCompanion,
        ServicesStoreContact,
        SettingsMyDevice,
        CourtesyPage,
        /// <summary>
        /// ConnectionLog through PrivacyPolicyAcceptanceLog form one block of log keys; three more,
        /// RfuCheckLog to RfuInstallationLog, are declared further down.
        /// </summary>
        ConnectionLog,
        Tips,
        PairingLog,
        VolumeLog,
        AdaptiveStreamingVolumeLog,
        SpatialConfiguratorLog,
        StreamingVolumeLog,
        MuteLog,
        SnapshotLog,
        ProgramLog,
        DirectionLog,
        NoiseLog,
        WindLog,
        UsageLog,
        BalanceLog,
        EqualizerLog,
        PersonalProgramLog,
        BookAppointmentLog,
        CallMeBackLog,
        HttpFailureLog,
        PrivacyPolicyAcceptanceLog,
        ContactMail,
        /// <summary>
        /// Keys for individual control center controls, followed by ControlCenter itself.
        /// </summary>
        BassMiddleTrebleControl,
        NoiseReductionControl,
        WindReductionControl,
        HearingDirectionControl,
        VolumeControl,
        ControlCenter,
        Balance,
        Spatial,
        /// <summary>
        /// Keys naming an app key, an API key, a portal URL and a country setting; only the names
        /// are declared here.
        /// </summary>
        OSOAClientAppKey,
        AWSApiKey,
        PortalURL,
        OSOACountry,
        /// <summary>
        /// Store locator and appointment booking parameters, interleaved with UseMiles and the
        /// default map coordinates.
        /// </summary>
        StoreLocatorCountryCode,
        StoreLocatorLocale,
        BookAnAppForceCallMeBack,
        MaxSLot,
        MaxSLotQTY,
        AppointmentDuration,
        AppointmentPatientType,
        AppointmentSource,
        AppointmentReferral,
        AppointmentSubReferral,
        AppointmentCampaign,
        AppointmentMediaType,
        AppointmentMediaTypeDescr,
        UseMiles,
        StoreLocatorDefaultMapLatitude,
        StoreLocatorDefaultMapLongitude,
        AppointmentHCPSelection,
        AppointmentHCPWhenUnique,
        StoreLocatorChannel,
        StoreLocatorLegend,
        PhoneNumberRegex,
        RfuCheckLog,
        RfuDownloadLog,
        RfuInstallationLog,
        /// <summary>
        /// Email and consent flags, then template, subject, sender and recipient keys for
        /// appointment and call-me-back messages.
        /// </summary>
        AppointmentsendCcEmail,
        AppointmentsendCustomerEmail,
        AppointmentsendRecipientEmail,
        AppointmentConsentCall,
        AppointmentConsentEmail,
        CallMeBacksendCcEmail,
        CallMeBacksendCustomerEmail,
        CallMeBacksendRecipientEmail,
        CallMeBackConsentCall,
        CallMeBackConsentEmail,
        CustomerEmailSetAppointmentTemplateId,
        CustomerEmailCallMeBackTemplateId,
        CustomerEmailSubject,
        CutomerEmailFromName,
        CutomerEmailFromEmail,
        ContactCenterEmailSetAppointmentTemplateId,
        ContactCenterEmailCallMeBackTemplateId,
        ContactCenterEmailSubject,
        ContactCenterEmailFromName,
        ContactCenterEmailFromEmail,
        ContactCenterEmailToName,
        ContactCenterEmailToEmail,
        RecipientEmailSetAppointmentTemplateId,
        RecipientEmailCallMeBackTemplateId,
        RecipientEmailSubject,
        RecipientEmailFromName,
        RecipientEmailFromEmail,
        RecipientEmailToName,
        RecipientEmailToEmail,
        /// <summary>
        /// Form field limits and visibility, then usage-statistics parameters, ending with
        /// EstimatedUsageLogSend as the last member.
        /// </summary>
        PostalCodeMaxLength,
        MiddleNameVisibility,
        TitleNameVisibility,
        DistributionMatrixUpdateFrequency,
        DifferentialUsageThreshold,
        MinimumTimestampDistance,
        EstimatedUsageLogSend
    }
}
