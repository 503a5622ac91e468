namespace Model
{

    /// <summary>
    /// Declaration of hearing device global constants
    /// </summary>
    public static class HearingGlobals
    {
        #region Debug Constants

        /// <summary>
        /// Only for test!!! [true | false] Enables /Disables debug output globally.
        /// </summary>
        public const bool EnableDebugOutput = false;

        ///<summary>
        /// Only for test!!! [true | false] Enables / disables the debug output for the Hearing Manager Class
        ///</summary>
        public const bool EnableDebugOutputHM = false;

        ///<summary>
        /// Only for test!!! [true | false] Enables / disables the debug output for the Power boost function
        ///</summary>
        public const bool EnableDebugOutputPB = false;

        ///<summary>
        /// Only for test!!! [true | false] Enables / disables the debug output for the Core messages
        ///</summary>
        public const bool EnableDebugOutputCM = false;
        ///<summary>
        /// Only for test!!! [true | false] Enables / disables the debug output for the Feature Manager messages
        ///</summary>
        public const bool EnableDebugOutputFM = false;

        ///<summary>
        /// Only for test!!! [true | false] Enables / disables the debug output for the Configuration class
        ///</summary>
        public const bool EnableDebugOutputCFG = false;

        #endregion // Debug Constants

        #region Hearing instruments and API

        /// <summary>
        /// Determines the length of a bluetooth address (in bytes).
        /// </summary>
        public const int BluetoothAddressLength = 6;

        /// <summary>
        /// Determines the length of a HiId
        /// </summary>
        public const int HIIDLength = 20;

        /// <summary>
        /// The progress starts at the value 0.0
        /// </summary>
        public const double ProgressMin = 0.0;

        /// <summary>
        /// The progress ends at the value 1.0
        /// </summary>
        public const double ProgressMax = 1.0;

        /// <summary>
        /// The RFT moving average is specified by the number of sample elements
        /// RFT_RSSI_SIZE_OF_MOVING_AVERAGE
        /// </summary>
        public const int RSSISizeOfMovingAverage = 4;

        /// <summary>
        /// The RFT signal strength is computed by using a logarithmic scale.
        /// RFT_NO_SIGNAL_IN_DB can be adjusted for different hearing instruments.
        /// </summary>
        public const int RSSINoSignalInDb = -108;

        /// <summary>
        /// The RFT signal strength is computed by using a logarithmic scale.
        /// RFT_FULL_SIGNAL_IN_DB can be adjusted for different hearing instruments.
        /// </summary>
        public const int RSSIFullSignalInDb = -32;

        /// <summary>
        /// The lowest battery level indication
        /// </summary>
        public const byte MinBatteryLevel = 1;

        /// <summary>
        /// The highest battery level indication
        /// </summary>
        public const byte MaxBatteryLevel = 10;


        /// <summary>
        /// Number of programs in a normal hearing instrument
        /// </summary>
        public const int NbOfHearingInstrumentPrograms = 11;
        /// <summary>
        /// Number of manual programs in a normal hearing instrument
        /// </summary>
        public const int NbOfHearingInstrumentManualPrograms = 4;
        /// <summary>
        /// Number of streaming programs in a normal hearing instrument
        /// </summary>
        public const int NbOfHearingInstrumentStreamingPrograms = 3;


        /// <summary>
        /// Number of presets in a normal hearing instrument
        /// </summary>
        public const int NbOfHearingInstrumentPresets = 7;

        /// <summary>
        /// Unified Environment Ids
        /// Unified Environment e.g. All Around, Restaurant, Music, Outdoor, APhone etc.
        /// The following environments are unified environments which the user can manual select in the app.
        /// Other Unified environments are active in the hearing instrument by auto trigger and gets mapped to these .
        /// </summary>
        public const int AllAroundUnifiedEnvironmentId = 1;
        /// <summary>
        /// The Unified Environment reaturant constant
        /// </summary>
        public const int RestaurantUnifiedEnvironmentId = 2;
        /// <summary>
        /// The Unified Environment music constant
        /// </summary>
        public const int MusicUnifiedEnvironmentId = 3;
        /// <summary>
        /// The Unified Environment outdoor constant
        /// </summary>
        public const int OutdoorUnifiedEnvironmentId = 4;
        /// <summary>
        /// The Unified Environment acoustic phone constant
        /// </summary>
        public const int AcousticPhoneUnifiedEnvironmentId = 5;
        /// <summary>
        /// The Unified Environment telecoil phone constant
        /// </summary>
        public const int TelecoilPhoneUnifiedEnvironmentId = 6;
        /// <summary>
        /// The Unified Environment telecoil loop constant
        /// </summary>
        public const int TelecoilLoopUnifiedEnvironmentId = 7;
        /// <summary>
        /// The Unified Environment TEST WORLD ReM constant
        /// </summary>
        public const int RemTestUnifiedEnvironmentId = 8;
        /// <summary>
        /// The Unified Environment DAI constant
        /// </summary>
        public const int DAIUnifiedEnvironmentId = 9;
        /// <summary>
        /// The Unified Environment lecture constant
        /// </summary>
        public const int LectureUnifiedEnvironmentId = 12;

        /// <summary>
        /// The Unified Environment party constant
        /// </summary>
        public const int PartyUnifiedEnvironmentId = 50;
        /// <summary>
        /// The Unified Environment traffic constant
        /// </summary>
        public const int TrafficUnifiedEnvironmentId = 51;
        /// <summary>
        /// The Unified Environment church constant
        /// </summary>
        public const int ChurchUnifiedEnvironmentId = 52;
        /// <summary>
        /// The Unified Environment AutoPhone constant
        /// </summary>
        public const int AutoPhoneUnifiedEnvironmentId = 100;
        /// <summary>
        /// The Unified Environment SpouseMic constant
        /// </summary>
        public const int SpouseMicUnifiedEnvironmentId = 110;
        /// <summary>
        /// The Unified Environment SAS Streamer constant
        /// </summary>
        public const int SASStreamerUnifiedEnvironmentId = 111;
        /// <summary>
        /// The Unified Environment IPhone constant
        /// </summary>
        public const int IPhoneUnifiedEnvironmentId = 120;
        /// <summary>
        /// The Unified Environment BTB constant
        /// </summary>
        public const int BTBUnifiedEnvironmentId = 121;

        /// <summary>
        /// Volume range indication for hearing instrument
        /// </summary>
        public const int MinAttenuation = 1;

        /// <summary>
        /// Volume default value indication for hearing instrument
        /// </summary>
        public const int DefaultAttenuation = 170;

        /// <summary>
        /// Volume range indication for hearing instrument
        /// </summary>
        public const int MaxAttenuation = 255;

        /// <summary>
        /// Name length range for hearing instrument
        /// </summary>
        public const byte MinProgramNameLength = 3;

        /// <summary>
        /// Name length range for hearing instrument
        /// </summary>
        public const byte MaxProgramNameLength = 10;

        /// <summary>
        /// Name length range for hearing instrument
        /// </summary>
        public const byte MinFavoriteNameLength = 3;

        /// <summary>
        /// Name length range for hearing instrument
        /// </summary>
        public const byte MaxFavoriteNameLength = 10;

        #region Fitting Progress
        /// <summary>
        ///  Fitting progress constants.
        /// </summary>
        /// <example>
        /// The progress is 1.0 only when attenuation function delivers this value.
        /// Usually it takes two call for attenuation to deliver 1.0.
        /// 1. Call when transfer is completed, but achieving has not been started.
        /// 2. Call when both transfer and achieving are completed.
        /// The attenuation progress is calculated in the range [0.0 - 1.0].
        /// </example>
        public const ushort SatisfyProgressCompleted = ushort.MaxValue / 2;

        #endregion

        #endregion

        #region

        /// <summary>
        /// Maps a program slot to the preset it uses. Four manual programs map one to one onto P1
        /// to P4, while the remaining slots collapse into three shared presets, which fits eleven
        /// programs onto seven presets.
        /// </summary>
        public static PresetIndex PresetIndexFromProgramIndex(ProgramIndex programIndex)
        {
            // The switch is exhaustive over the listed program slots. A slot added to ProgramIndex
            // without a case here falls to the default and silently reads the P1 preset instead of
            // failing.
            switch (programIndex)
            {
                // Manual programs keep their own number, so program P1 always resolves to preset
                // P1 and never to a shared one.
                case ProgramIndex.P1:
                    return PresetIndex.P1;

                case ProgramIndex.P2:
                    return PresetIndex.P2;

                case ProgramIndex.P3:
                    return PresetIndex.P3;

                case ProgramIndex.P4:
                    return PresetIndex.P4;

                // NotUsed shares the AutoPhone preset rather than having one of its own, so an
                // unused slot reads and writes the same preset as AutoPhone.
                case ProgramIndex.NotUsed:
                case ProgramIndex.AutoPhone:
                    return PresetIndex.AutoPhone;

                // All three streamer programs resolve to one Streamer preset, so changing the
                // preset for one streamer program changes it for all three.
                case ProgramIndex.StreamerA:
                case ProgramIndex.StreamerB:
                case ProgramIndex.StreamerC:
                    return PresetIndex.Streamer;

                // IPhone and BTB share a single preset, and a change made through either program
                // is seen by the other.
                case ProgramIndex.IPhone:
                case ProgramIndex.BTB:
                    return PresetIndex.IPhoneBTB;

                // Any value not listed, including a value cast from an out-of-range integer, falls
                // back to preset P1 rather than throwing. Callers cannot tell a fallback from a
                // genuine P1 program.
                default:
                    return PresetIndex.P1;
            }
        }

        #endregion
    }

    /// <summary>
    /// When a property returns null, this exception is thrown.
    /// </summary>
    public class PropertyNullException : BLE.BLEDeviceException
    {
        /// <summary>
        /// Only the device is passed on to the base exception. No message or property name is
        /// carried, so the caller learns which device failed but not which property was null.
        /// </summary>
        public PropertyNullException(BLE.IBLEDevice device) : base(device)
        { }
    }
}
