using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BLE;

namespace Tests.BLE
{
    // Test helper: a BLE device held in memory. Characteristics keep their value; Written lets a
    // test play the hearing instrument's side of a write.
    class InMemoryDevice : IBLEDevice
    {
        public event DeviceStateChanged OnDeviceStateChanged;
        public event RSSINotify OnRSSIReceived;
        public event DeviceBondStateChanged OnDeviceBondStateChanged;
        public event DeviceNameChanged OnDeviceNameChanged;

        public string Name { get { return "HI"; } }
        public Guid UUID { get; } = Guid.NewGuid();
        public uint MTU { get; private set; } = 23;
        public BLEDeviceState State { get; private set; } = BLEDeviceState.Connected;
        public BLEBondState BondedState { get { return BLEBondState.Bonded; } }
        public List<IBLEService> Services { get; } = new List<IBLEService>();

        public InMemoryCharacteristic Add(Guid service, Guid uuid, params byte[] value)
        {
            var s = (InMemoryService) Services.FirstOrDefault(x => x.UUID == service);
            if (s == null)
                Services.Add(s = new InMemoryService(this, service));
            var c = new InMemoryCharacteristic(s, uuid, value);
            s.Characteristics.Add(c);
            return c;
        }

        public InMemoryCharacteristic this[Guid uuid] {
            get { return (InMemoryCharacteristic) Services.SelectMany(s => s.Characteristics).First(c => c.UUID == uuid); }
        }

        public void DropLink()
        {
            State = BLEDeviceState.Disconnected;
            OnDeviceStateChanged?.Invoke(this);
        }

        public Task<BLEDeviceState> Connect(int timeOut = -1, bool autoConnect = true)
        {
            State = BLEDeviceState.Connected;
            OnDeviceStateChanged?.Invoke(this);
            return Task.FromResult(State);
        }

        public Task<BLEDeviceState> Disconnect()
        {
            if (State == BLEDeviceState.Connected)
                DropLink();
            return Task.FromResult(State);
        }

        public Task<List<IBLEService>> DiscoverServices(List<Guid> serviceUUIDs = null)
        {
            return Task.FromResult(Services.Where(s => serviceUUIDs == null || serviceUUIDs.Contains(s.UUID)).ToList());
        }

        public Task<BLEBondState> CreateBond() { return Task.FromResult(BondedState); }

        public Task<uint> RequestMTU(uint request)
        {
            MTU = request;
            return Task.FromResult(request);
        }
    }

    class InMemoryService : IBLEService
    {
        public InMemoryService(IBLEDevice device, Guid uuid) { Device = device; UUID = uuid; }
        public Guid UUID { get; }
        public string Name { get { return UUID.ToString(); } }
        public IBLEDevice Device { get; }
        public List<IBLECharacteristics> Characteristics { get; } = new List<IBLECharacteristics>();

        public Task<List<IBLECharacteristics>> DiscoverCharacteristics(List<Guid> characteristicsUUID = null)
        {
            return Task.FromResult(Characteristics.Where(c => characteristicsUUID == null || characteristicsUUID.Contains(c.UUID)).ToList());
        }
    }

    class InMemoryCharacteristic : IBLECharacteristics
    {
        public InMemoryCharacteristic(IBLEService service, Guid uuid, byte[] value) { Service = service; UUID = uuid; Data = value; }
        public IBLEService Service { get; }
        public Guid UUID { get; }
        public string Name { get { return UUID.ToString(); } }
        public byte[] Data { get; set; }
        public BLEProperty Properties { get { return BLEProperty.Read | BLEProperty.Write | BLEProperty.Notify; } }
        public List<IBLEDescriptor> Descriptors { get; } = new List<IBLEDescriptor>();
        public event CharacteristicChanged OnCharacteristicChanged;
        public Action<byte[]> Written;

        public void Notify(byte[] value)
        {
            Data = value;
            OnCharacteristicChanged?.Invoke(this);
        }

        public Task<BLEStatusCode> Write(byte[] data, bool reliable = false)
        {
            CheckLink();
            Data = data;
            Written?.Invoke(data);
            return Task.FromResult(BLEStatusCode.SUCCESS);
        }

        public Task<BLEStatusCode> Write(DataToWrite dateSource, bool reliable = false)
        {
            return Write(dateSource(), reliable);
        }

        public Task<BLEStatusCode> Read()
        {
            CheckLink();
            return Task.FromResult(BLEStatusCode.SUCCESS);
        }

        public Task<List<IBLEDescriptor>> DiscoverDescriptors() { return Task.FromResult(Descriptors); }

        private void CheckLink()
        {
            if (Service.Device.State != BLEDeviceState.Connected)
                throw new BLEDeviceDisconnectedException(Service.Device);
        }
    }

    static class ByteArrayExtensions
    {
        public static byte[] Concat(this byte[] a, byte[] b)
        {
            var r = new byte[a.Length + b.Length];
            a.CopyTo(r, 0);
            b.CopyTo(r, a.Length);
            return r;
        }
    }
}
