/*
 * Turns a Plugin.BLE device into the Android BluetoothDevice behind it, either to start pairing or
 * to check whether it is already bonded. Both methods overwrite one shared field with the last
 * device passed.
 */
using Android.Bluetooth;
using BluetoothLE.Core.BusinessLayer.Communication;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Droid.ApplicationLayer.Communication
{
    public class AndroidBleAdapter : IAndroidBleAdapter
    {
        private BluetoothDevice _bluetoothdevice;

        /// <summary>
        /// Method responsible for connect a bluetooth device with the application
        /// </summary>
        /// <param name="hi">BLE IDevice</param>
        public void CreateBond(IDevice hi)
        {
            _bluetoothdevice = (BluetoothDevice)hi.NativeDevice;
            // Bonding is asynchronous on Android. Completion arrives later through bond-state
            // broadcasts.
            _bluetoothdevice.CreateBond();
        }

        public bool IsBleDeviceBonded(IDevice hi)
        {
            _bluetoothdevice = (BluetoothDevice)hi.NativeDevice;
            return Bond.Bonded == _bluetoothdevice.BondState;
        }
    }
}
