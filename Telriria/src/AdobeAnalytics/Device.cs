/*
 * Builds the device section of an analytics payload from the hearing system that the SDK manager
 * reports as paired, for Newtonsoft to write as JSON with null fields left out. Build takes one of
 * two paths. With a paired system, its info and an active program, it copies names, identifiers,
 * usage hours and per-side program settings. Otherwise it records only the connection status, the
 * stored form factor and a mapped manufacturer name. Both paths get their status text from the
 * reconnection helper's current state through GetDeviceStatusConnetion.
 */
using Telriria.Helpers;
using Newtonsoft.Json;
using SdkManager;

namespace Telriria.AdobeAnalytics
{
    public class Device
    {
        /// <summary>
        /// Reads the form factor from storage before branching, but only the fallback branch uses
        /// it, so a paired system's own HearingAidType takes precedence.
        /// </summary>
        internal static Device Build()
        {
            var currentHS = SDKManager.Instance.PairedDevice;
            var hsInfo = currentHS?.Info;
            Device hearingDevice = null;
            var currentHSFrom = MyStorageManager.RetrieveHearingFormFactor();


            // The detailed path needs all three of a paired system, its info and an active
            // program. If any one is missing, the reduced device below is built instead.
            if (currentHS != null & hsInfo != null && currentHS?.ActiveProgram != null)
            {
                var currentProgram = currentHS.ActiveProgram;
                hearingDevice = new Device
                {
                    DeviceName = currentHS.BluetoothName,
                    DeviceStatus = GetDeviceStatusConnetion(),
                    ModelName = currentHS.Info.ModelNumber,
                    Manufacturer = SDKManager.Instance.Manufacturer.NameKey

                };

                // A bilateral fitting is reported as "Bino"; any other configuration, including
                // one-sided fittings, is reported as "Mono".
                hearingDevice.NumberOfDevices = currentHS.FittingConfiguration == HearingSystemFittingConfiguration.Bilateral ? "Bino" : "Mono";
                hearingDevice.DeviceId = hsInfo.SerialNumber;
                hearingDevice.DeviceType = hsInfo.HearingAidType.ToString();
                hearingDevice.HoursUsed = Telriria.ViewModels.HomePage.HearingAidUsageViewModel.AnalyticsUsageCalculator(DailyUsageHelper.LastUsage).ToString();
                hearingDevice.Program = currentProgram.GetDisplayName();
                hearingDevice.Left = currentHS.HasLeft;
                hearingDevice.Right = currentHS.HasRight;
                hearingDevice.Streamer = currentProgram.HasStreamer;
                hearingDevice.SpeechFocus = currentProgram.HasSpeechFocus;
                // Each side-specific value is filled only when that side is present, and left null
                // otherwise so the JSON omits it. For example, a right-only system gets
                // VolumeRight, but VolumeLeft and MuteLeft stay absent.
                hearingDevice.VolumeLeft = currentHS.HasLeft ? currentHS.LeftVolume.ToString() : null;
                hearingDevice.VolumeRight = currentHS.HasRight ? currentHS.RightVolume.ToString() : null;
                // Mute state per side needs both mute support and that side. When mute is
                // unsupported, both are null, and only the overall Mute flag (false) is written.
                hearingDevice.MuteLeft = currentHS.HasMute && currentHS.HasLeft ? currentHS.IsLeftMute : null;
                hearingDevice.MuteRight = currentHS.HasMute && currentHS.HasRight ? currentHS.IsRightMute : null;
                // Streamer volumes depend on the active program having a streamer, not on the
                // system as a whole. Switching programs can therefore add or drop these keys.
                hearingDevice.StreamerVolumeLeft = currentProgram.HasStreamer && currentHS.HasLeft ? currentHS.StreamerLeftVolume.ToString() : null;
                hearingDevice.StreamerVolumeRight = currentProgram.HasStreamer && currentHS.HasRight ? currentHS.StreamerRightVolume.ToString() : null;
                // Feature values are fetched only behind the program's matching Has flag, so
                // GetFeature is never called for a feature the program reports it lacks.
                hearingDevice.NoiseReduction = currentProgram.HasNoiseReduction ? currentProgram.GetFeature(FeatureType.NoiseReduction).Value.ToString() : null;
                hearingDevice.HearingDirection = currentProgram.HasSpeechFocus ? currentProgram.GetFeature(FeatureType.SpeechFocus).Value.ToString() : null;
                hearingDevice.Balance = currentProgram.HasBalance ? currentProgram.BalanceVolume.Value.ToString() : null;
                hearingDevice.WindReduction = currentProgram.HasWindReduction ? currentProgram.GetFeature(FeatureType.WindNoiseReduction).Value.ToString() : null;
                hearingDevice.BassMiddleTreble = currentProgram.HasBassMiddleTreble ? currentProgram.BassMiddleTrebleVolume.ToString() : null;
                hearingDevice.Mute = currentHS.HasMute;
            }
            else
            {
                // Fallback for when no usable paired system exists. Status is always set, and
                // every device-specific field stays null and is omitted from the JSON.
                hearingDevice = new Device
                {
                    DeviceStatus = GetDeviceStatusConnetion()
                };
                // NotSpecified is treated as having no stored form factor, so deviceType is left
                // out rather than written as that name.
                if (currentHSFrom != HearingAidType.NotSpecified)
                {
                    hearingDevice.DeviceType = currentHSFrom.ToString();
                }

                // Maps the manufacturer enum to a fixed display string. A name outside the four
                // listed cases leaves Manufacturer null, so the key is omitted.
                var m = SDKManager.Instance.Manufacturer;
                if (m != null)
                {
                    hearingDevice = hearingDevice == null ? new Device() : hearingDevice;
                    if (m.Name == ManufacturerNameType.Elroto)
                        hearingDevice.Manufacturer = "Norlebex";
                    else if (m.Name == ManufacturerNameType.Cyvezo)
                        hearingDevice.Manufacturer = "GN";
                    else if (m.Name == ManufacturerNameType.Belmerex)
                        hearingDevice.Manufacturer = "Belmerex";
                    else if (m.Name == ManufacturerNameType.Siemens)
                        hearingDevice.Manufacturer = "Taltalin";

                }
            }
            return hearingDevice;
        }
        /// <summary>
        /// Translates the reconnection helper's state into the status text sent to analytics.
        /// BluetoothNotEnabled, NotConnected, Failed, Forbidden and any unlisted state all read
        /// "Not Connected".
        /// </summary>
        private static string GetDeviceStatusConnetion()
        {
            switch (SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState)
            {
                case ReconnectionHelperState.BluetoothNotEnabled:
                case ReconnectionHelperState.NotConnected:
                case ReconnectionHelperState.Failed:
                    return "Not Connected";
                case ReconnectionHelperState.Connecting:
                    return "Connecting";
                case ReconnectionHelperState.NoPairedHearingSystem:
                    return "Not paired";
                case ReconnectionHelperState.Connected:
                    return "Connected";
                case ReconnectionHelperState.Forbidden:
                default:
                    return "Not Connected";
            }
        }

