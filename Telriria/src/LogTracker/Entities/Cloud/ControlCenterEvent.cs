using System;
using System.Globalization;
using Telriria.Helpers;
using Telriria.Providers;
using SdkManager;

namespace Telriria.LogTracker.Entities.Cloud
{
    /// <summary>
    /// Static class for CC log events
    /// </summary>
    public static class ControlCenterEvent
    {
        /// <summary>
        /// Logs the volume event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <param name="side">Side.</param>
        public static void LogVolume(int fromValue, int toValue, SideType side)
        {
            // Every logger starts by checking its configuration key and returns before creating an
            // item, so a switched-off log type never produces a stored entry. The Log call records
            // the reason it was skipped.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.VolumeLog))
            {
                AppConfigurationProvider.Instance.Log("LogVolume() Disabled");
                return;
            }
            // Start and end volumes are stored as text, using the current culture's integer
            // formatting. The side is passed to Log so the entry is tied to the left or right
            // device.
            var c = CloudLogItem.CreateItem(LogItemType.change_volume);
            c.VolumeStart = fromValue.ToString();
            c.VolumeEnd = toValue.ToString();
            c.Log(side);
        }

        /// <summary>
        /// Logs the program event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogProgram(string fromValue, string toValue)
        {
            // When ProgramLog is hidden, no program change entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ProgramLog))
            {
                AppConfigurationProvider.Instance.Log("LogProgram() Disabled");
                return;
            }
            // The program values are stored exactly as given. Null or empty names are passed
            // through unchanged.
            var c = CloudLogItem.CreateItem(LogItemType.change_program);
            c.ProgramStart = fromValue;
            c.ProgramEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the direction event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogDirection(string fromValue, string toValue)
        {
            // When DirectionLog is hidden, no direction change entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.DirectionLog))
            {
                AppConfigurationProvider.Instance.Log("LogDirection() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_direction);
            c.DirectionStart = fromValue;
            c.DirectionEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the noise event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogNoise(string fromValue, string toValue)
        {
            // When NoiseLog is hidden, no noise change entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.NoiseLog))
            {
                AppConfigurationProvider.Instance.Log("LogNoise() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_noise);
            c.NoiseStart = fromValue;
            c.NoiseEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the wind event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogWind(string fromValue, string toValue)
        {
            // When WindLog is hidden, no wind change entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.WindLog))
            {
                AppConfigurationProvider.Instance.Log("LogWind() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_wind);
            c.WindStart = fromValue;
            c.WindEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the usage event.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="distributionId">DistributionId of the usage</param>
        /// <param name="usageRefreshTime">Timestamp of the Usage</param>
        /// <param name="side">Side.</param>
        public static void LogUsage(double value, string distributionId, DateTime usageRefreshTime, SideType side)
        {
            // The configuration check runs before the value check, so a hidden UsageLog skips the
            // entry even when the value is positive.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.UsageLog))
            {
                AppConfigurationProvider.Instance.Log("LogUsage() Disabled");
                return;
            }
            // Only positive usage for a single side is logged. Zero, negative and binaural calls
            // return silently without writing anything to the debug log.
            if (value > 0 && side != SideType.binaural)
            {
                var c = CloudLogItem.CreateItem(LogItemType.usage);
                // InvariantCulture keeps the decimal point fixed whatever the device locale is.
                // For example, 1.5 is always stored as "1.5", never "1,5".
                c.UsageValue = value.ToString(CultureInfo.InvariantCulture);
                // The distribution id and the refresh time travel with the value, so each usage
                // entry can be matched to the reading it came from.
                c.FatherDistributionId = distributionId;
                c.UsageTimestamp = usageRefreshTime;
                c.Log(side);
            }
        }

        /// <summary>
        /// Logs the balance event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogBalance(int fromValue, int toValue)
        {
            // When BalanceLog is hidden, no balance change entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.BalanceLog))
            {
                AppConfigurationProvider.Instance.Log("LogBalance() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_balance);
            c.BalanceStart = fromValue.ToString();
            c.BalanceEnd = toValue.ToString();
            c.Log();
        }
        
        /// <summary>
        /// Logs the equalizer event.
        /// </summary>
        /// <param name="eqChannel">Eq channel.</param>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogEqualizer(EqChannel eqChannel, int fromValue, int toValue)
        {
            // One configuration key, EqualizerLog, covers all three equalizer channels.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.EqualizerLog))
            {
                AppConfigurationProvider.Instance.Log("LogEqualizer() Disabled");
                return;
            }
            // The item is created inside the switch because each channel needs its own log item
            // type.
            CloudLogItem c = null;
            switch (eqChannel)
            {
                case EqChannel.Treble:
                    c = CloudLogItem.CreateItem(LogItemType.change_treble);
                    c.TrebleStart = fromValue.ToString();
                    c.TrebleEnd = toValue.ToString();
                    break;
                case EqChannel.Middle:
                    c = CloudLogItem.CreateItem(LogItemType.change_middle);
                    c.MiddleStart = fromValue.ToString();
                    c.MiddleEnd = toValue.ToString();
                    break;
                case EqChannel.Bass:
                    c = CloudLogItem.CreateItem(LogItemType.change_bass);
                    c.BassStart = fromValue.ToString();
                    c.BassEnd = toValue.ToString();
                    break;
                default:
                    // Control Log is never reached for an unmatched channel, so c cannot be null
                    // there.
                    return; // if the control does not match any control, do not perform the log
            }
            c.Log();
        }

        /// <summary>
        /// Logs the new program event.
        /// </summary>
        /// <param name="programName">Program name.</param>
        public static void LogNewProgram(string programName)
        {
            // When PersonalProgramLog is hidden, no new program entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PersonalProgramLog))
            {
                AppConfigurationProvider.Instance.Log("LogNewProgram() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.personal_program);
            c.PersonalProgramName = programName;
            c.Log();
        }

        /// <summary>
        /// Logs the streamer volume event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <param name="side">Side.</param>
        public static void LogStreamerVolume(int fromValue, int toValue, SideType side)
        {
            // Streaming volume has its own configuration key, separate from VolumeLog. It is
            // logged per side like the normal volume.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.StreamingVolumeLog))
            {
                AppConfigurationProvider.Instance.Log("LogStreamerVolume() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_streaming_volume);
            c.StreamingVolumeStart = fromValue.ToString();
            c.StreamingVolumeEnd = toValue.ToString();
            c.Log(side);
        }

        /// <summary>
        /// Logs the adaptive streamer volume event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogAdaptiveStreamerVolume(bool fromValue, bool toValue)
        {
            // The flags are stored as the bool's text form, "True" or "False".
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.AdaptiveStreamingVolumeLog))
            {
                AppConfigurationProvider.Instance.Log("LogAdaptiveStreamerVolume() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_adaptive_streaming_volume);
            c.AdaptiveStreamingVolumeStart = fromValue.ToString();
            c.AdaptiveStreamingVolumeEnd = toValue.ToString();
            c.Log();
        }

        /// <summary>
        /// Logs the spatial configurator event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogSpatialConfigurator(string fromValue, string toValue)
        {
            // When SpatialConfiguratorLog is hidden, no spatial configurator entry is created.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.SpatialConfiguratorLog))
            {
                AppConfigurationProvider.Instance.Log("LogSpatialConfigurator() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_spatial_configurator);
            c.SpatialConfiguratorStart = fromValue;
            c.SpatialConfiguratorEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the mute event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <param name="side">Side.</param>
        public static void LogMute(bool fromValue, bool toValue, SideType side)
        {
            // Mute states are stored as "True" or "False" and logged per side.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.MuteLog))
            {
                AppConfigurationProvider.Instance.Log("LogMute() Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.change_mute);
            c.MuteStart = fromValue.ToString();
            c.MuteEnd = toValue.ToString();
            c.Log(side);
        }
    }
}
