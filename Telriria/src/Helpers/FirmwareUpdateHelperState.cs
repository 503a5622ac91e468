/*
 * Firmware update states: applying and updated for the left then the right side, completion, and
 * six error kinds.
 */
namespace Telriria.Helpers
{
    public enum FirmwareUpdateHelperState{
        Default,
        ApplyingFirmwareLeft,
        UpdatedFirmwareLeft,
        ApplyingFirmwareRight,
        UpdatedFirmwareRight,
        Completed,
        ErrorBluetoothOff,
        ErrorDisconnected,
        ErrorGenericRetry,
        ErrorRollback,
        ErrorRecovery,
        ErrorReboot,
    }
}
