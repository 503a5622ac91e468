/*
 * Reconnection states: pairing and Bluetooth preconditions, connection progress and outcomes,
 * charging, and DFU restart phases.
 */
namespace Telriria.Helpers
{
    public enum ReconnectionHelperState
    {
        NoPairedHearingSystem,
        BluetoothNotEnabled,
        NotConnected,
        Connecting,
        Connected,
        Failed,
        Forbidden,
        ConnectedWhileCharging,
        Unusable,
        PairedBeforeDFURestart,
        PairedAfterDFURestart,
        DisconnectedFromCharger
    }
}
