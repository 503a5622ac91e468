using System;
using Telriria.Helpers;
using Telriria.Providers;
using LogTracker;
using Newtonsoft.Json;
using SQLite;

namespace Telriria.LogTracker.Entities.Dwh
{
    /// <summary>
    /// Log item for Dwh Control Center
    /// </summary>
    [UploadEndPoint("controlCenters")]
    [JsonArrayKey("control_center_events")]
    [Table("CONTROL_CENTER")]
    public class ControlCenterEvent : DwhLogItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        static ControlCenterEvent()
        {
            // Registration happens on first use of this class, in the same way as Connection.
            LogItemsTracker.Register<ControlCenterEvent>();
        }

        /// <summary>
        /// Gets or sets the TypeString
        /// </summary>
        /// <value>TypeString</value>
        [JsonProperty("type")]
        [Column("type")]
        public string TypeString { get; set; }

        /// <summary>
        /// Gets the Id. Not used but needed for json.
        /// </summary>
        /// <value>Id</value>
        [JsonProperty("Id")]
        [Ignore]
        public int FakeId => 1;

        /// <summary>
        /// Gets or sets the value representing the volume at the start of the change action.
        /// </summary>
        /// <value>The volume start.</value>
        [JsonProperty("volume_start")]
        [Column("volume_start")]
        public int VolumeStart { get; set; }

        /// <summary>
        /// Gets or sets the value representing the volume at the end of the change action.
        /// </summary>
        /// <value>The volume end.</value>
        [JsonProperty("volume_end")]
        [Column("volume_end")]
        public int VolumeEnd { get; set; }

        /// <summary>
        /// Gets or sets the value representing the program at the start of the change action.
        /// </summary>
        /// <value>The program start.</value>
        [JsonProperty("program_start")]
        [Column("program_start")]
        public string ProgramStart { get; set; }

        /// <summary>
        /// Gets or sets the value representing the program at the end of the change action.
        /// </summary>
        /// <value>The program end.</value>
        [JsonProperty("program_end")]
        [Column("program_end")]
        public string ProgramEnd { get; set; }

        /// <summary>
        /// Gets or sets the value representing the direction at the start of the change action.
        /// </summary>
        /// <value>The direction start.</value>
        [JsonProperty("direction_start")]
        [Column("direction_start")]
        public string DirectionStart { get; set; }

        /// <summary>
        /// Gets or sets the value representing the direction at the end of the change action.
        /// </summary>
        /// <value>The direction end.</value>
        [JsonProperty("direction_end")]
        [Column("direction_end")]
        public string DirectionEnd { get; set; }

        /// <summary>
        /// Gets or sets the value representing the noise at the start of the change action.
        /// </summary>
        /// <value>The noise start.</value>
        [JsonProperty("noise_start")]
        [Column("noise_start")]
        public string NoiseStart { get; set; }

        /// <summary>
        /// Gets or sets the value representing the noise at the end of the change action.
        /// </summary>
        /// <value>The noise end.</value>
        [JsonProperty("noise_end")]
        [Column("noise_end")]
        public string NoiseEnd { get; set; }

        /// <summary>
        /// Gets or sets the value representing the wind at the start of the change action.
        /// </summary>
        /// <value>The wind start.</value>
        [JsonProperty("wind_start")]
        [Column("wind_start")]
        public string WindStart { get; set; }

        /// <summary>
        /// Gets or sets the value representing the wind at the end of the change action.
        /// </summary>
        /// <value>The wind end.</value>
        [JsonProperty("wind_end")]
        [Column("wind_end")]
        public string WindEnd { get; set; }

        /// <summary>
        /// Gets or sets the usage value.
        /// </summary>
        /// <value>The usage value.</value>
        [JsonProperty("usage_value")]
        [Column("usage_value")]
        public double UsageValue { get; set; }

        /// <summary>
        /// Gets or sets the treble value at the start of the change action.
        /// </summary>
        /// <value>The treble start.</value>
        [JsonProperty("treble_start")]
        [Column("treble_start")]
        public string TrebleStart { get; set; }

        /// <summary>
        /// Gets or sets the treble value at the end of the change action.
        /// </summary>
        /// <value>The treble end.</value>
        [JsonProperty("treble_end")]
        [Column("treble_end")]
        public string TrebleEnd { get; set; }

