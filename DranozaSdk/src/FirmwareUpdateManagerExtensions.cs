/*
 * Converts the toolkit's firmware-update model types into the shared SdkManager.FirmwareUpdate
 * types. There is one extension overload per source type, and the compiler picks the overload from
 * the static type of the receiver. Enum overloads match each member by name and send anything else
 * to a fallback value. Composite values such as progress and recovery info are rebuilt by calling
 * the enum overloads on their fields. None of these methods holds state, so they can be called in
 * any order and from any caller.
 */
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
            // A value cast from an integer that is not a named member also reaches the default
            // branch, so it maps to None instead of throwing.
            switch (side)
            {
                case Model.HearingInstrumentSide.Left: return HearingAidSide.Left;
                case Model.HearingInstrumentSide.Right: return HearingAidSide.Right;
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
                case Model.FirmwareUpdateManagerState.Initialising: return FirmwareUpdateManagerState.Initialising;
                case Model.FirmwareUpdateManagerState.AwaitingRecovery: return FirmwareUpdateManagerState.AwaitingRecovery;
                case Model.FirmwareUpdateManagerState.Idle: return FirmwareUpdateManagerState.Idle;
                case Model.FirmwareUpdateManagerState.ApplyingFirmwareUpdate: return FirmwareUpdateManagerState.ApplyingFirmwareUpdate;
                // An unrecognised state therefore never reads as Idle or as an update in progress;
                // callers must handle Unknown on its own.
                default: return FirmwareUpdateManagerState.Unknown;
            }
        }

        /// <summary>
        /// Builds a new progress object on every call and does not update an existing one.
        /// </summary>
        internal static FirmwareUpdateProgress ToSdkManagerModel(this Model.FirmwareUpdateProgress progress)
        {
            // Only the phase goes through a mapping, where unlisted phases become None. The
            // percentage and estimated time are passed through unchanged with no range check, so
            // consumers see exactly what the toolkit reported.
            return new FirmwareUpdateProgress(progress.Phase.ToSdkManagerModel(), progress.PercentageCompleted, progress.EstimatedTimeToComplete);
        }

        /// <summary>
        /// Unlisted phases become None.
        /// </summary>
        internal static FirmwareUpdateManagerFirmwareUpdatePhase ToSdkManagerModel(this Model.FirmwareUpdateManagerFirmwareUpdatePhase phase)
        {
            switch (phase)
            {
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Idle: return FirmwareUpdateManagerFirmwareUpdatePhase.Idle;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.Initialising: return FirmwareUpdateManagerFirmwareUpdatePhase.Initialising;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToDFUMode: return FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToDFUMode;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.WritingCertificate: return FirmwareUpdateManagerFirmwareUpdatePhase.WritingCertificate;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.WritingChunks: return FirmwareUpdateManagerFirmwareUpdatePhase.WritingChunks;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.CompletingUpdate: return FirmwareUpdateManagerFirmwareUpdatePhase.CompletingUpdate;
                case Model.FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToNormalMode: return FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToNormalMode;
                // None is kept distinct from Idle, so an unmapped phase cannot be mistaken for a
                // finished or inactive update.
                default: return FirmwareUpdateManagerFirmwareUpdatePhase.None;
            }
        }

        /// <summary>
        /// Absence of recovery info stays null instead of a default struct.
        /// </summary>
        internal static FirmwareUpdateRecoveryInfo? ToSdkManagerModel(this Model.FirmwareUpdateRecoveryInfo? infoNullable)
        {
            // HasValue is checked first because reading Value on an empty nullable throws
            // InvalidOperationException.
            if (!infoNullable.HasValue)
            {
                return null;
            }

            Model.FirmwareUpdateRecoveryInfo info = infoNullable.Value;
            // Because info is the non-nullable struct, overload resolution picks the plain
            // FirmwareUpdateRecoveryInfo overload below rather than this method, so there is no
            // recursion. The result then converts implicitly to the nullable return type.
            return info.ToSdkManagerModel();
        }

        internal static FirmwareUpdateRecoveryInfo ToSdkManagerModel(this Model.FirmwareUpdateRecoveryInfo info)
        {
            // The side goes through the side mapping, so any side other than left or right arrives
            // as None. HIID and the two flags are copied exactly as the toolkit reports them.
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
                case Model.FirmwareUpdateManagerHIMode.HIFoundInDFUMode: return FirmwareUpdateManagerHIMode.HIFoundInDFUMode;
                case Model.FirmwareUpdateManagerHIMode.HIFoundInNormalMode: return FirmwareUpdateManagerHIMode.HIFoundInNormalMode;
                // HINotFound keeps its own value and is not folded into the fallback, so callers
                // can tell a missing instrument from a mode that could not be recognised.
                case Model.FirmwareUpdateManagerHIMode.HINotFound: return FirmwareUpdateManagerHIMode.HINotFound;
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
                // Each failure reason keeps its own value instead of collapsing into one generic
                // failure. Callers can therefore branch on, for example, FailedTimeout versus
                // FailedHIDisconnected.
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.NotIdle:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.NotIdle;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongArgument:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongArgument;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidOperation:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidOperation;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidState:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidState;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongRFUPackage:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongRFUPackage;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedBluetoothOff:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedBluetoothOff;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedTrustedBondEstablishment:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedTrustedBondEstablishment;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedCertificateError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedCertificateError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedChunkError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedChunkError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUpdateCompleteError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUpdateCompleteError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedRebootError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedRebootError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUnexpectedError:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUnexpectedError;
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedTimeout:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedTimeout;
                // Ok is a named member like the failures. Only values missing from this list end
                // up as None, so None never means success.
                case Model.FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok;
                default:
                    return FirmwareUpdateManagerFirmwareUpdateIdleStatus.None;
            }
        }
    }
}