        /// <summary>
        /// Every property ignores nulls on output, so absent data produces no key rather than a
        /// JSON null. Image and Color are never assigned by Build.
        /// </summary>
        [JsonProperty("deviceStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceStatus { get; set; }

        [JsonProperty("modelName", NullValueHandling = NullValueHandling.Ignore)]
        public string ModelName { get; set; }

        [JsonProperty("deviceName", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceName { get; set; }

        [JsonProperty("manufacturer", NullValueHandling = NullValueHandling.Ignore)]
        public string Manufacturer { get; set; }

        [JsonProperty("deviceType", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceType { get; set; }

        [JsonProperty("deviceID", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceId { get; set; }

        [JsonProperty("numberOfDevices", NullValueHandling = NullValueHandling.Ignore)]
        public string NumberOfDevices { get; set; }

        [JsonProperty("hoursUsed", NullValueHandling = NullValueHandling.Ignore)]
        public string HoursUsed { get; set; }

        [JsonProperty("program", NullValueHandling = NullValueHandling.Ignore)]
        public string Program { get; set; }

        [JsonProperty("streamer", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Streamer { get; set; }

        [JsonProperty("left", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Left { get; set; }

        [JsonProperty("right", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Right { get; set; }

        [JsonProperty("mute", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Mute { get; set; }

        [JsonProperty("speechFocus", NullValueHandling = NullValueHandling.Ignore)]
        public bool? SpeechFocus { get; set; }

        [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
        public string Image { get; set; }

        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public string Color { get; set; }

        [JsonProperty("muteLeft", NullValueHandling = NullValueHandling.Ignore)]
        public bool? MuteLeft { get; set; }

        [JsonProperty("muteRight", NullValueHandling = NullValueHandling.Ignore)]
        public bool? MuteRight { get; set; }

        [JsonProperty("volumeLeft", NullValueHandling = NullValueHandling.Ignore)]
        public string VolumeLeft { get; set; }

        [JsonProperty("volumeRight", NullValueHandling = NullValueHandling.Ignore)]
        public string VolumeRight { get; set; }

        [JsonProperty("streamerVolumeLeft", NullValueHandling = NullValueHandling.Ignore)]
        public string StreamerVolumeLeft { get; set; }

        [JsonProperty("streamerVolumeRight", NullValueHandling = NullValueHandling.Ignore)]
        public string StreamerVolumeRight { get; set; }

        [JsonProperty("noiseReduction", NullValueHandling = NullValueHandling.Ignore)]
        public string NoiseReduction { get; set; }

        [JsonProperty("hearingDirection", NullValueHandling = NullValueHandling.Ignore)]
        public string HearingDirection { get; set; }

        [JsonProperty("bassMiddleTreble", NullValueHandling = NullValueHandling.Ignore)]
        public string BassMiddleTreble { get; set; }

        [JsonProperty("balance", NullValueHandling = NullValueHandling.Ignore)]
        public string Balance { get; set; }

        [JsonProperty("windReduction", NullValueHandling = NullValueHandling.Ignore)]
        public string WindReduction { get; set; }
    }
}