        /// <summary>
        /// Gets or sets the middle value at the start of the change action.
        /// </summary>
        /// <value>The middle start.</value>
        [JsonProperty("middle_start")]
        [Column("middle_start")]
        public string MiddleStart { get; set; }

        /// <summary>
        /// Gets or sets the middle value at the end of the change action.
        /// </summary>
        /// <value>The middle end.</value>
        [JsonProperty("middle_end")]
        [Column("middle_end")]
        public string MiddleEnd { get; set; }

        /// <summary>
        /// Gets or sets the bass value at the start of the change action.
        /// </summary>
        /// <value>The bass start.</value>
        [JsonProperty("bass_start")]
        [Column("bass_start")]
        public string BassStart { get; set; }

        /// <summary>
        /// Gets or sets the bass value at the end of the change action.
        /// </summary>
        /// <value>The bass end.</value>
        [JsonProperty("bass_end")]
        [Column("bass_end")]
        public string BassEnd { get; set; }

        /// <summary>
        /// Gets or sets the balance value at the start of the change action.
        /// </summary>
        /// <value>The balance start.</value>
        [JsonProperty("balance_start")]
        [Column("balance_start")]
        public string BalanceStart { get; set; }

        /// <summary>
        /// Gets or sets the balance value at the end of the change action.
        /// </summary>
        /// <value>The balance end.</value>
        [JsonProperty("balance_end")]
        [Column("balance_end")]
        public string BalanceEnd { get; set; }

        /// <summary>
        /// Gets or sets the name of the personal program.
        /// </summary>
        /// <value>The name of the personal program.</value>
        [JsonProperty("personal_program_name")]
        [Column("personal_program_name")]
        public string PersonalProgramName { get; set; }

        /// <summary>
        /// Gets or sets the ChannelString
        /// </summary>
        /// <value>ChannelString</value>
        [JsonProperty("channel")]
        [Column("channel")]
        public string ChannelString { get; set; }

        /// <summary>
        /// Gets or sets the ChannelStateString
        /// </summary>
        /// <value>ChannelStateString</value>
        [JsonProperty("channel_state")]
        [Column("channel_state")]
        public string ChannelStateString { get; set; }

        /// <summary>
        /// Logs this instance
        /// </summary>
        /// <returns>1 is success</returns>
        public override int Log()
        {
            return base.Log();
        }

        /// <summary>
        /// Logs the volume event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <param name="channel">Channel of the volume event during a combined settings</param>
        /// <param name="channelState">Channel State of the volume event during a combined settings</param>
        public static void LogVolume(int fromValue, int toValue, Channel channel, ChannelState channelState)
        {
            // new DateTime() (DateTime.MinValue) acts as "no custom timestamp", so the item keeps
            // the timestamp set by CreateItem.
            LogVolume(fromValue, toValue, channel, channelState, new DateTime());
        }

