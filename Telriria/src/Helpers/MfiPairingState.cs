/*
 * Pairing status: none, paired but not connected, or paired and connected.
 */
namespace Telriria.Helpers
{
    public enum MfiPairingState 
    {
        None,
        PairedNotConnected,
        PairedAndConnected
    }
}
