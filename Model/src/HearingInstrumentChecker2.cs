namespace Model
{
    /// <summary>
    /// The unified environments that the P4/P5 conversion tables and the assistive programs name.
    /// Each is one of HearingGlobals' unified environment ids; the few that HearingGlobals names
    /// no constant for take the free ids beside them.
    /// </summary>
    public enum HearingInstrumentChecker2EnvironmentKey : uint
    {
        /// <summary>Everyday listening.</summary>
        EnvB = HearingGlobals.AllAroundUnifiedEnvironmentId,
        /// <summary>Noisy listening.</summary>
        EnvBPlus = HearingGlobals.RestaurantUnifiedEnvironmentId,
        MusicProgram = HearingGlobals.MusicUnifiedEnvironmentId,
        /// <summary>Wind.</summary>
        EnvCPlus = HearingGlobals.OutdoorUnifiedEnvironmentId,
        /// <summary>Telecoil on.</summary>
        EnvD = HearingGlobals.TelecoilLoopUnifiedEnvironmentId,
        /// <summary>Direct audio input on.</summary>
        A7 = HearingGlobals.DAIUnifiedEnvironmentId,
        EnvBPlusPlus = 10,
        /// <summary>TV listening.</summary>
        EnvE = 11,
        /// <summary>Large listening.</summary>
        EnvC = HearingGlobals.LectureUnifiedEnvironmentId,
        EnvCPlusPlus = 13,
        /// <summary>Small group listening.</summary>
        EnvA = HearingGlobals.PartyUnifiedEnvironmentId,
        /// <summary>Close talk or car.</summary>
        EnvF = HearingGlobals.TrafficUnifiedEnvironmentId,
        AutoPhone = HearingGlobals.AutoPhoneUnifiedEnvironmentId,
        StreamerSpouseMic = HearingGlobals.SpouseMicUnifiedEnvironmentId,
        Streamer = HearingGlobals.SASStreamerUnifiedEnvironmentId,
        IPhone = HearingGlobals.IPhoneUnifiedEnvironmentId,
        BTB = HearingGlobals.BTBUnifiedEnvironmentId
    }

    /// <summary>
    /// The environments of the instrument's fixed, non-manual presets.
    /// </summary>
    public enum PredefinedEnvironment : uint
    {
        InterpersonalCommunication = HearingGlobals.SpouseMicUnifiedEnvironmentId,
        Phonecall = HearingGlobals.AutoPhoneUnifiedEnvironmentId,
        BluetoothStreaming = HearingGlobals.BTBUnifiedEnvironmentId
    }

    public static class HearingInstrumentChecker2
    {
        /// <summary>
        /// The unified environment id of an environment.
        /// </summary>
        public static uint EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey key)
        {
            return (uint)key;
        }
    }
}
