/*
 * Status values for Bluetooth connection progress and for location services.
 */
namespace BluetoothLE.Droid.ApplicationLayer.Uitilities
{
    public enum EnumConnectionStatus
    {
        DiscoveryFailed,
        Bonded,
        UnBonded,
        Connected
    }

    public enum LocationStatus
    {
        Unknown,
        On,
        Off
    }
}
