// Part of the Plugin.BLE stand-in, not of Plugin.BLE: puts a GATT model -- any IDevice, such as the
// project's own simulated hearing instrument -- in range of the Android stand-in's simulated radio,
// so the adapter finds, connects and talks to it as to a real peripheral. Each characteristic of
// the model becomes a readable, writable and notifying one; a write from the phone reaches the
// model's characteristic, and the model's value updates go out as notifications.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Host;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Android
{
    public static class SimulatedDevices
    {
        public static SimulatedPeripheral Add(IDevice model, string address, byte[] scanRecord)
        {
            var peripheral = new SimulatedPeripheral(address, model.Name) { ScanRecord = scanRecord, Rssi = model.Rssi };
            var characteristics = new Dictionary<Guid, ICharacteristic>();
            foreach (var service in model.GetServicesAsync().Result)
            {
                var simulated = peripheral.AddService(service.Id);
                foreach (var characteristic in service.GetCharacteristicsAsync().Result)
                {
                    var id = characteristic.Id;
                    simulated.Add(id, GattProperty.Read | GattProperty.Write | GattProperty.Notify, ValueOf(characteristic));
                    characteristics[id] = characteristic;
                    characteristic.ValueUpdated += (sender, e) => peripheral.Notify(id, e.Characteristic.Value);
                }
            }
            peripheral.Written += (remote, value) => characteristics[remote.Uuid].WriteAsync(value);
            return SimulatedBluetooth.Add(peripheral);
        }

        static byte[] ValueOf(ICharacteristic characteristic)
        {
            try
            {
                return characteristic.Value;
            }
            catch (NullReferenceException)
            {
                // A model characteristic that was never written holds no value yet.
                return new byte[0];
            }
        }
    }
}
