/*
 * Defines a log record that is stored as a row in an SQLite table and written to JSON under
 * snake_case keys, along with static helper classes that each build and log one record for an app
 * event. Each helper first asks the app configuration provider whether its log key is hidden. If
 * it is, the helper writes a note and returns without logging. Otherwise it creates an item
 * through CreateItem, sets the fields for that event and calls Log(). Log() fills in app, device
 * and paired hearing-system data before passing the item to the base class. When the paired device
 * has both sides, Log() runs that fill-and-store sequence once per side on the same instance.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using SdkManager;
using Xamarin.Essentials;
using LogTracker;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Telriria.Helpers;
using System.Globalization;

namespace Telriria.LogTracker.Entities.Cloud
{
    /// <summary>
    /// Every data property carries matching JsonProperty and Column names, so the stored row and
    /// the JSON payload use the same keys. Most properties are strings or nullable enums and stay
    /// null until a helper or one of the Populate methods sets them.
    /// </summary>
    [SQLite.Table("CLOUDLOGITEM")]
    public class CloudLogItem : BaseLogItem
    {

        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member such as CreateItem is used, so the type is registered with LogItemsTracker before
        /// any item can be logged.
        /// </summary>
        static CloudLogItem()
        {
            LogItemsTracker.Register<CloudLogItem>();
        }

        public CloudLogItem() : base()
        {

        }

        #region Generic - Column

        /// <summary>
        /// The SQLite row key is assigned by auto-increment and is left out of the JSON payload.
        /// </summary>
        [JsonIgnore, PrimaryKey, AutoIncrement, NotNull]
        public override int ID_key { get; set; }

        /// <summary>
        /// Passes straight through to the base message, but the attributes keep it out of both the
        /// JSON payload and the table columns for this type.
        /// </summary>
        [JsonIgnore, SQLite.Ignore]
        public override string message
        {
            get { return base.message; }
            set { base.message = value; }
        }

        /// <summary>
        /// Set by CreateItem. StringEnumConverter writes the enum member name, not its numeric
        /// value, to JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("type")]
        [SQLite.Column("type")]
        public LogItemType? Type { get; set; }

        /// <summary>
        /// Populate fills Country and Language from the language code provider only while they are
        /// still null, so a value set by a caller, as in PrivacyPolicy.LogDenyAll, is kept.
        /// </summary>
        [JsonProperty("country")]
        [SQLite.Column("country")]
        public string Country { get; set; }

        [JsonProperty("language")]
        [SQLite.Column("language")]
        public string Language { get; set; }

        [JsonProperty("device_token")]
        [SQLite.Column("device_token")]
        public string DeviceToken { get; set; }

        /// <summary>
        /// Populate overwrites InstallationNumber and AppVersion on every Log call, so values set
        /// by a caller do not survive.
        /// </summary>
        [JsonProperty("installation_number")]
        [SQLite.Column("installation_number")]
        public string InstallationNumber { get; set; }

        [JsonProperty("app_version")]
        [SQLite.Column("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("user_id")]
        [SQLite.Column("user_id")]
        public string UserId { get; set; }

        #endregion

        #region Hearing Satus - Column

        /// <summary>
        /// Populate overwrites OsVersion and DeviceType from DeviceInfo on every Log call.
        /// </summary>
        [JsonProperty("os_version")]
        [SQLite.Column("os_version")]
        public string OsVersion { get; set; }

        [JsonProperty("device_type")]
        [SQLite.Column("device_type")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Holds the serial number of the side being logged: the left serial for SideType.left and
        /// the right serial otherwise.
        /// </summary>
        [JsonProperty("hearing_aid_id")]
        [SQLite.Column("hearing_aid_id")]
        public string HearingAidId { get; set; }

        [JsonProperty("manufacturer")]
        [SQLite.Column("manufacturer")]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Populate converts this from DeviceInfo.Platform through CloudLogItemEnumConverters on
        /// every call.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("platform")]
        [SQLite.Column("platform")]
        public PlatformType? Platform { get; set; }

        /// <summary>
        /// Converted from the paired device's fitting configuration. A bino value is what makes
        /// OtherHearingAidId get filled.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("fitted_as")]
        [SQLite.Column("fitted_as")]
        public HearingSystemConfigurationType? FittedAs { get; set; }

        /// <summary>
        /// Records the side passed to Log(SideType). It is reassigned on each per-side call, so a
        /// two-sided log stores left and then right.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("side")]
        [SQLite.Column("side")]
        public SideType? Side { get; set; }

        /// <summary>
        /// Set only for binaural fittings, to the serial number of the opposite side. Otherwise it
        /// keeps whatever value it already had.
        /// </summary>
        [JsonProperty("other_hearing_aid_id")]
        [SQLite.Column("other_hearing_aid_id")]
        public string OtherHearingAidId { get; set; }

        #endregion

        #region Privacy - Column

        /// <summary>
        /// Acceptance is granted or denied in PrivacyPolicy.LogAcceptance and always denied in
        /// LogDenyAll.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("acceptance")]
        [SQLite.Column("acceptance")]
        public PrivacyPolicyAcceptanceType? Acceptance { get; set; }

        /// <summary>
        /// Left null when LogAcceptance receives the default BeforeGDPR value, so such records
        /// carry no consent type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("consent_type")]
        [SQLite.Column("consent_type")]
        public PrivacyPolicyConsentType? ConsentType { get; set; }

        [JsonProperty("consent_version")]
        [SQLite.Column("consent_version")]
        public string ConsentVersion { get; set; }

        #endregion

        #region HttpFailure - Column

        [JsonProperty("endpoint")]
        [SQLite.Column("endpoint")]
        public string Endpoint { get; set; }
        /// <summary>
        /// Holds the numeric HTTP status as text. LogTimeout stores "-1" here, since a timeout has
        /// no response code.
        /// </summary>
        [JsonProperty("http_status_code")]
        [SQLite.Column("http_status_code")]
        public string HttpStatusCode { get; set; }

        #endregion

        #region Store - Column

        [JsonProperty("store_id")]
        [SQLite.Column("store_id")]
        public string StoreId { get; set; }

        [JsonProperty("appointment_id")]
        [SQLite.Column("appointment_id")]
        public string AppointmentId { get; set; }

        /// <summary>
        /// Both values come from the same DateTime after ToLocalTime. For example, 14:05 local time
        /// on 3 March of some year yields AppointmentDate "yyyy-03-03" with that year's digits and
        /// AppointmentTime "14:05".
        /// </summary>
        [JsonProperty("appointment_date")]
        [SQLite.Column("appointment_date")]
        public string AppointmentDate { get; set; }

        [JsonProperty("appointment_time")]
        [SQLite.Column("appointment_time")]
        public string AppointmentTime { get; set; }

        #endregion

        #region Usage Enrichment - Columns

        /// <summary>
        /// Each setting in this region is a start/end pair. PopulateEnrichment fills a pair only
        /// when both ends are null, and then gives both ends the same current reading. So a caller
        /// that sets either end itself turns off the automatic fill for that pair.
        /// </summary>
        [JsonProperty("adaptive_streaming_volume_end")]
        [SQLite.Column("adaptive_streaming_volume_end")]
        public string AdaptiveStreamingVolumeEnd { get; set; }

        [JsonProperty("adaptive_streaming_volume_start")]
        [SQLite.Column("adaptive_streaming_volume_start")]
        public string AdaptiveStreamingVolumeStart { get; set; }

        [JsonProperty("direction_end")]
        [SQLite.Column("direction_end")]
        public string DirectionEnd { get; set; }

        [JsonProperty("direction_start")]
        [SQLite.Column("direction_start")]
        public string DirectionStart { get; set; }

        [JsonProperty("mute_end")]
        [SQLite.Column("mute_end")]
        public string MuteEnd { get; set; }

        [JsonProperty("mute_start")]
        [SQLite.Column("mute_start")]
        public string MuteStart { get; set; }

        [JsonProperty("noise_end")]
        [SQLite.Column("noise_end")]
        public string NoiseEnd { get; set; }

        [JsonProperty("noise_start")]
        [SQLite.Column("noise_start")]
        public string NoiseStart { get; set; }

        [JsonProperty("program_end")]
        [SQLite.Column("program_end")]
        public string ProgramEnd { get; set; }

        [JsonProperty("program_start")]
        [SQLite.Column("program_start")]
        public string ProgramStart { get; set; }

        /// <summary>
        /// Filled by PopulateEnrichment as "&lt;SideLookNarrowFocus&gt;|&lt;IntelliZoomMax -
        /// IntelliZoom&gt;" when the active program has a spatial configurator.
        /// </summary>
        [JsonProperty("spatial_configurator_end")]
        [SQLite.Column("spatial_configurator_end")]
        public string SpatialConfiguratorEnd { get; set; }

        [JsonProperty("spatial_configurator_start")]
        [SQLite.Column("spatial_configurator_start")]
        public string SpatialConfiguratorStart { get; set; }

        [JsonProperty("streaming_volume_end")]
        [SQLite.Column("streaming_volume_end")]
        public string StreamingVolumeEnd { get; set; }

        [JsonProperty("streaming_volume_start")]
        [SQLite.Column("streaming_volume_start")]
        public string StreamingVolumeStart { get; set; }

        [JsonProperty("father_distribution_id")]
        [SQLite.Column("father_distribution_id")]
        public string FatherDistributionId { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so it holds DateTime.MinValue unless a caller sets it.
        /// Nothing in this file assigns it.
        /// </summary>
        [JsonProperty("usage_timestamp")]
        [SQLite.Column("usage_timestamp")]
        public DateTime UsageTimestamp { get; set; }

        /// <summary>
        /// Usage time for the logged side, formatted with the invariant culture so the decimal
        /// separator does not depend on the device locale.
        /// </summary>
        [JsonProperty("usage_value")]
        [SQLite.Column("usage_value")]
        public string UsageValue { get; set; }

        [JsonProperty("volume_end")]
        [SQLite.Column("volume_end")]
        public string VolumeEnd { get; set; }

        [JsonProperty("volume_start")]
        [SQLite.Column("volume_start")]
        public string VolumeStart { get; set; }

        [JsonProperty("wind_end")]
        [SQLite.Column("wind_end")]
        public string WindEnd { get; set; }

        [JsonProperty("wind_start")]
        [SQLite.Column("wind_start")]
        public string WindStart { get; set; }

        [JsonProperty("treble_start")]
        [SQLite.Column("treble_start")]
        public string TrebleStart { get; set; }

        [JsonProperty("treble_end")]
        [SQLite.Column("treble_end")]
        public string TrebleEnd { get; set; }

        [JsonProperty("middle_start")]
        [SQLite.Column("middle_start")]
        public string MiddleStart { get; set; }

        [JsonProperty("middle_end")]
        [SQLite.Column("middle_end")]
        public string MiddleEnd { get; set; }

        [JsonProperty("bass_start")]
        [SQLite.Column("bass_start")]
        public string BassStart { get; set; }

        [JsonProperty("bass_end")]
        [SQLite.Column("bass_end")]
        public string BassEnd { get; set; }

        [JsonProperty("balance_start")]
        [SQLite.Column("balance_start")]
        public string BalanceStart { get; set; }

        [JsonProperty("balance_end")]
        [SQLite.Column("balance_end")]
        public string BalanceEnd { get; set; }

        [JsonProperty("personal_program_name")]
        [SQLite.Column("personal_program_name")]
        public string PersonalProgramName { get; set; }

        #endregion

        #region RFU - Columns

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("rfu_check_result")]
        [SQLite.Column("rfu_check_result")]
        public EnableType? RfuCheckResult { get; set; }

        /// <summary>
        /// When both are null, PopulateEnrichment sets them to the same firmware revision for the
        /// logged side.
        /// </summary>
        [JsonProperty("current_fw_version")]
        [SQLite.Column("current_fw_version")]
        public string CurrentFwVersion { get; set; }

        [JsonProperty("prev_fw_version")]
        [SQLite.Column("prev_fw_version")]
        public string PrevFwVersion { get; set; }

        [JsonProperty("rfu_error")]
        [SQLite.Column("rfu_error")]
        public string Rfu_error { get; set; }

        #endregion

        #region Additional data for Tuning - Columns

        [JsonProperty("rating_given")]
        [SQLite.Column("rating_given")]
        public string RatingGiven { get; set; }

        #endregion

        #region Base Methods

        /// <summary>
        /// Log the current item.
        /// If the item is related to the HearingSystem it automatically fills the item with HearingSystem data.
        /// If the hearing system has been paired both sides are logged.
        /// </summary>
        /// <returns>the id of the log item stored or -1 if the logging operation failed</returns>
        public override int Log()
        {
            // With no paired device the item is still logged once, as the left side.
            var hearing = SDKManager.Instance.PairedDevice;

            if (hearing == null)
                return Log(SideType.left);

            // If the device reports neither side, nothing is logged and -1 is returned.
            var id = -1;
            if (hearing.HasLeft)
                id = Log(SideType.left);
            // When both sides exist, the same instance is logged twice and the returned id is the
            // right-side one. Fields that are filled only while null keep the values from the
            // left-side pass on the second pass, while Side, HearingAidId and the Populate fields
            // are reassigned.
            if (hearing.HasRight)
                id = Log(SideType.right);

            return id;
        }

        /// <summary>
        /// Log the current item related to the specified side
        /// </summary>
        /// <param name="side">left or right hearing aid</param>
        /// <returns>the id of the log item stored or -1 if the logging operation failed</returns>
        public int Log(SideType side)
        {

            // Populate runs first so that the app and device fields are set even when no hearing
            // system is paired. The two hearing-system steps return early without a device.
            // base.Log() is called last, after every field has been filled.
            Populate();
            PopulateCommonHearingSystemProperties(side);
            PopulateEnrichment(side);
            return base.Log();

        }

        #endregion

        #region Method

        /// <summary>
        /// Fills app and device context. Country, Language and LogTimestamp are set only when
        /// unset, so caller-supplied values and the time of the first log are kept. The remaining
        /// fields are reassigned on every call.
        /// </summary>
        protected void Populate()
        {

            if (Country == null)
            {
                Country = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;
            }

            if (Language == null)
            {
                Language = App.LanguageCodeProvider.LanguageDescriptor.LanguageCode;
            }

            // The tracking id from storage identifies the installation and is refreshed on each
            // log.
            InstallationNumber = Telriria.MyStorageManager.RetrieveTrackingId();
            AppVersion = App.AppVersion;

            // The default DateTime means no timestamp has been set. On a second per-side pass the
            // first timestamp is reused, so both sides share one time.
            if (LogTimestamp == default(DateTime))
            {
                LogTimestamp = DateTime.Now;
            }

            OsVersion = DeviceInfo.VersionString;
            DeviceType = DeviceInfo.Model;
            
            Platform = CloudLogItemEnumConverters.ToPlatformType(DeviceInfo.Platform);
        }
        /// <summary>
        /// Does nothing when no device is paired or when side is none. Otherwise it sets the
        /// configuration, side and serial numbers, reading serials through Info?. so that missing
        /// device info gives null serials.
        /// </summary>
        public void PopulateCommonHearingSystemProperties(SideType side)
        {
            // Get Hearing System infos
            var hearingSystem = SDKManager.Instance.PairedDevice;

            // Returning here leaves FittedAs, Side, HearingAidId, OtherHearingAidId and
            // Manufacturer as they were, which is null for a new item.
            if (hearingSystem == null || side == SideType.none)
                return;

            // hearing aid's fitting configuration
            FittedAs = CloudLogItemEnumConverters.ToHearingSystemConfigurationType(hearingSystem.FittingConfiguration);

            // the current hearing aid
            Side = side;

            // serial number of the current hearing aid
            HearingAidId = (side == SideType.left ? 
                hearingSystem.Info?.SerialNumberLeft : 
                hearingSystem.Info?.SerialNumberRight);

            // serial number of the other hearing aid
            // But if I'm bino
            if (FittedAs == HearingSystemConfigurationType.bino)
            {
                // OtherHearingAidId only if binaural case
                OtherHearingAidId = (side == SideType.left ?
                    hearingSystem.Info?.SerialNumberRight :
                    hearingSystem.Info?.SerialNumberLeft);
            }

            // hearing aid's manufacturer
            Manufacturer = SDKManager.Instance.Manufacturer?.NameKey;
        }

        /// <summary>
        /// Copies current device and program settings into the start/end pairs, always under the
        /// fill-only-when-both-null rule. Per-side readings (volume, mute, streamer volume, usage,
        /// firmware) are taken only when side is not none. Program-level settings come from the
        /// active program whatever the side.
        /// </summary>
        protected void PopulateEnrichment(SideType side)
        {
            var hearingSystem = SDKManager.Instance.PairedDevice;

            if (hearingSystem == null)
                return;

            // The active program may be null. Each program-dependent block below checks it before
            // reading features.
            var activeProgram = hearingSystem.ActiveProgram;

            // USAGE
            if (side != SideType.none)
            {

                // if we still don't have a value for VolumeEnd and VolumeStart
                if (VolumeEnd == null && VolumeStart == null)
                {

                    // retrieve the value from SDK
                    var volume = (side == SideType.left ? 
                        hearingSystem.LeftVolume :
                        hearingSystem.RightVolume);

                    // set both volume end and start to the retrieved value
                    VolumeEnd = VolumeStart = volume.ToString();
                }

                if (hearingSystem.HasMute)
                {
                    // if we still don't have a value for MuteEnd and MuteStart
                    if (MuteEnd == null && MuteStart == null)
                    {

                        // retrieve the value from SDK
                        var isMute = (side == SideType.left ?
                            hearingSystem.IsLeftMute:
                            hearingSystem.IsRightMute);

                        // set both mute end and start to the retrieved value
                        MuteEnd = MuteStart = isMute.ToString();

                    }
                }

                if (activeProgram != null && activeProgram.HasStreamer)
                {
                    // if we still don't have a value for StreamingVolumeEnd and StreamingVolumeStart
                    if (StreamingVolumeEnd == null && StreamingVolumeStart == null)
                    {

                        // retrieve the value from SDK
                        var streamingVolume = (side == SideType.left ?
                            hearingSystem.StreamerLeftVolume :
                            hearingSystem.StreamerRightVolume);

                        // set both streaming volume end and start to the retrieved value
                        StreamingVolumeEnd = StreamingVolumeStart = streamingVolume.ToString();
                    }
                }

                // if we still don't have a value for UsageValue
                if ((hearingSystem.Usage?.IsEnabled ?? false) && UsageValue == null)
                {

                    // retrieve the value from SDK
                    var userTime = (side == SideType.left ? 
                        hearingSystem.Usage.HearingAidUsageTimeLeft :
                        hearingSystem.Usage.HearingAidUsageTimeRight);

                    // set the usage value to the retrieved value
                    UsageValue = userTime.Value.ToString(CultureInfo.InvariantCulture);

                }

                // Firmware revision is read from hearingSystem.Info directly, without the
                // null-conditional used for serial numbers.
                if (CurrentFwVersion == null && PrevFwVersion == null)
                {

                    var firmwareRevision = (side == SideType.left ? 
                        hearingSystem.Info.FirmwareRevisionLeft : 
                        hearingSystem.Info.FirmwareRevisionRight);

                    CurrentFwVersion = PrevFwVersion = firmwareRevision;

                }
            }

            // If there is no active program, both ends are assigned null, which leaves the pair
            // empty and allows a later call to fill it.
            if (ProgramEnd == null && ProgramStart == null)
            {
                var progamName = activeProgram?.GetDisplayName();

                // set both program end and start to the retrieved value
                ProgramStart = ProgramEnd = progamName;
            }

            // Check if active program exists
            if (activeProgram != null)
            {
                // Bass-tech/treble
                if (activeProgram.HasBassMiddleTreble && activeProgram?.BassMiddleTrebleVolume != null)
                {
                    // Bass and treble are filled independently, so one pair set by a caller does
                    // not block the other.
                    if (BassEnd == null && BassStart == null)
                    {
                        BassEnd = BassStart = activeProgram.BassMiddleTrebleVolume.Bass.ToString();
                    }

                    if (TrebleEnd == null && TrebleStart == null)
                    {
                        TrebleEnd = TrebleStart = activeProgram.BassMiddleTrebleVolume.Treble.ToString();
                    }

                    // Middle exists only on some programs, so it is filled only when the volume
                    // object reports HasMiddle.
                    if (activeProgram.BassMiddleTrebleVolume.HasMiddle)
                    {
                        if (MiddleEnd == null && MiddleStart == null)
                        {
                            MiddleEnd = MiddleStart = activeProgram.BassMiddleTrebleVolume.Middle.ToString();
                        }
                    }
                }

                // Balance or Tone
                if (activeProgram?.BalanceVolume != null && activeProgram != null && activeProgram.HasBalance)
                {
                    if (BalanceEnd == null && BalanceStart == null)
                    {
                        BalanceEnd = BalanceStart = activeProgram.BalanceVolume.Value.ToString();
                    }
                }

                // Noise
                if (activeProgram != null && activeProgram.HasNoiseReduction)
                {
                    // TryGetValue leaves the out value null when the feature is absent. The null
                    // check then skips the pair, even though HasNoiseReduction was true.
                    activeProgram.Features.TryGetValue(FeatureType.NoiseReduction, out IFeature noiseReductionFeature);
                    if (noiseReductionFeature != null)
                    {
                        if (NoiseEnd == null && NoiseStart == null)
                        {
                            NoiseEnd = NoiseStart = noiseReductionFeature.Value.ToString();
                        }
                    }
                }

                // Wind
                if (activeProgram != null && activeProgram.HasWindReduction)
                {
                    activeProgram.Features.TryGetValue(FeatureType.WindReduction, out IFeature windReductionFeature);
                    if (windReductionFeature != null)
                    {
                        if (WindEnd == null && WindStart == null)
                        {
                            WindEnd = WindStart = windReductionFeature.Value.ToString();
                        }
                    }
                }

                // Directional
                if (activeProgram != null && activeProgram.HasSpeechFocus)
                {
                    activeProgram.Features.TryGetValue(FeatureType.SpeechFocus, out IFeature directionalFeature);
                    if (directionalFeature != null)
                    {
                        if (DirectionEnd == null && DirectionStart == null)
                        {
                            DirectionEnd = DirectionStart = directionalFeature.Value.ToString();
                        }
                    }
                }

                // Spatial (Fitted HA SDK: 3.0)
                if (activeProgram != null && activeProgram.HasSpatialConfigurator)
                {
                    if (SpatialConfiguratorEnd == null && SpatialConfiguratorStart == null)
                    {
                        // The zoom is stored as the distance from the maximum. For example,
                        // IntelliZoomMax 10 and IntelliZoom 3 give 7, so with a focus value "X"
                        // the stored text is "X|7".
                        var intelliZoom = hearingSystem.IntelliZoomMax - hearingSystem.IntelliZoom;
                        var angleLoock = hearingSystem.SideLookNarrowFocus.ToString();
                        SpatialConfiguratorEnd = SpatialConfiguratorStart = string.Format("{0}|{1}", angleLoock, intelliZoom);
                    }
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Sets only Type. Every other field is left for the caller or for Log() to fill.
        /// </summary>
        public static CloudLogItem CreateItem(LogItemType type)
        {

            CloudLogItem item = new CloudLogItem
            {
                Type = type,
            };

            return item;
        }

        #endregion
    }

    #region Helpers

    /// <summary>
    /// Connection and pairing helpers. The three connection methods share the ConnectionLog key and
    /// the three pairing methods share PairingLog, so hiding one key silences its whole group.
    /// </summary>
    public static class Connection
    {

        public static void LogConnection()
        {

            // When the key is hidden, only a diagnostic line is written, and neither the event
            // item nor the snapshot item is created.
            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.ConnectionLog);

            if(hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogConnection() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.connection);
            item.Log();

            // After the connection event, a separate snapshot item is logged. Since CreateItem
            // sets only the type, its content comes entirely from Log()'s populate steps.
            var snapshotItem = CloudLogItem.CreateItem(LogItemType.snapshot);
            snapshotItem.Log();

        }

        public static void LogDisconnection()
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.ConnectionLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogDisconnection() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.disconnection);
            item.Log();

            var snapshotItem = CloudLogItem.CreateItem(LogItemType.snapshot);
            snapshotItem.Log();

        }

        /// <summary>
        /// Failures log only the event item, without a following snapshot, as does unpairing.
        /// </summary>
        public static void LogConnectionFailure()
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.ConnectionLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogConnectionFailure() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.connection_failure);
            item.Log();

        }

        /// <summary>
        /// Like connect and disconnect, a successful pairing is followed by a snapshot item.
        /// </summary>
        public static void LogPairing()
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.PairingLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogPairing() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.pair_ha);
            item.Log();

            var snapshotItem = CloudLogItem.CreateItem(LogItemType.snapshot);
            snapshotItem.Log();

        }

        public static void LogUnpairing()
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.PairingLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogUnpairing() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.unpair_ha);
            item.Log();

        }

        public static void LogPairingFailure()
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.PairingLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogPairingFailure() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.pairing_failure);
            item.Log();

        }

    }

    public static class PrivacyPolicy
    {

        /// <summary>
        /// The optional version, country and language are copied onto the item. A null country or
        /// language is later replaced by Populate with the provider's codes.
        /// </summary>
        public static void LogDenyAll(string version = null, 
            string country = null, 
            string language = null)
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.PrivacyPolicyAcceptanceLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log(
                    "PrivacyPolicy.LogAcceptance() LogAcceptance Disabled");
                return;
            }

            // One instance produces three denied records, one per consent type. Each Log() call
            // re-runs Populate, and fields that are filled only while null keep their values from
            // the first call.
            var item = CloudLogItem.CreateItem(LogItemType.privacy_policy);
            item.Acceptance = PrivacyPolicyAcceptanceType.denied;
            item.ConsentVersion = version;
            item.ConsentType = PrivacyPolicyConsentType.sensitive_data;
            item.Country = country;
            item.Language = language;

            item.Log();

            // Only ConsentType changes between the three Log calls. Acceptance, version, country
            // and language stay the same.
            item.ConsentType = PrivacyPolicyConsentType.promotional_information;

            item.Log();

            item.ConsentType = PrivacyPolicyConsentType.commercial_profiling;

            item.Log();

        }

        /// <summary>
        /// Logs a single privacy_policy record, granted or denied according to policyGranted.
        /// </summary>
        public static void LogAcceptance(bool policyGranted, 
            PrivacyPolicyConsentType consentType = PrivacyPolicyConsentType.BeforeGDPR,
            string version = null,
            string country = null,
            string language = null)

        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.PrivacyPolicyAcceptanceLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log(
                    "PrivacyPolicy.LogAcceptance() LogAcceptance Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.privacy_policy);
            item.Acceptance = policyGranted ?
                PrivacyPolicyAcceptanceType.granted : PrivacyPolicyAcceptanceType.denied;
            item.ConsentVersion = version;

            // BeforeGDPR acts as the marker for "no consent type", so ConsentType stays null in
            // that case.
            if (consentType != PrivacyPolicyConsentType.BeforeGDPR)
            {
                item.ConsentType = consentType;
            }

            item.Log();

        }
    }

    public static class HttpFailure
    {

        /// <summary>
        /// The status code is stored as its decimal text, for example 404 becomes "404".
        /// </summary>
        public static void LogFailure(string endpoint, int statusCode)
        {


            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.HttpFailureLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogFailure() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.http_failure);
            item.Endpoint = endpoint;
            item.HttpStatusCode = statusCode.ToString();
            item.Log();

        }

        public static void LogTimeout(string endpoint)
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.HttpFailureLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("LogTimeout() Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.http_failure);
            item.Endpoint = endpoint;
            // "-1" separates a timeout from a response carrying a real HTTP status code.
            item.HttpStatusCode = "-1";
            item.Log();

        }

    }

    public static class Store
    {

        /// <summary>
        /// Logs one booking record with the store, appointment id and the local date and time split
        /// into two text fields.
        /// </summary>
        public static void LogBookAppointment(DateTime date, string storeId, string appointmentId)
        {

            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.BookAppointmentLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("Store.Log() BookAppointment Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.store_event_book_appointment);
            // ToLocalTime converts the value from UTC. A DateTime whose Kind is Local is returned
            // unchanged, and one whose Kind is Unspecified is treated as UTC.
            item.AppointmentDate = date.ToLocalTime().ToString("yyyy-MM-dd");
            item.AppointmentTime = date.ToLocalTime().ToString("HH:mm");
            item.AppointmentId = appointmentId;
            item.StoreId = storeId;
            item.Log();

        }

        /// <summary>
        /// Logs only the store id, under a separate configuration key from appointment booking, so
        /// each of the two can be hidden on its own.
        /// </summary>
        public static void LogCallMeBack(string storeId)
        {
            var hidden = Telriria.Providers.AppConfigurationProvider.Instance.IsHidden(
                Telriria.Providers.AppConfigurationItemKey.CallMeBackLog);

            if (hidden)
            {
                Telriria.Providers.AppConfigurationProvider.Instance.Log("Store.Log() CallMeBack Disabled");
                return;
            }

            var item = CloudLogItem.CreateItem(LogItemType.store_event_callmeback);
            item.StoreId = storeId;
            item.Log();
        }
    }

#endregion
}
