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
        AdvanceFit = 13,
        Boost = 14,
        Budget = 15,
        Craft = 16,
        Essentail = 17,
        Finetune = 18,
        IDoIt = 19,
        Mynd = 20,
        Perform = 21,
        Premium = 22,
        Strive = 23,
        UltraPremium = 24,
        Undefined = 25,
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
        Adaptive = 102,
        AdaptiveHi = 103,
        AdaptiveHiWithoutFc = 104,
        AdaptiveLo = 105,
        AdaptiveWithoutFc = 106,
        AllAroundBeamformer = 107,
        AllAroundForIe = 108,
        AuracastProgram = 109,
        AutomaticFeedbackRecordingOff = 110,
        BluetoothStreamMix = 111,
        Clean = 112,
        Comfort = 113,
        Custom = 114,
        DirectionalPlus = 115,
        DynamicDirectional = 116,
        DynamicDirectionalPlus = 117,
        Educam = 118,
        Energy = 119,
        FeedbackCancelling = 120,
        HciComfortCochlear = 121,
        HciMusicCochlear = 122,
        Hearing = 123,
        In = 124,
        LivePhoneCallStreaming = 125,
        LivePhoneForIe = 126,
        Media = 127,
        MonaralFreedom = 128,
        NoiseFreeAdaptive = 129,
        NoisyFour = 130,
        NoisyOne = 131,
        NoisyOnePlus = 132,
        NoisyThree = 133,
        NoisyTwo = 134,
        Offline = 135,
        P1 = 136,
        P3 = 137,
        PS3 = 138,
        PS30 = 139,
        PS31 = 140,
        PS41 = 141,
        PS46 = 142,
        PS48 = 143,
        PS49 = 144,
        PS50 = 145,
        PS51 = 146,
        PS53 = 147,
        PS54 = 148,
        PS55 = 149,
        PS56 = 150,
        PS57 = 151,
        PS58 = 152,
        PS59 = 153,
        PS60 = 154,
        PS61 = 155,
        PS62 = 156,
        PS64 = 157,
        PS65 = 158,
        PS66 = 159,
        PS67 = 160,
        PS68 = 161,
        PS78 = 162,
        PS79 = 163,
        PS80 = 164,
        PS81 = 165,
        PS82 = 166,
        PS83 = 167,
        PS84 = 168,
        PS84_2 = 169,
        PS85 = 170,
        PS86 = 171,
        PS88 = 172,
        PS89 = 173,
        PS9 = 174,
        PS90 = 175,
        PS91 = 176,
        PS92 = 177,
        PS92_2 = 178,
        PS93 = 179,
        PS94 = 180,
        PS95 = 181,
        PS98 = 182,
        PS99 = 183,
        Phone = 184,
        Program = 185,
        Program_LoudPlace = 186,
        Program_P10 = 187,
        Program_Universal = 188,
        Quiet = 189,
        ReceiverInEar = 190,
        ReceiverInEarHr = 191,
        ReceiverInEarHrMini = 192,
        ReceiverInEarLp = 193,
        ReceiverInEarPlus = 194,
        ReceiverInEarSp = 195,
        Reception_Edge = 196,
        Regular = 197,
        ReintroductoryBasicDirectional = 198,
        ReintroductoryBasicDirectionalForIe = 199,
        Streaming_All = 200,
        Streaming_MFI_ASHA = 201,
        Streaming_RemoteMic = 202,
        StreetMode = 203,
        Stress = 204,
        TSChan = 205,
        TSClassic = 206,
        TrackerTone = 207,
        Tt = 208,
        Tv = 209,
        Undefined = 210,
        Unknown = 211,
        VitrusDigitSmarUpBTPhone = 212,
        VitrusDigitSmarUpMusic = 213,
    }
    public enum SideLookNarrowFocusHS
    {
        None = 0,
        Auto = 1,
        Front = 2,
        Left = 3,
        Back = 4,
        Right = 5,
        AutoSideNarrowFocus = 6,
        Bottom = 7,
        LeftAndRightSidesNarrowFocus = 9,
        LeftSideNarrowFocus = 10,
        Narrow360 = 11,
        // The app's name for the Taltalin SDK layer's Narrow360 (the front narrow focus that takes
        // a zoom); declared after it, so the value's name is the one that layer maps by name.
        FrontSideNarrowFocus = Narrow360,
        NotAvailable = 12,
        Off = 13,
        RearSideNarrowFocus = 14,
        RightSideNarrowFocus = 15,
    }

    public enum SpatialConfigurationAvailabilityHS
    {
        None = 0,
        NotAvailable = 1,
        High = 2,
        Premium = 3,
        Complete = 4,
        // The app's name for the Taltalin SDK layer's Complete (the spatial configurator in full).
        SpatialConfigurationAvailable = Complete,
    }
    public enum StreamingSource
    {
        None = 0,
        Mfi = 1,
        PhoneClip = 2,
        RemoteMic = 3,
        TvStreamer = 4,
        AudioStreamer = 5,
        Bluetooth = 6,
        BluetoothStreamerAuto = 7,
        BluetoothStreaming = 8,
        Current = 9,
        EmbeddedRemoteMicrophoneAndAudioStreamer = 10,
        EmbeddedStreamer = 11,
        EmbeddedTvStreamerAndAudioStreamer = 12,
        ExternalMicrophone = 13,
        Media = 14,
        // The SDK's name for no source.
        NotAvailable = None,
        Phone = 16,
        PhoneStreaming = 17,
        RemoteMicrophone = 18,
        SecondaryProgram = 19,
        TV = 20,
        TvEdge = 21,
    }

    public enum TutorialForget
    {
        Undefined = 0,
        BluetoothTutorial = 1,
        MfiTutorial = 2,
        NoShowTutorial = 3,
        CloseAppTutorial = 4,
        Error = CloseAppTutorial,
        HaFromSettingsTutorial = 6,
        Success = HaFromSettingsTutorial,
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
        LEFT = LEFT_EAR,
        RIGHT = RIGHT_EAR,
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
        BluetoothTurnedOff = 17,
        CheckCancellationSendingFirmwareToDFUDevice = 18,
        CompletedSuccessfully = 19,
        CompletedUnknown = 20,
        CriticalError = 21,
        DataNotSupported = 22,
        DeviceDisconnecting = 23,
        Disconnected = 24,
        Error = 25,
        ErrorCalculatingChecksum = 26,
        ErrorCanceled = 27,
        ErrorCannotWriteToDebugPort = 28,
        ErrorCannotWriteToDebugPortRecovery = 29,
        ErrorConnectingToHearingAid = 30,
        ErrorDeviceIsBusy = 31,
        ErrorDisabledBluetooth = 32,
        ErrorDisconnected = 33,
        ErrorDownloadingFirmwareData = 34,
        ErrorEnteringDFUMode = 35,
        ErrorImageVerificationFailed = 36,
        ErrorLinkLoss = 37,
        ErrorLowBattery = 38,
        ErrorNotAllowed = 39,
        ErrorTimeout = 40,
        ErrorTransferringFirmwareData = 41,
        ErrorUnsupportedFirmware = 42,
        FirmwareUpdateCancelled = 43,
        Idle = 44,
        LoadedFailed = 45,
        None = 46,
        NotEnoughMemoryToTransferData = 47,
        RecoveryRequired = 48,
        ValidateFailed = 49,
        WaitingForIncomingConnection = 50,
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
        Finishing = 8,
        None = 9,
        Preparing = 10,
        Resetting = 11,
        Starting = 12,
        Stopping = 13,
        Transferring = 14,
        Unknown = 15,
    }

    public enum FirmwareUpdateManagerHIMode
    {
        Default = 0,
        HIFoundInDFUMode = 1,
        HIFoundInNormalMode = 2,
        HINotFound = 3,
        CheckFailed = 4,
        DFU = 5,
        Disconnected = 6,
        InDFUMode = 7,
        Normal = 8,
        Recovery = 9,
        UnknownAssumedNormal = 10,
    }

    public enum FirmwareUpdateManagerState
    {
        Default = 0,
        Initialising = 1,
        AwaitingRecovery = 2,
        Idle = 3,
        ApplyingFirmwareUpdate = 4,
        Cancelled = 5,
        Completed = 6,
        Failed = 7,
        FirmwareUpdateOngoing = 8,
        NotInitialized = 9,
        Unknown = 10,
        UpdatingFirmware = 11,
        UsingHIServices = 12,
    }

    /// <summary>
    /// Unlike EarSide this has no both-sides member; a value here names a single device or none.
    /// </summary>
    public enum HearingAidSide
    {
        None = 0,
        Left = 1,
        Right = 2,
        Undefined = 3,
        Unknown = 4,
    }
    #endregion
}
