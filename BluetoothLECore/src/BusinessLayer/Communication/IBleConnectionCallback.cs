/*
 * Lets a listener receive the new EnumBleConnectionState when a connection changes.
 */
namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBleConnectionCallback
    {
        void ConnectionChanged(EnumBleConnectionState connectionState);
    }
}