        /// <summary>
        /// Logs the volume event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <param name="channel">Channel of the volume event during a combined settings</param>
        /// <param name="channelState">Channel State of the volume event during a combined settings</param>
        /// <param name="timestamp">Custom Timestamp</param>
        public static void LogVolume(int fromValue, int toValue, Channel channel, ChannelState channelState, DateTime timestamp)
        {
            // The check runs before the item is built, so the caller's timestamp is ignored when
            // volume logging is hidden.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.VolumeLog))
            {
                AppConfigurationProvider.Instance.Log("LogVolume() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_volume);
            // Unlike the cloud log, the volume is kept as an int here, matching the integer
            // volume_start and volume_end columns.
            c.VolumeStart = fromValue;
            c.VolumeEnd = toValue;
            // Undefined channel and channel state become null, so they are left out of the
            // combined-settings data.
            c.ChannelString = GetChannelString(channel);
            c.ChannelStateString = GetChannelStateString(channelState);
            // Only a timestamp later than DateTime.MinValue replaces the creation time. For
            // example, passing new DateTime() leaves LogTimestamp as it is.
            if(timestamp > new DateTime())
            {
                c.LogTimestamp = timestamp;
            }
            c.Log();
        }

        /// <summary>
        /// Logs the program event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogProgram(string fromValue, string toValue)
        {
            // When ProgramLog is hidden, no program change entry is stored.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ProgramLog))
            {
                AppConfigurationProvider.Instance.Log("LogProgram() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_program);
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
            // When DirectionLog is hidden, no direction change entry is stored.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.DirectionLog))
            {
                AppConfigurationProvider.Instance.Log("LogDirection() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_direction);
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
            // When NoiseLog is hidden, no noise change entry is stored.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.NoiseLog))
            {
                AppConfigurationProvider.Instance.Log("LogNoise() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_noise);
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
            // When WindLog is hidden, no wind change entry is stored.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.WindLog))
            {
                AppConfigurationProvider.Instance.Log("LogWind() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_wind);
            c.WindStart = fromValue;
            c.WindEnd = toValue;
            c.Log();
        }

        /// <summary>
        /// Logs the usage event.
        /// </summary>
        /// <param name="value">Value.</param>
        public static void LogUsage(double value)
        {
            // The configuration check comes before the value check, as in the cloud version.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.UsageLog))
            {
                AppConfigurationProvider.Instance.Log("LogUsage() Disabled");
                return;
            }
            // Only positive usage is stored. Zero or negative values return without writing
            // anything to the debug log. There is no side filter in this version.
            if (value > 0)
            {
                var c = CreateItem<ControlCenterEvent>();
                c.TypeString = GetEventTypeString(CCEventType.usage);
                // The usage is kept as a double, so no culture formatting is involved here.
                c.UsageValue = value;
                c.Log();
            }
        }

        /// <summary>
        /// Logs the balance event.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        public static void LogBalance(int fromValue, int toValue)
        {
            // Balance uses the current culture's integer formatting when stored as text.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.BalanceLog))
            {
                AppConfigurationProvider.Instance.Log("LogBalance() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.change_balance);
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
        public static void LogEqualizer(EQChannel eqChannel, int fromValue, int toValue)
        {
            // One configuration key, EqualizerLog, covers all three equalizer channels.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.EqualizerLog))
            {
                AppConfigurationProvider.Instance.Log("LogEqualizer() Disabled");
                return;
            }
            // The item is created before the switch, so TypeString and the channel fields are
            // filled in by whichever case matches.
            var c = CreateItem<ControlCenterEvent>();
            switch (eqChannel)
            {
                case EQChannel.Treble:
                    c.TypeString = GetEventTypeString(CCEventType.change_treble);
                    c.TrebleStart = fromValue.ToString();
                    c.TrebleEnd = toValue.ToString();
                    break;
                case EQChannel.Middle:
                    c.TypeString = GetEventTypeString(CCEventType.change_middle);
                    c.MiddleStart = fromValue.ToString();
                    c.MiddleEnd = toValue.ToString();
                    break;
                case EQChannel.Bass:
                    c.TypeString = GetEventTypeString(CCEventType.change_bass);
                    c.BassStart = fromValue.ToString();
                    c.BassEnd = toValue.ToString();
                    break;
            }
            c.Log();
        }

        /// <summary>
        /// Logs the new program event.
        /// </summary>
        /// <param name="programName">Program name.</param>
        public static void LogNewProgram(string programName)
        {
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PersonalProgramLog))
            {
                AppConfigurationProvider.Instance.Log("LogNewProgram() Disabled");
                return;
            }
            var c = CreateItem<ControlCenterEvent>();
            c.TypeString = GetEventTypeString(CCEventType.personal_program);
            c.PersonalProgramName = programName;
            c.Log();
        }

        /// <summary>
        /// Returns the member name used as the type column, for example "change_volume". It returns
        /// null when the value has no name.
        /// </summary>
        private static string GetEventTypeString(CCEventType eventType)
        {
            try
            {
                return Enum.GetName(typeof(CCEventType), eventType);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The undefined channel is mapped to null before lookup, so it is not stored as the text
        /// "undefined".
        /// </summary>
        private static string GetChannelString(Channel channel)
        {
            if(channel == Channel.undefined)
            {
                return null;
            }else{
                try
                {
                    return Enum.GetName(typeof(Channel), channel);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// As with channels, the undefined channel state is stored as null rather than by name.
        /// </summary>
        private static string GetChannelStateString(ChannelState channelState)
        {
            if(channelState == ChannelState.undefined)
            {
                return null;
            }else{
                try
                {
                    return Enum.GetName(typeof(ChannelState), channelState);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
