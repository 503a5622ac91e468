/*
 * Android-only bond handling: it starts a bond with a device and checks whether that device is
 * already bonded.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IAndroidBleAdapter
    {
        void CreateBond(IDevice hi);
        bool IsBleDeviceBonded(IDevice hi);
    }
}
