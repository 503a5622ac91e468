using SdkManager.FirmwareUpdate;

namespace Dranoza.Sdk
{
    internal static class FirmwareUpdateManagerExtensions
    {
        /// <summary>
        /// Any side other than left or right maps to None.
        /// </summary>
        internal static HearingAidSide ToSdkManagerModel(this Model.HearingInstrumentSide side)
        {
            switch (side)
            {
                case Model.HearingInstrumentSide.left: return HearingAidSide.Left;
                case Model.HearingInstrumentSide.right: return HearingAidSide.Right;
                default: return HearingAidSide.None;
            }
        }

        /// <summary>
        /// Unlisted toolkit states become Unknown rather than throwing.
        /// </summary>
        internal static FirmwareUpdateManagerState ToSdkManagerModel(this Model.FirmwareUpdateManagerState state)
        {
            switch (state)
            {
                case Model.FirmwareUpdateManagerState.UsingHIServices: return FirmwareUpdateManagerState.UsingHIServices;
                case Model.FirmwareUpdateManagerState.FirmwareUpdateOngoing: return FirmwareUpdateManagerState.FirmwareUpdateOngoing;
                case Model.FirmwareUpdateManagerState.Idle: return FirmwareUpdateManagerState.Idle;
                case Model.FirmwareUpdateManagerState.NotInitialized: return FirmwareUpdateManagerState.NotInitialized;
                default: return FirmwareUpdateManagerState.Unknown;
            }
        }

        internal static FirmwareUpdateProgress ToSdkManagerModel(this Model.FirmwareUpdateProgress progress)
        {
            return new FirmwareUpdateProgress(progress.Phase.ToSdkManagerModel(), progress.PercentageCompleted, progress.EstimatedTimeToComplete);
        }

        /// <summary>
        /// Unlisted phases become None, which differs from the explicit Unknown mapping.
        /// </summary>
        internal static FirmwareUpdateManagerFirmwareUpdatePhase ToSdkManagerModel(this Model.FirmwareUpdateManagerFirmwareUpdatePhase phase)
        {
            switch (phase)
            {
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Unknown: return FirmwareUpdateManagerFirmwareUpdatePhase.Unknown;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Preparing: return FirmwareUpdateManagerFirmwareUpdatePhase.Preparing;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Starting: return FirmwareUpdateManagerFirmwareUpdatePhase.Starting;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Transferring: return FirmwareUpdateManagerFirmwareUpdatePhase.Transferring;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Stopping: return FirmwareUpdateManagerFirmwareUpdatePhase.Stopping;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Finishing: return FirmwareUpdateManagerFirmwareUpdatePhase.Finishing;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Resetting: return FirmwareUpdateManagerFirmwareUpdatePhase.Resetting;
                default: return FirmwareUpdateManagerFirmwareUpdatePhase.None;
            }
        }

        /// <summary>
        /// Absence of recovery info stays null instead of a default struct.
        /// </summary>
        internal static FirmwareUpdateRecoveryInfo? ToSdkManagerModel(this Model.FirmwareUpdateRecoveryInfo? infoNullable)
        {
            if (!infoNullable.HasValue)
            {
                return null;
            }

            Model.FirmwareUpdateRecoveryInfo info = infoNullable.Value;
            return info.ToSdkManagerModel();
        }

        internal static FirmwareUpdateRecoveryInfo ToSdkManagerModel(this Model.FirmwareUpdateRecoveryInfo info)
        {
            return new FirmwareUpdateRecoveryInfo(info.Side.ToSdkManagerModel(), info.HIID, info.IsInDFUMode, info.CriticalChangesMade);
        }

        /// <summary>
        /// Unlisted modes are treated as normal with UnknownAssumedNormal, so callers can tell they
        /// were not confirmed.
        /// </summary>
        internal static FirmwareUpdateManagerHIMode ToSdkManagerModel(this Model.FirmwareUpdateManagerHIMode mode)
        {
            switch (mode)
            {
                case Model.FirmwareUpdateManagerHIMode.DFU: return FirmwareUpdateManagerHIMode.DFU;
                case Model.FirmwareUpdateManagerHIMode.Recovery: return FirmwareUpdateManagerHIMode.Recovery;
                case Model.FirmwareUpdateManagerHIMode.Normal: return FirmwareUpdateManagerHIMode.Normal;
                default: return FirmwareUpdateManagerHIMode.UnknownAssumedNormal;
            }
        }

        /// <summary>
        /// Each toolkit idle status maps by name; anything new falls to None, so new toolkit values
        /// must be added here to be seen.
        /// </summary>
        internal static FirmwareUpdateManagerFirmwareUpdateIdleStatus ToSdkManagerModel(this Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus status)
        {
            switch (status)
            {
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.CompletedSuccessfully:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.CompletedSuccessfully;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.CompletedUnknown:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.CompletedUnknown;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.CriticalError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.CriticalError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorImageVerificationFailed:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorImageVerificationFailed;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorTimeout:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorTimeout;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorLinkLoss:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorLinkLoss;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorDisabledBluetooth:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorDisabledBluetooth;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCannotWriteToDebugPort:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCannotWriteToDebugPort;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCannotWriteToDebugPortRecovery:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCannotWriteToDebugPortRecovery;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.RecoveryRequired:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.RecoveryRequired;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.WaitingForIncomingConnection:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.WaitingForIncomingConnection;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.Error:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.Error;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorLowBattery:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorLowBattery;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorUnsupportedFirmware:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorUnsupportedFirmware;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCanceled:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorCanceled;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorNotAllowed:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.ErrorNotAllowed;
                default:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.None;
            }
        }
    }
}
