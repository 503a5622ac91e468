/*
 * Wraps a BLE library device and records, when the wrapper is created, which registered
 * manufacturer owns it and its MFi state. Each pass-through member accepts a null wrapped device
 * and returns a default value instead.
 */
namespace SdkManager
{
    using Robotics.Mobile.Core.Bluetooth.LE;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Device that hold a state MFI. Wrapper for IDevice
    /// </summary>
    public class BleDevice
    {
        private readonly IDevice Device;

        private BleDevice(IDevice device)
        {
            Device = device;
        }

        public static BleDevice From(IDevice device)
        {
            var bleDevice = new BleDevice(device);
            // The first registered manufacturer whose OwnDevice accepts the device wins; if none
            // does, the result is null.
            bleDevice.Manufacturer = Manufacturer.GetManufacturer(bleDevice);
            // With no owning manufacturer the state is NoMfi (0).
            bleDevice.MfiState = bleDevice.Manufacturer?.GetMfiState(bleDevice) ?? MfiState.NoMfi;

            return bleDevice;
        }

        /// <summary>
        /// A null device gives Guid.Empty here, an RSSI of 0, and the zero value of DeviceState.
        /// </summary>
        public Guid ID => Device?.ID ?? default(Guid);
        public string Name => Device?.Name;
        public int Rssi => Device?.Rssi ?? 0;

        public object NativeDevice => Device?.NativeDevice;

        public DeviceState State => Device?.State ?? default(DeviceState);

        public IList< IService> Services => Device?.Services;

        /// <summary>
        /// Manufacturer.GetMfiState reports MfiPaired when this is true.
        /// </summary>
        internal bool IsConnectedPeripheral => Device != null && Device.IsConnectedPeripheral;
        public MfiState MfiState { get; private set; }

        public Guid? ServiceUuid => Device?.ServiceUuid;

        public Manufacturer Manufacturer { get; private set; }

        public void DiscoverServices()
        {
            Device?.DiscoverServices();
        }

        public bool IsLocalName(string name)
        {
            return Device != null && Device.IsLocalName(name);
        }

        public bool IsManufacturer(int manufacturerId)
        {
            return Device != null && Device.IsManufacturer(manufacturerId);
        }
    }
}
