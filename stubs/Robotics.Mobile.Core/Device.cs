// Stand-in for Robotics.Mobile.Core.Bluetooth.LE's Android device: a remote device with the name,
// service UUIDs and manufacturer data of its advertisement (the scan record's AD structures).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;

namespace Robotics.Mobile.Core.Bluetooth.LE
{
    public class Device : IDevice
    {
        private readonly BluetoothDevice NativeBluetoothDevice;
        private readonly List<Guid> AdvertisedServices = new List<Guid>();
        private readonly List<int> ManufacturerIds = new List<int>();
        private string LocalName;

        internal Device(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            NativeBluetoothDevice = device;
            Rssi = rssi;
            Parse(scanRecord ?? new byte[0]);
        }

        /// <summary>A connected peripheral, known by the services it holds.</summary>
        internal Device(BluetoothDevice device, List<Guid> wanted)
        {
            NativeBluetoothDevice = device;
            IsConnectedPeripheral = true;
            State = DeviceState.Connected;
            var uuids = device.GetUuids()?.Select(u => Guid.Parse(u.ToString())) ?? Enumerable.Empty<Guid>();
            AdvertisedServices.AddRange(uuids.Where(wanted.Contains));
        }

        // The id is made from the address, as the library does.
        public Guid ID => new Guid(Enumerable.Repeat((byte)0, 10).Concat(NativeBluetoothDevice.Address.Split(':').Select(b => Convert.ToByte(b, 16))).ToArray());
        public string Name => NativeBluetoothDevice.Name ?? LocalName;
        public int Rssi { get; }
        public object NativeDevice => NativeBluetoothDevice;
        public DeviceState State { get; }
        public IList<IService> Services { get; } = new List<IService>();
        public bool IsConnectedPeripheral { get; }
        public Guid? ServiceUuid => AdvertisedServices.Count > 0 ? AdvertisedServices[0] : (Guid?)null;

        /// <summary>
        /// Empty in this stub, so no GATT request is made and Services stays empty; the library's
        /// Android device asks its connected GATT server to discover services here.
        /// </summary>
        public void DiscoverServices()
        {
        }

        public bool IsLocalName(string name) => name != null && (LocalName == name || NativeBluetoothDevice.Name == name);

        public bool IsManufacturer(int manufacturerId) => ManufacturerIds.Contains(manufacturerId);

        private void Parse(byte[] record)
        {
            for (int i = 0; i + 1 < record.Length && record[i] > 0; i += record[i] + 1)
            {
                int length = record[i] - 1, type = record[i + 1], start = i + 2;
                if (start + length > record.Length)
                    break;
                var data = record.Skip(start).Take(length).ToArray();
                switch (type)
                {
                    case 0x02:
                    case 0x03:
                        for (int j = 0; j + 1 < data.Length; j += 2)
                            AdvertisedServices.Add(new Guid($"0000{data[j + 1]:x2}{data[j]:x2}-0000-1000-8000-00805f9b34fb"));
                        break;
                    case 0x06:
                    case 0x07:
                        for (int j = 0; j + 15 < data.Length; j += 16)
                            AdvertisedServices.Add(new Guid(string.Concat(data.Skip(j).Take(16).Reverse().Select(b => b.ToString("x2"))).Insert(20, "-").Insert(16, "-").Insert(12, "-").Insert(8, "-")));
                        break;
                    case 0x08:
                    case 0x09:
                        LocalName = Encoding.UTF8.GetString(data);
                        break;
                    case 0xFF:
                        if (data.Length >= 2)
                            ManufacturerIds.Add(data[0] | data[1] << 8);
                        break;
                }
            }
        }
    }
}
