// Stand-in for a BLE peripheral in range: a simulated hearing aid advertising a name, a service
// UUID and a manufacturer id; its native device is the Android device behind it (or its address).
using System;
using System.Collections.Generic;

namespace Robotics.Mobile.Core.Bluetooth.LE
{
    public class SimulatedDevice : IDevice
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public int Rssi { get; set; } = -60;
        public object NativeDevice { get; set; }
        public DeviceState State { get; set; }
        public IList<IService> Services { get; } = new List<IService>();
        public bool IsConnectedPeripheral { get; set; }
        public Guid? ServiceUuid { get; set; }
        public int? ManufacturerId { get; set; }

        public void DiscoverServices()
        {
        }

        public bool IsLocalName(string name) => Name != null && Name == name;

        public bool IsManufacturer(int manufacturerId) => ManufacturerId == manufacturerId;
    }
}
