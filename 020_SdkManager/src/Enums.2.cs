using Newtonsoft.Json;

namespace SdkManager
{
    #region Enums
    /// <summary>
    /// Numbers are explicit, so each name keeps its integer when serialized as a number; changing
    /// one alters how stored values read back.
    /// </summary>
    public enum PricePoint
    {
        None = 0,
        TopSegment = 1,
        PlusSegment = 2,
        BasicSegment = 3,
        BasicTop = 4,
        BasicPlus = 5,
        BasicLow = 6,
        BasicBudget = 7,
        BudgetSegment = 8,
        BudgetTop = 9,
        BudgetPlus = 10,
        BudgetBasic = 11,
        BudgetBudgetLow = 12,
    }

    public enum ProgramType
    {
        AllAround = 0,
        Restaurant = 1,
        Music = 2,
        Music_Playback = 3,
        Music_LiveListening = 4,
        Music_MakingMusic = 5,
        Music_HD = 6,
        Outdoor = 7,
        ReverberantRoom = 8,
        Theatre = 9,
        Automatic = 10,
        CalmSituation = 11,
        SpeechInNoise = 12,
        ComfortInNoise = 13,
        ComfortInEcho = 14,
        SpeechInCar = 15,
        BluetoothPhone = 16,
        AutoSenseOS = 17,
        AcousticPhone = 18,
        DAI = 19,
        AutoPhone = 20,
        Church = 21,
        Party = 22,
        SASStreamer = 23,
        SpouseMic = 24,
        TelecoilLoop = 25,
        TelecoilPhone = 26,
        Traffic = 27,
        SpeechInLoudNoise = 28,
        CustomProgram = 29,
        MediaSpeech = 30,
        MediaMusic = 31,
        PhoneCallPlusMic = 32,
        RogerDirectPlusMic = 33,
        PartnerMicPlusMic = 34,
        TelecoilPhonePlusMic = 35,
        TelecoilPublicPlusMic = 36,
        SpeechIn360 = 37,
        Mute = 38,
        RemoteMicSlashRoger = 39,
        BluetoothAudio = 40,
        AudioJack = 41,
        SpeechInWind = 42,
        MusicViaRogerSlashDAIPlusMic = 43,
        BluetoothPhoneSlashDECT = 44,
        RogerSlashDAIPlusMic = 45,
        JuniorRogerSlashDAIPlusMic = 46,
        TvViaRogerSlashDAIPlusMic = 47,
        TvViaTelecoilPlusMic = 48,
        /// <summary>
        /// Other and Streamer jump to 100 and 101, leaving room for new program kinds below them
        /// without renumbering these two.
        /// </summary>
        Other = 100,
        Streamer = 101,
    }
    public enum SideLookNarrowFocusHS
    {
        None = 0,
        Auto = 1,
        Front = 2,
        Left = 3,
        Back = 4,
        Right = 5,
    }

    public enum SpatialConfigurationAvailabilityHS
    {
        None = 0,
        NotAvailable = 1,
        High = 2,
        Premium = 3,
    }
    public enum StreamingSource
    {
        None = 0,
        Mfi = 1,
        PhoneClip = 2,
        RemoteMic = 3,
        TvStreamer = 4,
    }

    public enum TutorialForget
    {
        Undefined = 0,
        BluetoothTutorial = 1,
        MfiTutorial = 2,
        NoShowTutorial = 3,
    }
    #endregion
}
namespace SdkManager.FirmwareUpdate
{
    #region Enums
    /// <summary>
    /// Declared with a byte base type, so every value must fit in 0 to 255 and a cast from a raw
    /// byte reads straight into a member; an undefined byte still casts without error.
    /// </summary>
    public enum DeviceConfiguration : byte
    {
        NormalPowerClosed = 0,
        NormalPowerOpen = 1,
        HighPowerOpen = 2,
        HighPowerClosed = 3,
        LowPowerLowNoiseClosed = 4,
        LowPowerLowNoiseOpen = 5,
        ExtendedBandWidthClosed = 6,
        ExtendedBandwidthOpen = 7,
    }

    /// <summary>
    /// Values act like bit flags: BOTH_EARS (3) equals LEFT_EAR (1) combined with RIGHT_EAR (2), so
    /// renumbering breaks any code that combines or masks them.
    /// </summary>
    public enum EarSide
    {
        NO_EARS = 0,
        LEFT_EAR = 1,
        RIGHT_EAR = 2,
        BOTH_EARS = 3,
    }

    /// <summary>
    /// Ok is the last member at 16, after every failure code; checks such as "value at least
    /// FailedWrongArgument" would wrongly include it.
    /// </summary>
    public enum FirmwareUpdateManagerFirmwareUpdateIdleStatus
    {
        Default = 0,
        NotIdle = 1,
        FailedWrongArgument = 2,
        FailedInvalidOperation = 3,
        FailedInvalidState = 4,
        FailedWrongRFUPackage = 5,
        FailedBluetoothOff = 6,
        FailedHINotFoundInDFUMode = 7,
        FailedHIDisconnected = 8,
        FailedTrustedBondEstablishment = 9,
        FailedCertificateError = 10,
        FailedChunkError = 11,
        FailedUpdateCompleteError = 12,
        FailedRebootError = 13,
        FailedUnexpectedError = 14,
        FailedTimeout = 15,
        Ok = 16,
    }

    /// <summary>
    /// Members run in update order from Idle to SwitchingToNormalMode, so inserting a value shifts
    /// the numbers of every later phase.
    /// </summary>
    public enum FirmwareUpdateManagerFirmwareUpdatePhase
    {
        Default = 0,
        Idle = 1,
        Initialising = 2,
        SwitchingToDFUMode = 3,
        WritingCertificate = 4,
        WritingChunks = 5,
        CompletingUpdate = 6,
        SwitchingToNormalMode = 7,
    }

    public enum FirmwareUpdateManagerHIMode
    {
        Default = 0,
        HIFoundInDFUMode = 1,
        HIFoundInNormalMode = 2,
        HINotFound = 3,
    }

    public enum FirmwareUpdateManagerState
    {
        Default = 0,
        Initialising = 1,
        AwaitingRecovery = 2,
        Idle = 3,
        ApplyingFirmwareUpdate = 4,
    }

    /// <summary>
    /// Unlike EarSide this has no both-sides member; a value here names a single device or none.
    /// </summary>
    public enum HearingAidSide
    {
        None = 0,
        Left = 1,
        Right = 2,
    }
    #endregion
}
