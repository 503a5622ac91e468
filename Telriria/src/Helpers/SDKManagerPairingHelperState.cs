/*
 * Pairing workflow states in two phases: scanning for and choosing a manufacturer, with MFi and
 * non-MFi branches, then scanning, pairing and connecting a hearing system, with per-side,
 * failure, charging and MFi outcomes.
 */
namespace Telriria.Helpers
{
    public enum SDKManagerPairingHelperState {
        /// <summary>
        /// Idle is the zero value, so an unset field of this type reads as Idle.
        /// </summary>
        Idle,
        ManufacturerScanningStarted,
        ManufacturerScanningStopped,
        ManufacturerScanningTimedOut,
        ManufacturerSelectedMFiNotPaired,
        ManufacturerSelectedMFiPaired,
        ManufacturerSelectedNotMFi,
        HearingSystemScanStarted,
        HearingSystemScanStopped,
        HearingSystemPairingInProgress,
        HearingSystemPairingWaitingForBoot,
        HearingSystemPairingCompleted,
        HearingSystemPairingFailed,
        HearingSystemPairingForgotten,
        HearingSystemConnecting,
        HearingSystemConnectedLeft,
        HearingSystemConnectedRight,
        HearingSystemConnected,
        HearingSystemDisconnected,
        HearingSystemConnectionFailed,
        HearingSystemConnectedWhileCharging,
        HearingSystemUnusable,
        HearingSystemFailedFirmwareUnsupported,
        HearingSystemPairingWaitingForMfi,
        HearingSystemPairingMfiConnected,
        HearingSystemPairingMfiNotConnected
    }
}
