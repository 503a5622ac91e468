/*
 * Firmware recovery states: idle, checking, update outcomes, and status-check failure or retry.
 */
namespace Telriria.Helpers
{
    public enum FirmwareRecoveryHelperState{
        Default,
        Checking,
        FirmwareUpdated,
        FirmwarePartiallyUpdated,
        FirmwareUpdateFailed,
        FirmwareUpdateRetry,
        StatusCheckFailed,
        StatusCheckRetry
    }
}
