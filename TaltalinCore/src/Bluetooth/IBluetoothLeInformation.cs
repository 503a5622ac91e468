/*
 * Public contract for reading the current Bluetooth LE state and whether BLE is available, and for
 * subscribing and unsubscribing handlers of state changes.
 */
using System;

namespace Taltalin.Core.Bluetooth
{
    public interface IBluetoothLeInformation
    {
        BluetoothLeState CurrentBluetoothLeState { get; }
        bool IsBleAvailable { get; }
        void RegisterBluetoothLeStateChanged(Action<BluetoothLeStateChangedArgs> action);
        void UnregisterAllBluetoothLeStateChanged();
        void UnregisterBluetoothLeStateChanged(Action<BluetoothLeStateChangedArgs> action);
    }
}
