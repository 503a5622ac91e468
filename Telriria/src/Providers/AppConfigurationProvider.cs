/*
 * Serves app configuration values through a singleton provider. The provider keeps a dictionary of
 * backend parameter names to string values, built from the base provider's Model list, and
 * resolves enum keys through a lookup table that pairs each key with its backend name and a
 * fallback value. A read goes from Get(enum) through LookupTable to Get(name, default), and
 * GetBoolean turns "visible" or "enabled" into true. IsHidden adds special rules on top, including
 * device-name pattern matching for hearing aid controls. RefreshFromBackend fetches parameters,
 * rebuilds the dictionary, triggers reconnection checks and raises ConfigurationDidChange on the
 * UI thread. The constructor fills the lookup table before any read can index it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers.Base;
using CloudTelriria;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.Providers
{
    /// <summary>
    /// Provider whose model is a list of ConfigurationParameter name/value pairs. The base class
    /// receives the folder and file names declared below, and this class only ever reads the base
    /// Model through RefreshFromModel and resets it through ClearModel.
    /// </summary>
    public class AppConfigurationProvider : MyBaseProvider<List<ConfigurationParameter>>
    {
        /// <summary>
        /// Raised on the UI thread, and only after a backend refresh that returned at least one
        /// parameter. Subscribers are not notified when the fetch returns null or an empty list, or
        /// when it throws.
        /// </summary>
        public event Action ConfigurationDidChange;

        /// <summary>
        /// Maps backend parameter name to raw value, rebuilt from Model by RefreshFromModel.
        /// Lookups here are exact and case-sensitive on the name, because the dictionary uses the
        /// default string comparer.
        /// </summary>
        public Dictionary<string, string> Configuration = new Dictionary<string, string>();
        /// <summary>
        /// Maps short settings identifiers to configuration key names. Every value here also
        /// appears as a backend key string in LookupTable.
        /// </summary>
        public Dictionary<string, string> LookupSettingsKeyTable = new Dictionary<string, string>();
        /// <summary>
        /// Same kind of mapping as the settings table, but for services identifiers. Every value
        /// here also appears as a backend key string in LookupTable.
        /// </summary>
        public Dictionary<string, string> LookupServicesKeyTable = new Dictionary<string, string>();
        /// <summary>
        /// Pairs each enum key with its backend parameter name and a fallback value. Every enum key
        /// read through Get, GetDefaultValue, GetBoolean or the default branch of IsHidden must be
        /// registered here, or the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<AppConfigurationItemKey, AppConfValue> LookupTable = new Dictionary<AppConfigurationItemKey, AppConfValue>();

        /// <summary>
        /// Backs the shared Instance. The constructor runs on first access to Instance, and
        /// Lazy&lt;T&gt; in its default mode makes that creation thread-safe. The constructor is
        /// still public, so separate instances with their own tables can also be created.
        /// </summary>
        private static readonly Lazy<AppConfigurationProvider> lazy =
            new Lazy<AppConfigurationProvider>(() => new AppConfigurationProvider());

        private static string CONFIG_FOLDER_NAME = "appConfig";
        private static readonly string CONFIG_FILE_NAME = "appConfig.json";
        private static readonly bool LOCALIZED = false;

        /// <summary>Instance of the provider</summary>
        public static AppConfigurationProvider Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// Passes region- and country-dependent, non-localized provider settings and the config
        /// file location to the base constructor, which runs before this body.
        /// </summary>
        public AppConfigurationProvider() : base(
            new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, LOCALIZED),
            CONFIG_FOLDER_NAME, CONFIG_FILE_NAME)
        {
            // The table must be filled before anything reads it. Get(enum) and IsHidden index
            // LookupTable directly and would throw on an empty table.
            InitLookupTable();
            RefreshFromModel();
        }

        /// <summary>
        /// Registers every enum key with its backend name and fallback. Dictionary.Add throws
        /// ArgumentException on a repeated key, so registering the same enum member twice makes
        /// construction of the provider fail.
        /// </summary>
        private void InitLookupTable()
        {
            // Keys are short identifiers and values are the backend key strings of matching
            // LookupTable entries. For example "settings_about" leads to
            // "SETTINGS_ABOUT_TELRIRIA", which is the backend name of SettingsAboutTelriria.
            LookupSettingsKeyTable.Add("settings_mydevices", "SETTINGS_MY_DEVICE");
            LookupSettingsKeyTable.Add("settings_ha_type", "SETTINGS_CHANGE_HEARING_AID_TYPE");
            LookupSettingsKeyTable.Add("settings_connect_ha", "SETTINGS_CONNECT_FLOW");
            LookupSettingsKeyTable.Add("settings_about", "SETTINGS_ABOUT_TELRIRIA");
            LookupSettingsKeyTable.Add("settings_privacy", "SETTINGS_PRIVACY_POLICY");
            LookupSettingsKeyTable.Add("imprint_hub", "SETTINGS_IMPRINT");
            LookupSettingsKeyTable.Add("settings_terms", "SETTINGS_TERMS_CONDITION");
            LookupSettingsKeyTable.Add("settings_manufacturer", "SETTINGS_MANUFACTURER");
            
            // Services identifiers map to backend key strings in the same way. For example
            // "services_faqs" leads to "SERVICES_GUIDANCE", which is the backend name of
            // ServicesGuidance.
            LookupServicesKeyTable.Add("services_for_your_ha", "SERVICES_FOR_YOUR_HEARING_AIDS");
            LookupServicesKeyTable.Add("services_companion", "SERVICES_COMPANION");
            LookupServicesKeyTable.Add("services_my_appointments", "SERVICES_MY_APPOINTMENTS");
            LookupServicesKeyTable.Add("services_contact_us", "SERVICES_CONTACT_US");
            LookupServicesKeyTable.Add("services_store_locator", "SERVICES_STORE_LOCATOR");
            LookupServicesKeyTable.Add("services_ha_info", "SERVICES_INFORMATION");
            LookupServicesKeyTable.Add("services_ha_type", "SERVICES_HEARING_AID_TYPE");
            LookupServicesKeyTable.Add("services_faqs", "SERVICES_GUIDANCE");
            LookupServicesKeyTable.Add("services_connect_ha", "SERVICES_CONNECT_HEARING_AID");

            // A null fallback means Get returns null when the backend sends nothing for this name.
            // Through GetBoolean that reads as false, so the default branch of IsHidden reports
            // such keys as hidden.
            LookupTable.Add(AppConfigurationItemKey.MinAppVersionIOS, new AppConfValue("MIN_APP_VERSION_IOS", null));
            LookupTable.Add(
                AppConfigurationItemKey.SettingsAddPersonalInformationVisible,
                new AppConfValue("SETTINGS_ADD_PERSONAL_INFORMATION", "visible"));
            LookupTable.Add(
                AppConfigurationItemKey.ServiceArticlesNews,
                new AppConfValue("SERVICES_SERVICES_ARTICLES", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServiceTutorial, new AppConfValue("SERVICES_TUTORIALS", "visible"));
            LookupTable.Add(
                AppConfigurationItemKey.ServiceTutorialsAndArticles,
                new AppConfValue("SERVICES_TUTORIALS_AND_ARTICLES", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsRemoteFirmwareUpdate,
                new AppConfValue("SETTINGS_REMOTE_FIRMWARE_UPDATE", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServiceAppTour, new AppConfValue("SERVICES_APP_TOUR", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServiceMyStatics,
                new AppConfValue("SERVICES_MY_STATISTICS", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServiceUsageHistory,
                new AppConfValue("SERVICES_USAGE_HISTORY", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesStoreLocator,
                new AppConfValue("SERVICES_STORE_LOCATOR", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsTermsCondition,
                new AppConfValue("SETTINGS_TERMS_CONDITION", "visible"));
            // Numeric settings are stored and returned as strings, for example "10" here, and
            // callers parse them. GetBoolean on any numeric entry yields false, because only
            // "visible" and "enabled" count as true.
            LookupTable.Add(AppConfigurationItemKey.GetStoresSearchLimit,
                new AppConfValue("GET_STORES_SEARCH_LIMIT", "10"));
            LookupTable.Add(AppConfigurationItemKey.SettingsAppVersion,
                new AppConfValue("SETTINGS_APP_VERSION", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesMyAppointments,
                new AppConfValue("SERVICES_MY_APPOINTMENTS", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsImprint, new AppConfValue("SETTINGS_IMPRINT", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsMultyCountry,
                new AppConfValue("SETTINGS_MULTI_COUNTRY_HOME_FROM_SETTINGS", "visible"));
            LookupTable.Add(AppConfigurationItemKey.Tips, new AppConfValue("TIPS", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsConnectHearingAid,
                new AppConfValue("SETTINGS_CONNECT_HEARING_AID", "visible"));
            LookupTable
                .Add(AppConfigurationItemKey.SettingsManufacturer, new AppConfValue("SETTINGS_MANUFACTURER", "visible"));
            LookupTable.Add(AppConfigurationItemKey.RuleVersion, new AppConfValue("RULE_VERSION", null));
            LookupTable.Add(AppConfigurationItemKey.UrlAppStoreIOS, new AppConfValue("URL_APP_STORE_IOS", null));

            LookupTable.Add(AppConfigurationItemKey.SettingsPrivacyPolicy,
                new AppConfValue("SETTINGS_PRIVACY_POLICY", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsPersonalInformationAccountNotSaved,
                new AppConfValue("SETTINGS_PERSONAL_INFORMATION_ACCOUNT_NOTSAVED", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesForYourHearingAid,
                new AppConfValue("SERVICES_FOR_YOUR_HEARING_AIDS", "visible"));
            LookupTable.Add(AppConfigurationItemKey.PostalCodeMaxLength,
                new AppConfValue("POSTAL_CODE_MAX_LENGTH", "5"));
            // "not visible", like any value other than "visible" or "enabled", makes GetBoolean
            // return false. With this fallback and no backend value,
            // IsHidden(MiddleNameVisibility) returns true.
            LookupTable.Add(AppConfigurationItemKey.MiddleNameVisibility,
                new AppConfValue("MIDDLE_NAME_VISIBILITY", "not visible"));
            LookupTable.Add(AppConfigurationItemKey.TitleNameVisibility,
                new AppConfValue("TITLE_NAME_VISIBILITY", "not visible"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentsendCcEmail,
                new AppConfValue("APPOINTMENT_SEND_CC_EMAIL", "disabled"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentsendCustomerEmail,
                new AppConfValue("APPOINTMENT_SEND_CUSTOMER_EMAIL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentsendRecipientEmail,
                new AppConfValue("APPOINTMENT_SEND_RECIPIENT_EMAIL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentConsentCall,
                new AppConfValue("APPOINTMENT_CONSENT_CALL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentConsentEmail,
                new AppConfValue("APPOINTMENT_CONSENT_EMAIL", "enabled"));
            LookupTable.Add(
                AppConfigurationItemKey.CallMeBacksendCcEmail,
                new AppConfValue("CALLMEBACK_SEND_CC_EMAIL", "disabled"));
            LookupTable.Add(AppConfigurationItemKey.CallMeBacksendCustomerEmail,
                new AppConfValue("CALLMEBACK_SEND_CUSTOMER_EMAIL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.CallMeBacksendRecipientEmail,
                new AppConfValue("CALLMEBACK_SEND_RECIPIENT_EMAIL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.CallMeBackConsentCall,
                new AppConfValue("CALLMEBACK_CONSENT_CALL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.CallMeBackConsentEmail,
                new AppConfValue("CALLMEBACK_CONSENT_EMAIL", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.CustomerEmailCallMeBackTemplateId,
                new AppConfValue("CUSTOMER_EMAIL_CALL_ME_BACK_TEMPLATE_ID", "DM35428"));
            LookupTable.Add(AppConfigurationItemKey.CustomerEmailSetAppointmentTemplateId,
                new AppConfValue("CUSTOMER_EMAIL_SET_APPOINTMENT_TEMPLATE_ID", "DM35014"));
            LookupTable.Add(AppConfigurationItemKey.CustomerEmailSubject,
                new AppConfValue("CUSTOMER_EMAIL_SUBJECT", ""));
            LookupTable.Add(AppConfigurationItemKey.CutomerEmailFromName,
                new AppConfValue("CUSTOMER_EMAIL_FROM_NAME", ""));
            LookupTable.Add(AppConfigurationItemKey.CutomerEmailFromEmail,
                new AppConfValue("CUSTOMER_EMAIL_FROM_EMAIL", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailCallMeBackTemplateId,
                new AppConfValue("CONTACT_CENTER_EMAIL_CALL_ME_BACK_TEMPLATE_ID", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailSetAppointmentTemplateId,
                new AppConfValue("CONTACT_CENTER_EMAIL_SET_APPOINTMENT_TEMPLATE_ID", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailSubject,
                new AppConfValue("CONTACT_CENTER_EMAIL_SUBJECT", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailFromName,
                new AppConfValue("CONTACT_CENTER_EMAIL_FROM_NAME", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailFromEmail,
                new AppConfValue("CONTACT_CENTER_EMAIL_FROM_EMAIL", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailToName,
                new AppConfValue("CONTACT_CENTER_EMAIL_TO_NAME", ""));
            LookupTable.Add(AppConfigurationItemKey.ContactCenterEmailToEmail,
                new AppConfValue("CONTACT_CENTER_EMAIL_TO_EMAIL", ""));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailCallMeBackTemplateId,
                new AppConfValue("RECIPIENT_EMAIL_CALL_ME_BACK_TEMPLATE_ID", "DM35015"));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailSetAppointmentTemplateId,
                new AppConfValue("RECIPIENT_EMAIL_SET_APPOINTMENT_TEMPLATE_ID", "DM35015"));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailSubject,
                new AppConfValue("RECIPIENT_EMAIL_SUBJECT", ""));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailFromName,
                new AppConfValue("RECIPIENT_EMAIL_FROM_NAME", ""));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailFromEmail,
                new AppConfValue("RECIPIENT_EMAIL_FROM_EMAIL", ""));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailToName,
                new AppConfValue("RECIPIENT_EMAIL_TO_NAME", ";"));
            LookupTable.Add(AppConfigurationItemKey.RecipientEmailToEmail,
                new AppConfValue("RECIPIENT_EMAIL_TO_EMAIL", "jane.doe@company.example;marketing@brand.example"));
            LookupTable.Add(AppConfigurationItemKey.StoreLocatorChannel,
                new AppConfValue("STORE_LOCATOR_CHANNEL", "6"));
            LookupTable.Add(AppConfigurationItemKey.GetStoreSearchRadius,
                new AppConfValue("GET_STORES_SEARCH_RADIUS", "20"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentType,
                new AppConfValue("APPOINTMENT_TYPE", "00000012"));
            LookupTable.Add(AppConfigurationItemKey.CalendarSearchDaysRange,
                new AppConfValue("CALENDAR_SEARCH_DAYS_RANGE", "5"));
            LookupTable.Add(AppConfigurationItemKey.MobileAppointmentAvailability,
                new AppConfValue("MOBILE_APPOINTMENT_AVAILABILITY", "10"));

            LookupTable.Add(AppConfigurationItemKey.GoogleAutoCompleteLenguage,
                new AppConfValue("GOOGLE_AUTOCOMPLETE_LANGUAGE", null));
            LookupTable.Add(AppConfigurationItemKey.ServicesContactUs,
                new AppConfValue("SERVICES_CONTACT_US", "visible"));
            LookupTable.Add(AppConfigurationItemKey.UrlAppStoreAndroid, new AppConfValue("URL_APP_STORE_ANDROID", null));

            LookupTable.Add(AppConfigurationItemKey.ServicesHearingAidType,
                new AppConfValue("SERVICES_HEARING_AID_TYPE", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsChangeHearingAidType,
                new AppConfValue("SETTINGS_CHANGE_HEARING_AID_TYPE", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesInformation,
                new AppConfValue("SERVICES_INFORMATION", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesConnectHearingAid,
                new AppConfValue("SERVICES_CONNECT_HEARING_AID", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesGuidance, new AppConfValue("SERVICES_GUIDANCE", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesHearingHealt,
                new AppConfValue("SERVICES_HEARING_HEALTH", "visible"));
            LookupTable.Add(AppConfigurationItemKey.LabelVersion, new AppConfValue("LABEL_VERSION", null));

            LookupTable.Add(AppConfigurationItemKey.PrivacyPolicyVersion,
                new AppConfValue("CONSENT_VERSION", "1"));
            LookupTable.Add(AppConfigurationItemKey.SettingsConnectionFlow,
                new AppConfValue("SETTINGS_CONNECT_FLOW", "visible"));
            LookupTable.Add(AppConfigurationItemKey.MinAppVersionAndroid, new AppConfValue("MIN_APP_VERSION_ANDROID", null));

            LookupTable.Add(AppConfigurationItemKey.GoogleAucompleteComponents,
                new AppConfValue("GOOGLE_AUTOCOMPLETE_COMPONENTS", null));
            LookupTable.Add(AppConfigurationItemKey.SettingsAboutTelriria,
                new AppConfValue("SETTINGS_ABOUT_TELRIRIA", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesBookAppointment,
                new AppConfValue("SERVICES_BOOK_APPOINTMENT", "visible"));
            LookupTable.Add(AppConfigurationItemKey.BookAnAppForceCallMeBack,
                new AppConfValue("FORCE_CALL_ME_BACK", "disabled"));
            LookupTable.Add(AppConfigurationItemKey.ServicesForYou, new AppConfValue("SERVICES_FOR_YOU", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsFindHearingAid,
                new AppConfValue("SETTINGS_FIND_HEARING_AID", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsPersonalInformationAccountSaved,
                new AppConfValue("SETTINGS_PERSONAL_INFORMATION_ACCOUNT_SAVED", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesCompanion, new AppConfValue("SERVICES_COMPANION", "visible"));
            LookupTable.Add(AppConfigurationItemKey.ServicesStoreContact,
                new AppConfValue("SERVICES_STORE_CONTACT", "visible"));
            LookupTable.Add(AppConfigurationItemKey.SettingsMyDevice, new AppConfValue("SETTINGS_MY_DEVICE", "visible"));
            // "notvisible" has no special meaning to GetBoolean; it is simply not "visible". So
            // CourtesyPage reads as hidden unless the backend sends "visible" or "enabled".
            LookupTable.Add(AppConfigurationItemKey.CourtesyPage, new AppConfValue("COURTESY_PAGE", "notvisible"));
            LookupTable.Add(AppConfigurationItemKey.ContactMail, new AppConfValue("CONTACT_MAIL", null));
            LookupTable.Add(AppConfigurationItemKey.AppointmentHCPSelection,
                new AppConfValue("APPOINTMENT_HCP_SELECTION", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentHCPWhenUnique,
                new AppConfValue("APPOINTMENT_HCP_WHEN_UNIQUE", "disabled"));

            // Log switches default to "enabled", so GetBoolean returns true for each of them until
            // the backend sends a different value, such as "disabled".
            LookupTable.Add(AppConfigurationItemKey.ConnectionLog, new AppConfValue("CONNECTION_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.PairingLog, new AppConfValue("PAIRING_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.VolumeLog, new AppConfValue("VOLUME_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.AdaptiveStreamingVolumeLog, new AppConfValue("ADAPTIVE_STREAMING_VOLUME_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.SpatialConfiguratorLog, new AppConfValue("SPATIAL_CONFIGURATOR_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.StreamingVolumeLog, new AppConfValue("STREAMING_VOUME_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.MuteLog, new AppConfValue("MUTE_LOG", "enabled"));            
            LookupTable.Add(AppConfigurationItemKey.SnapshotLog, new AppConfValue("SNAPSHOT_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.ProgramLog, new AppConfValue("PROGRAM_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.DirectionLog, new AppConfValue("DIRECTION_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.NoiseLog, new AppConfValue("NOISE_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.WindLog, new AppConfValue("WIND_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.UsageLog, new AppConfValue("USAGE_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.BalanceLog, new AppConfValue("BALANCE_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.EqualizerLog, new AppConfValue("EQUALIZER_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.PersonalProgramLog, new AppConfValue("PERSONAL_PROGRAM_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.BookAppointmentLog, new AppConfValue("BOOK_APPOINTMENT_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.CallMeBackLog, new AppConfValue("CALLMEBACK_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.HttpFailureLog, new AppConfValue("HTTP_FAILURE_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.PrivacyPolicyAcceptanceLog, new AppConfValue("PRIVACY_POLICY_ACCEPTANCE_LOG", "enabled"));

            //Hearing aid functionality
            LookupTable.Add(AppConfigurationItemKey.BassMiddleTrebleControl,
                new AppConfValue("TREBLE_BASS_CONTROL_NOT_VISIBLE", null));
            // For these *_NOT_VISIBLE control keys, IsHidden does not read the value as a flag. It
            // reads it as a ';'-separated list of device-name patterns, and the null fallback
            // means no pattern exists and the control is shown.
            LookupTable.Add(AppConfigurationItemKey.NoiseReductionControl,
                new AppConfValue("NOISE_REDUCTION_CONTROL_NOT_VISIBLE", null));
            LookupTable.Add(AppConfigurationItemKey.WindReductionControl,
                new AppConfValue("WIND_REDUCTION_CONTROL_NOT_VISIBLE", null));
            LookupTable.Add(AppConfigurationItemKey.HearingDirectionControl,
                new AppConfValue("HEARING_DIRECTION_CONTROL_NOT_VISIBLE", null));
            LookupTable.Add(AppConfigurationItemKey.VolumeControl,
                new AppConfValue("VOLUME_CONTROL_NOT_VISIBLE", null));
            // ControlCenter is not in the device-pattern branch of IsHidden. It falls to the
            // default case, so with its "disabled" fallback it reads as hidden until the backend
            // sends "visible" or "enabled".
            LookupTable.Add(AppConfigurationItemKey.ControlCenter,
                new AppConfValue("CONTROL_CENTER_NOT_VISIBLE", "disabled"));                

            LookupTable.Add(
                AppConfigurationItemKey.Balance,
                new AppConfValue("BALANCE_CONTROL_NOT_VISIBLE", null));

            LookupTable.Add(
                AppConfigurationItemKey.Spatial,
                new AppConfValue("SPATIAL_CONFIGURATOR_NOT_VISIBLE", null));                


            LookupTable.Add(AppConfigurationItemKey.OSOAClientAppKey,
                new AppConfValue("OSOA_CLIENT_APP_KEY", null));
            LookupTable.Add(AppConfigurationItemKey.AWSApiKey,
                new AppConfValue("AWS_X_API_KEY", "YOUR_AWS_API_KEY"));

            LookupTable.Add(AppConfigurationItemKey.PortalURL, new AppConfValue("PORTAL_URL", null));

            LookupTable.Add(AppConfigurationItemKey.StoreLocatorDefaultMapLatitude,
                new AppConfValue("STORE_LOCATOR_DEFAULT_MAP_LATITUDE", "45.468732"));
            LookupTable.Add(AppConfigurationItemKey.StoreLocatorDefaultMapLongitude,
                new AppConfValue("STORE_LOCATOR_DEFAULT_MAP_LONGITUDE", "9.188717"));
            LookupTable.Add(AppConfigurationItemKey.OSOACountry,
                new AppConfValue("OSOA_COUNTRY", null));
            LookupTable.Add(AppConfigurationItemKey.StoreLocatorCountryCode,
                new AppConfValue("STORE_LOCATOR_COUNTRY_CODE", null));
            LookupTable.Add(AppConfigurationItemKey.StoreLocatorLocale,
                new AppConfValue("STORE_LOCATOR_LOCALE", null));
            LookupTable.Add(AppConfigurationItemKey.MaxSLot,
                new AppConfValue("GET_SLOTS_MAX_SLOTS", "0"));
            LookupTable.Add(AppConfigurationItemKey.MaxSLotQTY,
                new AppConfValue("GET_SLOTS_MAX_QTY", "4"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentDuration,
                new AppConfValue("APPOINTMENT_DURATION", "30"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentPatientType,
                new AppConfValue("APPOINTMENT_PATIENT_TYPE", "E"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentSource,
                new AppConfValue("APPOINTMENT_SOURCE", "mappappointment"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentReferral,
                new AppConfValue("APPOINTMENT_REFERRAL", "mappappointment"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentSubReferral,
                new AppConfValue("APPOINTMENT_SUB_REFERRAL", "mappappointment"));
            LookupTable.Add(AppConfigurationItemKey.AppointmentCampaign,
                new AppConfValue("APPOINTMENT_CAMPAIGN", null));
            LookupTable.Add(AppConfigurationItemKey.AppointmentMediaType,
                new AppConfValue("APPOINTMENT_MEDIATYPE", null));
            LookupTable.Add(
                AppConfigurationItemKey.AppointmentMediaTypeDescr,
                new AppConfValue("APPOINTMENT_MEDIATYPE_DESCR", null));
            LookupTable.Add(AppConfigurationItemKey.UseMiles, new AppConfValue("USE_MILES", "disabled"));

            LookupTable.Add(AppConfigurationItemKey.StoreLocatorLegend,
                new AppConfValue("STORE_LOCATOR_LEGEND", "visible"));
            LookupTable.Add(AppConfigurationItemKey.PhoneNumberRegex,
                new AppConfValue("PHONE_NUMBER_REGEX", "^((\\+\\d{1,3}(-| )?\\(?\\d\\)?(-| )?\\d{1,5})|(\\(?\\d{2,6}\\)?))(-| )?(\\d{3,4})(-| )?(\\d{4})(( x| ext)\\d{1,5}){0,1}$"));
            LookupTable.Add(AppConfigurationItemKey.RfuCheckLog,
                new AppConfValue("RFU_CHECK_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.RfuDownloadLog,
                            new AppConfValue("RFU_DOWNLOAD_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.RfuInstallationLog,
                            new AppConfValue("RFU_INSTALLATION_LOG", "enabled"));
            LookupTable.Add(AppConfigurationItemKey.DistributionMatrixUpdateFrequency,
                            new AppConfValue("DISTRIBUTION_MATRIX_UPDATE_FREQUENCY", "5"));
            LookupTable.Add(AppConfigurationItemKey.DifferentialUsageThreshold,
                            new AppConfValue("DIFFERENTIAL_USAGE_THRESHOLD", "-5"));
            LookupTable.Add(
                AppConfigurationItemKey.MinimumTimestampDistance,
                new AppConfValue("MINIMUM_TIMESTAMP_DISTANCE", "15"));
            LookupTable.Add(AppConfigurationItemKey.EstimatedUsageLogSend,
                            new AppConfValue("ESTIMATED_USAGE_LOG_SEND", "enabled"));
            
        }

        /// <summary>
        /// Rebuilds Configuration from the base Model list. Constructor, ClearModel and
        /// RefreshFromBackend all call it so the dictionary follows whatever Model currently holds.
        /// </summary>
        private void RefreshFromModel()
        {
            // Assigns a new dictionary rather than clearing the old one. Code that kept a
            // reference to the previous Configuration object keeps seeing the previous values.
            Configuration = new Dictionary<string, string>();
            foreach (var confItem in Model)
            {
                // The indexer overwrites, so a name repeated in Model keeps its last value instead
                // of throwing. For example, [A=x, A=y] gives Configuration["A"] == "y".
                Configuration[confItem.Name] = confItem.Value;
            }
        }

        /// <summary>
        /// Name-based read with a fallback. A missing name and a name stored with a null value both
        /// give default_value.
        /// </summary>
        private string Get(string stringKey, string default_value = null)
        {
            if (Configuration.ContainsKey(stringKey))
            {
                // A present name whose value is null also falls back. For example,
                // Configuration["TIPS"] == null with default "visible" returns "visible". An empty
                // string is not null and is returned as stored.
                return Configuration[stringKey] ?? default_value;
            }
            else
            {
                return default_value;
            }
        }

        /// <summary>
        /// Splits the raw stored value on the separator without applying any fallback. A missing or
        /// null value gives null, and "a;;b" gives ["a", "", "b"], leaving empty entries for the
        /// caller to skip.
        /// </summary>
        private string[] GetArray(string stringKey, char separator = ';')
        {
            var value = Get(stringKey);
            return value?.Split(separator);
        }

        /// <summary>
        /// Typed read: resolves the backend name and fallback from LookupTable, then uses the
        /// name-based Get. For example, with no backend value, GetStoresSearchLimit returns "10".
        /// An unregistered key throws KeyNotFoundException.
        /// </summary>
        public string Get(AppConfigurationItemKey itemKey)
        {
            var keyValuePair = LookupTable[itemKey];
            return Get(keyValuePair.Key, keyValuePair.DefaultValue);
        }

        /// <summary>
        /// Returns the registered fallback regardless of what the backend sent, and may return
        /// null. An unregistered key throws KeyNotFoundException.
        /// </summary>
        public string GetDefaultValue(AppConfigurationItemKey itemKey)
        {
            var keyValuePair = LookupTable[itemKey];
            return keyValuePair.DefaultValue;
        }

        /// <summary>
        /// Finds the enum key whose backend name equals name exactly, using a case-sensitive
        /// comparison. With no match, FirstOrDefault yields a default KeyValuePair, so the result
        /// is the enum's default value rather than an exception.
        /// </summary>
        public AppConfigurationItemKey InverseLookupKey(string name)
        {
            return LookupTable.FirstOrDefault(arg => arg.Value.Key == name).Key;
        }
        
        /// <summary>
        /// Decides visibility for a key. Three keys combine two flags, the device-control keys
        /// match the saved hearing aid name against patterns, the unknown key is always shown, and
        /// every other key is hidden unless its value is "visible" or "enabled".
        /// </summary>
        public bool IsHidden(AppConfigurationItemKey itemKey)
        {
            string name = "";
            // Guarded so that keys absent from LookupTable, such as the unknown key, leave name
            // empty instead of throwing. Only the device-control branch uses name.
            if (LookupTable.ContainsKey(itemKey))
            {
                name = LookupTable[itemKey].Key;
            }
            switch (itemKey)
            {
                // Hidden when either of the two underlying flags is off. For example, articles
                // "visible" and tutorials "disabled" gives !true || !false, which is true, so the
                // entry is hidden.
                case AppConfigurationItemKey.ServiceTutorialsAndArticles:
                    return !GetBoolean(LookupTable[AppConfigurationItemKey.ServiceArticlesNews]) || !GetBoolean(LookupTable[AppConfigurationItemKey.ServiceTutorial]);
                // Tutorials are shown only when tutorials are on and articles are off. Once both
                // are on, the combined entry above is shown instead. For example, both "visible"
                // gives true && false, which is false, so this returns true and the entry is
                // hidden.
                case AppConfigurationItemKey.ServiceTutorial:
                    bool serviceTutorial = GetBoolean(LookupTable[itemKey]);
                    bool serviceArticlesNews = !GetBoolean(LookupTable[AppConfigurationItemKey.ServiceArticlesNews]);
                    bool combinedCondition = serviceTutorial && serviceArticlesNews;
                    return !combinedCondition;
                // Mirror of the tutorial case: articles are shown only when articles are on and
                // tutorials are off.
                case AppConfigurationItemKey.ServiceArticlesNews:
                    bool serviceArticles = GetBoolean(LookupTable[itemKey]);
                    serviceTutorial = !GetBoolean(LookupTable[AppConfigurationItemKey.ServiceTutorial]);
                    combinedCondition = serviceArticles && serviceTutorial;
                    return !combinedCondition;

                // These controls are hidden when the saved device name matches a pattern in the
                // configured list. With no saved name or no list, the result is false and the
                // control is shown.
                case AppConfigurationItemKey.BassMiddleTrebleControl:
                case AppConfigurationItemKey.NoiseReductionControl:
                case AppConfigurationItemKey.WindReductionControl:
                case AppConfigurationItemKey.HearingDirectionControl:
                case AppConfigurationItemKey.VolumeControl:
                case AppConfigurationItemKey.Balance:
                case AppConfigurationItemKey.Spatial:
                    string deviceName = null;
                    // If no hearing aid info is saved, the null-conditional skips TryGetValue
                    // entirely and deviceName stays null.
                    MyStorageManager.RetrieveSavedHearingAidInfo()?.TryGetValue(InfoKey.DEVICE_NAME, out deviceName);
                    return GetBooleanByMatchingString(name, deviceName);
                // Handled before the default branch, which would otherwise index LookupTable with
                // this key.
                case AppConfigurationItemKey.AppConfigurationItemKeyUnknown:
                    return false;
                default:
                    // Keys not handled above are hidden exactly when GetBoolean is false, which
                    // includes null, "disabled", "notvisible" and numeric values.
                    return !GetBoolean(LookupTable[itemKey]);
            }
        }

        /// <summary>
        /// Resolves the value with its fallback and tests for exactly "visible" or "enabled". The
        /// comparison is case-sensitive, so "Visible" gives false.
        /// </summary>
        private bool GetBoolean(AppConfValue k)
        {
            var value = Get(k.Key, k.DefaultValue);
            if (value == "visible" || value == "enabled")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Public typed form of the flag check. An unregistered key throws KeyNotFoundException
        /// from the indexer.
        /// </summary>
        public bool GetBoolean(AppConfigurationItemKey itemKey)
        {
            var value = LookupTable[itemKey];
            return GetBoolean(value);
        }

        /// <summary>
        /// Returns true when toMatch matches any pattern in the ';'-separated list stored under k.
        /// A leading '*' means ends-with, a trailing '*' means starts-with, both mean contains, and
        /// none means equals; every comparison ignores case.
        /// </summary>
        private bool GetBooleanByMatchingString(string k, string toMatch)
        {
            bool output = false;
            if (toMatch != null)
            {
                string[] arrayKeys = GetArray(k);
                // A missing or null configuration value means no patterns, so nothing matches.
                if (arrayKeys == null) return output;
                foreach (var key in arrayKeys)
                {
                    // Blank or whitespace-only entries, such as those produced by "a;;b", are
                    // skipped so indexing the first and last characters below cannot fail on an
                    // empty string.
                    if (key.Trim().Length > 0)
                    {
                        //remove whitespaces
                        var sanitizedKey = key.Trim();

                        // Wildcards are detected before the stars are trimmed. For example, "*Pro"
                        // sets only the left flag, so "MyPro" matches by EndsWith.
                        bool isWildcardLeft = sanitizedKey[0] == '*';
                        bool isWildcardRight = sanitizedKey[sanitizedKey.Length - 1] == '*';
                        // Trim('*') strips every leading and trailing star. A lone "*" sets both
                        // flags and becomes "", and Contains("") is true, so that pattern matches
                        // any device name.
                        sanitizedKey = sanitizedKey.Trim('*');
                        if (isWildcardRight && isWildcardLeft)
                        {
                            // Contains has no case-insensitive overload in older .NET, so both
                            // sides are lowered with the invariant culture first. For example,
                            // "*pro*" matches "ABC PRO 2".
                            output = toMatch.ToLowerInvariant().Contains(sanitizedKey.ToLowerInvariant());
                        }
                        else if (isWildcardRight)
                        {
                            output = toMatch.StartsWith(sanitizedKey, StringComparison.OrdinalIgnoreCase);
                        }
                        else if (isWildcardLeft)
                        {
                            output = toMatch.EndsWith(sanitizedKey, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            output = toMatch.Equals(sanitizedKey, StringComparison.OrdinalIgnoreCase);
                        }
                    }
                    // Stops at the first match. A non-match is overwritten by the next pattern's
                    // result, so the method returns true if any pattern matched.
                    if (output)
                    {
                        break;
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Fetches parameters from the connection handler and rebuilds Configuration from Model. If
        /// the fetch returned something, it runs the reconnection helper and then notifies
        /// subscribers. On any exception it logs, resets the model and rethrows.
        /// </summary>
        internal async Task RefreshFromBackend()
        {
            try
            {
                List<ConfigurationParameter> newParams = null;
                // Awaited before RefreshFromModel, so Configuration is rebuilt only after the
                // fetch completes.
                newParams = await App.ConnectionHandler.GetConfigParameters();

                // Runs even when the fetch returned null or an empty list. Configuration is
                // rebuilt in every successful path, and the returned list is used only to decide
                // whether to continue.
                RefreshFromModel();
                //update controlcenter state
                if (newParams == null || !newParams.Any())
                    return;
                // Reached only with a non-null, non-empty result. The control center check runs
                // before Reconnect, and both run after Configuration has been rebuilt.
                SDKManagerReconnectionHelper.Instance.CheckControlCenterDisabled();
                //controlllo se ri-attivare ambienti
                SDKManagerReconnectionHelper.Instance.Reconnect(false);
                // Marshals the event onto the UI thread and awaits it, so RefreshFromBackend
                // completes only after subscribers have run.
                await UiThreadRunner.Run(() => { ConfigurationDidChange?.Invoke(); });
            }
            catch (Exception ex)
            {
                this.Log(ex.ToString());
                // ClearModel also rebuilds Configuration, so the dictionary matches the reset
                // model before the exception reaches the caller.
                ClearModel();
                throw ex;
            }
        }

        /// <summary>
        /// Resets through the base provider, then rebuilds Configuration. Without the rebuild,
        /// Configuration would keep values from the model as it was before the reset.
        /// </summary>
        public override void ClearModel()
        {
            base.ClearModel();
            RefreshFromModel();
        }

        /// <summary>
        /// Returns true without consulting Configuration or the ControlCenter entry.
        /// </summary>
        public static bool GetControlCenterConfigStatus()
        {
            return true;
        }
    }
}
