/*
 * Shared types of the hearing instrument model: enums for the states, phases and outcomes of
 * discovery, trusted bonding and firmware update, and for instrument LEDs, melodies and
 * accessories, plus the delegate signatures of its events and asynchronous device calls. Nothing
 * here holds state or logic. Where members carry explicit numbers, those numbers, not the
 * declaration order, are their values, so changing one changes what any stored or compared value
 * means.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Model
{
    internal delegate void AppStateChanged(bool isActive);
    /// <summary>
    /// Both optional parameters may be left out; the token is a nullable CancellationToken, so a
    /// caller passes null rather than CancellationToken.None when it wants no cancellation.
    /// </summary>
    public delegate Task ApplyRemoteFineTuningPackageAsync(byte[] rftInitialAuthenticationPackage, byte[] encryptedFittingBlock, IProgress<double> progressObserver = null, CancellationToken? token = null);
    public delegate void BatteryLowMelodyPlayed();
    public enum BimodalSide
    {
        None = 0,
        Left,
        Right
    }

    /// <summary>
    /// NotIdle is the 0 default, so a fresh or zeroed status reads as still busy; OkCompleteSystem
    /// is the only success and every other member names one failure.
    /// </summary>
    public enum ConnectionManagerDiscoverIdleStatus
    {
        NotIdle = 0,
        OkCompleteSystem,
        FailedBluetoothOff,
        FailedNoPairedHIs,
        FailedUnsupportedHIs,
        FailedIncompleteSystem,
        FailedTrustedBondCreation,
        FailedNoTrustedBondInformation,
        FailedTrustedBondEstablishment,
        FailedTrustedBondAborted,
        FailedHIsDisconnected,
        FailedUnexpectedError,
        FailedTimeout
    }

    public enum ConnectionManagerDiscoverState
    {
        Undecided,
        Initialising,
        DiscoverKnownHIs,
        DiscoverUnknownHIs,
        Idle,
        DiscoverCompleted
    };

    /// <summary>
    /// Both bounds are doubles, so a progress value between them is a fraction such as 0.5, not a
    /// percentage such as 50.
    /// </summary>
    public static class ConnectionManagerGlobals
    {
        public const double ProgressMin = 0;
        public const double ProgressMax = 1;
    }

    /// <summary>
    /// The members run in declaration order from None to TrustedConnected, so ordered comparisons
    /// of these values follow that sequence.
    /// </summary>
    public enum ConnectionManagerTrustedBondPhase
    {
        None,
        Connecting,
        NotTrustedConnected,
        StartingTrustedBond,
        WaitingForBoot,
        BootingDisconnected,
        BootingNotTrustedConnected,
        TrustedConnected
    }

    public delegate void ConnectionProgressChanged(IHearingInstrument instrument);

    public enum ConsentStepState
    {
        Unknown,
        Declined,
        Accepted,
        Selected
    }

    public delegate void CurrentFeatureValuesChanged();
    public delegate void CurrentHearingSystemChanged(IHearingSystem oldHearingSystem, IHearingSystem newHearingSystem);
    public delegate void DefaultFeatureValuesChanged();

    /// <summary>
    /// UC shares value 2 with HO, so UC == HO is true and a stored or parsed 2 cannot tell them
    /// apart; ToString on that value gives one name for both.
    /// </summary>
    internal enum DeviceConfigurationToken
    {
        None = 0,
        HC = 1,
        HO = 2,
        NC = 3,
        NO = 4,
        LC = 5,
        LO = 6,
        UC = 2,
        EC = 7,
        EO = 8,
    }

    /// <summary>
    /// A double progress value; the bounds defined in ConnectionManagerGlobals are 0 and 1.
    /// </summary>
    public delegate void DiscoverProgressChanged(double discoverProgress);

    /// <summary>
    /// The idle status comes paired with the state, so a handler can read the outcome in the same
    /// call that reports the change.
    /// </summary>
    public delegate void DiscoverStateChanged(ConnectionManagerDiscoverState discoverState, ConnectionManagerDiscoverIdleStatus discoverIdleStatus);

    public enum DiscoveredHearingSystemStatus
    {
        Complete,
        IncompleteLeftSideMissing,
        IncompleteRightSideMissing,
        IncompleteBothSidesMissing
    }

    public enum DiscoveryAbortReason
    {
        NotAborted,
        TrustedBond,
        SecurityStatus,
        ProductInformation,
        Firmware,
        HearingSystemConfiguration,
        Disconnected,
        Timeout,
        Other
    }

    internal delegate void DiscoveryAbortedDuringReconnect(DiscoveryAbortReason abortReason);

    /// <summary>
    /// Implicit values run from 0 for A to 14 for O, so inserting a member shifts the value of
    /// every later one.
    /// </summary>
    internal enum ExtensionToken
        {
            A,
            B,
            C,
            D,
            E,
            F,
            G,
            H,
            I,
            J,
            K,
            L,
            M,
            N,
            O
        }

    public static class FirmwareUpdateGlobals
    {
        public const double ProgressMin = 0;
        public const double ProgressMax = 1;
    }

    /// <summary>
    /// Unlike the discovery idle status, success here is the last member, Ok with value 15, while
    /// NotIdle stays 0.
    /// </summary>
    public enum FirmwareUpdateManagerFirmwareUpdateIdleStatus
    {
        NotIdle = 0,
        FailedWrongArgument,
        FailedInvalidOperation,
        FailedInvalidState,
        FailedWrongRFUPackage,
        FailedBluetoothOff,
        FailedHINotFoundInDFUMode,
        FailedHIDisconnected,
        FailedTrustedBondEstablishment,
        FailedCertificateError,
        FailedChunkError,
        FailedUpdateCompleteError,
        FailedRebootError,
        FailedUnexpectedError,
        FailedTimeout,
        Ok
    }

    public enum FirmwareUpdateManagerFirmwareUpdatePhase
    {
        Idle,
        Initialising,
        SwitchingToDFUMode,
        WritingCertificate,
        WritingChunks,
        CompletingUpdate,
        SwitchingToNormalMode
    }

    public enum FirmwareUpdateManagerHIMode
    {
        HIFoundInDFUMode,
        HIFoundInNormalMode,
        HINotFound
    }

    public enum FirmwareUpdateManagerState
    {
        Initialising,
        AwaitingRecovery,
        Idle,
        ApplyingFirmwareUpdate
    }

    public delegate void FirmwareUpdateManagerStateChanged(FirmwareUpdateManagerState firmwareUpdateManagerState);

    public delegate void FirmwareUpdateProgressChanged(FirmwareUpdateProgress firmwareUpdateProgress);

    public delegate void FirmwareUpdateRecoveryRequired(FirmwareUpdateRecoveryInfo firmwareUpdateRecoveryInfo);

    // Here follows handling of ADL. 
    public delegate Task<ADLInfo> GetADLInfoAsync();

    public delegate Task<byte[]> GetAllGainDataArrayAsync();
    public delegate Task<byte[]> GetChallengeResponseAsync(byte[] challenge);
    public delegate string GetDemoModeProgramName(int unifiedEnvId, ProgramAccessoryType accessoryType);
    public delegate Task<byte[]> GetDeviceHistoryRecordAsync(byte[] challenge);

    public enum HIBatteryChargerState
    {
        NotCharging = 0,
        Charging
    };

    /// <summary>
    /// Being flags, strategies combine bitwise: Fitting | Firmware is 3, and a test needs HasFlag
    /// or a mask, not ==.
    /// </summary>
    [Flags]
    public enum HICachedPropertyStrategy
    {
        None = 0,       // The Property is never cached and always read from the HA at job time.
        Fitting = 1,    // Use For Fitting Parameters, invalidated after programming or fitting.
        Firmware = 2,   // Used For Firmware Low Level parameters, invalidated only after a firmware upgrade.
        OnlyOnRequest = 4,   // Used Explicitly to read properties that must be captured at a specific time.
    }

    public enum HILLBondState
    {
        Bonded,
        Unbonded
    };

    public enum HIMixInState
    {
        NoMixIn = 0,
        iPhoneMixIn,
        BTBMixIn,
    }

    /// <summary>
    /// Values 7, 10 and 11 have no member, so an accessory type read as one of them converts
    /// without error but has no name.
    /// </summary>
    public enum HIProximityPairingAccessoryType
    {
        NoAccessory = 0,
        SASType1 = 1,
        SpouseMicType1 = 2,
        SASType2 = 3,
        SpouseMicType2 = 4,
        SpouseMicProType2 = 5,
        SpouseMicMicroType2 = 6,
        BTBType1 = 8,
        BTBType2 = 9,
        RCType1 = 12,
        RCType2 = 13,
    }

    public enum HIProximityPairingOffset
    {
        RemoteControl = 0,
        BTB = 1,
        StreamerA = 2,
        StreamerB = 3,
        StreamerC = 4,
    }

    /// <summary>
    /// Values run without a gap from 0 to 24.
    /// </summary>
    public enum HearingInstrumentLed
    {
        Idle = 0,
        VolumeChange = 1,
        VolumeMaxMin = 2,
        Status1 = 3,
        Status2 = 4,
        Status3 = 5,
        Status4 = 6,
        Status5 = 7,
        StatusStream = 8,
        Program1 = 9,
        Program2 = 10,
        Program3 = 11,
        Program4 = 12,
        Program5 = 13,
        ProgramStream = 14,
        LowBattery = 15,
        NormalStart = 16,
        FlightModeStart = 17,
        StatusStreamerA = 18,
        StatusStreamerB = 19,
        StatusStreamerC = 20,
        BTBStreamer = 21,
        BTLEConnect = 22,
        BTLEDisconnect = 23,
        BTLEDemoLed = 24,
    };

    /// <summary>
    /// Members are not listed in value order; the explicit numbers cover 0 to 23, each exactly
    /// once.
    /// </summary>
    public enum HearingInstrumentMelody
    {
        Idle = 0,
        Kill = 22,
        Busy = 23,
        VolumeChange = 5,
        VolumeLimitReached = 6,
        Program1Selected = 1,
        Program2Selected = 2,
        Program3Selected = 3,
        Program4Selected = 4,
        DAIProgramSelected = 11,
        AutoPhoneProgramSelected = 10,
        StreamingEnabled = 12,
        BTBStreamingEnabled = 16,
        BTPhoneRinging = 14,
        DelayedActivation5Sec = 21,
        DelayedActivation10Sec = 9,
        DelayedActivation20Sec = 19,
        DelayedActivation30Sec = 20,
        DeviceDiagnostics = 17,  // This melody is handled inside HA, it is also deprecated.
        FlightMode = 15,
        LowBatteryWarning = 7,
        PowerDown = 8,
        WirelessPairingSucceeded = 13,
        WirelessExit = 18,
    };

    public enum HearingInstrumentSide
    {
        Left,
        Right
    };

    public enum HearingInstrumentState
    {
        NotUsed = 0,
        Paired,
        Connecting,
        Connected
    }

    /// <summary>
    /// MixedBatteryTypes is RechargeableOnly | NonRechargeableOnly, so a setup built by OR-ing the
    /// two single types ends up equal to it.
    /// </summary>
    [Flags]
    public enum HearingSystemBatterySetup
    {
        NoBatteries = 0,
        RechargeableOnly = 1,
        NonRechargeableOnly = 2,
        MixedBatteryTypes = 3, // Illegal
    }

    /// <summary>
    /// None is 0, the default of a field of this type; Binaural is the one member covering both
    /// sides.
    /// </summary>
    public enum HearingSystemConfiguration
    {
        None = 0,
        MonauralLeft,
        MonauralRight,
        Binaural
    }

    public delegate void HearingSystemConfigurationChanged(HearingSystemConfiguration hearingSystemConfiguration);

    public delegate void HearingSystemFittingChanged();

    /// <summary>
    /// Undecided is 0, so a status not yet set reads as undecided rather than as supported or not
    /// supported.
    /// </summary>
    public enum HearingSystemSupportedStatus
    {
        Undecided = 0,
        Supported,
        OnlySupportedByOtherApp,
        NotSupported
    }
}
