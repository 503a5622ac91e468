/*
 * Enums for firmware updates of hearing aids. They cover the device configuration, the ear or
 * hearing-aid side, the update manager's state, its phase and idle status, and the mode a hearing
 * aid was found in. Each enum starts at 0, which is Default or an equivalent "none" value, so an
 * unset field reads as that value.
 */
using Newtonsoft.Json;

namespace SdkManager.FirmwareUpdate
{
    #region Enums
    /// <summary>
    /// Byte-backed, so each value fits in one byte. Values 0 to 7 pair a power or bandwidth class
    /// with closed or open, though the order of closed and open is not the same for every class.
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

    public enum EarSide
    {
        NO_EARS = 0,
        LEFT_EAR = 1,
        RIGHT_EAR = 2,
        /// <summary>
        /// BOTH_EARS equals LEFT_EAR | RIGHT_EAR numerically (1 | 2 = 3), although the enum has no
        /// Flags attribute.
        /// </summary>
        BOTH_EARS = 3,
        /// <summary>
        /// LEFT and RIGHT share values 1 and 2 with LEFT_EAR and RIGHT_EAR, so ToString on such a
        /// value may return either name of the pair.
        /// </summary>
        LEFT = LEFT_EAR,
        RIGHT = RIGHT_EAR,
    }

    public enum FirmwareUpdateManagerFirmwareUpdateIdleStatus
    {
        Default = 0,
        NotIdle = 1,
        /// <summary>
        /// The Failed values run from 2 to 15. Ok comes after them at 16, followed by further
        /// outcomes in alphabetical order.
        /// </summary>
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
    /// Left and Right have the same numbers as EarSide's LEFT_EAR and RIGHT_EAR, so a numeric cast
    /// keeps the side. Value 3, however, is Undefined here but BOTH_EARS in EarSide.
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
