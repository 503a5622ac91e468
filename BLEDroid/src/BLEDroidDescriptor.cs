/*
 * Wraps one Android GATT descriptor, exposing its parent characteristic and its UUID; the raw
 * descriptor stays internal so the device can write to it when it toggles notifications.
 */
using Android.Bluetooth;
using System;

namespace BLE.Droid
{
    class BLEDroidDescriptor : IBLEDescriptor
    {
        BLEDroidCharacteristics owner;
        internal BluetoothGattDescriptor descriptor;
        internal BLEDroidDescriptor(BLEDroidCharacteristics owner, BluetoothGattDescriptor descriptor)
        {
            this.owner = owner;
            this.descriptor = descriptor;
        }
        public IBLECharacteristics Characteristic { get { return owner; } }
        public Guid UUID { get { return Guid.Parse(descriptor.Uuid.ToString()); } }
    }
}
