// Stand-in for Robotics.Mobile.Core.Bluetooth.LE's device types: a found BLE peripheral, its state
// and its services, with the members the project calls.
using System;
using System.Collections.Generic;

namespace Robotics.Mobile.Core.Bluetooth.LE
{
    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Limited
    }

    public interface IService
    {
        Guid ID { get; }
    }

    public interface IDevice
    {
        Guid ID { get; }
        string Name { get; }
        int Rssi { get; }
        object NativeDevice { get; }
        DeviceState State { get; }
        IList<IService> Services { get; }
        bool IsConnectedPeripheral { get; }
        Guid? ServiceUuid { get; }
        void DiscoverServices();
        bool IsLocalName(string name);
        bool IsManufacturer(int manufacturerId);
    }

    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public IDevice Device { get; set; }
    }
}
