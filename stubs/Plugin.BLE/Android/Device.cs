// Stand-in for Plugin.BLE's Android device: wraps a BluetoothDevice, parses its advertisement into
// records, and runs the GATT client one request at a time (as Android requires), turning the
// BluetoothGattCallback answers into the results of the awaited calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE.Android
{
    public class Device : IDevice
    {
        internal static readonly Guid ClientConfigurationUuid = new Guid("00002902-0000-1000-8000-00805f9b34fb");

        readonly Adapter adapter;
        readonly BluetoothDevice native;
        readonly SemaphoreSlim requests = new SemaphoreSlim(1, 1);
        readonly Dictionary<BluetoothGattCharacteristic, Characteristic> characteristics = new Dictionary<BluetoothGattCharacteristic, Characteristic>();
        BluetoothGatt gatt;
        TaskCompletionSource<bool> connecting;
        TaskCompletionSource<GattStatus> pending;
        IList<IService> services;
        bool disconnectRequested;

        internal Device(Adapter adapter, BluetoothDevice native)
        {
            this.adapter = adapter;
            this.native = native;
            var mac = native.Address.Replace(":", "");
            Id = Guid.Parse("00000000-0000-0000-0000-" + mac);
        }

        public Guid Id { get; }
        public string Name => native.Name;
        public int Rssi { get; private set; }
        public object NativeDevice => native;
        public DeviceState State { get; private set; } = DeviceState.Disconnected;
        public IList<AdvertisementRecord> AdvertisementRecords { get; private set; } = new List<AdvertisementRecord>();

        internal void Advertised(int rssi, byte[] record)
        {
            Rssi = rssi;
            AdvertisementRecords = ParseRecords(record ?? new byte[0]);
        }

        /// <summary>Length, type and data of each AD structure; a zero length ends the record.</summary>
        static IList<AdvertisementRecord> ParseRecords(byte[] record)
        {
            var records = new List<AdvertisementRecord>();
            for (int i = 0; i + 1 < record.Length && record[i] > 0; i += record[i] + 1)
            {
                var length = Math.Min(record[i] - 1, record.Length - i - 2);
                records.Add(new AdvertisementRecord((AdvertisementRecordType)record[i + 1], record.Skip(i + 2).Take(length).ToArray()));
            }
            return records;
        }

        internal async Task ConnectAsync(bool autoConnect, CancellationToken cancellationToken)
        {
            connecting = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            disconnectRequested = false;
            State = DeviceState.Connecting;
            gatt = native.ConnectGatt(global::Android.App.Application.Context, autoConnect, new GattCallback(this));
            using (cancellationToken.Register(() => connecting.TrySetCanceled()))
            {
                try
                {
                    await connecting.Task;
                }
                catch (TaskCanceledException)
                {
                    Close();
                    throw;
                }
            }
        }

        internal Task DisconnectAsync()
        {
            if (gatt == null)
                return Task.CompletedTask;
            disconnectRequested = true;
            if (State == DeviceState.Connected)
                gatt.Disconnect();
            else
                Close();
            return Task.CompletedTask;
        }

        void Close()
        {
            gatt?.Close();
            gatt = null;
            services = null;
            State = DeviceState.Disconnected;
        }

        void ConnectionStateChanged(GattStatus status, ProfileState newState)
        {
            if (newState == ProfileState.Connected)
            {
                State = DeviceState.Connected;
                connecting?.TrySetResult(true);
                adapter.RaiseConnected(this);
                return;
            }
            var wasConnected = State == DeviceState.Connected;
            Close();
            pending?.TrySetResult(GattStatus.Failure);
            if (connecting != null && connecting.TrySetException(new DeviceConnectionException(Id, Name, $"Connection failed with status {(int)status}")))
                return;
            if (disconnectRequested || !wasConnected)
                adapter.RaiseDisconnected(this);
            else
                adapter.RaiseConnectionLost(this);
        }

        /// <summary>One GATT request at a time: starts it (on the given client, else the current one) and waits for its callback's status.</summary>
        internal async Task<GattStatus> Request(Func<BluetoothGatt, bool> start, BluetoothGatt on = null)
        {
            await requests.WaitAsync();
            try
            {
                var g = on ?? gatt;
                if (g == null || State != DeviceState.Connected)
                    throw new InvalidOperationException("The device is not connected");
                pending = new TaskCompletionSource<GattStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (!start(g))
                    return GattStatus.Failure;
                return await pending.Task;
            }
            finally
            {
                pending = null;
                requests.Release();
            }
        }

        public async Task<IList<IService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (services != null)
                return services;
            var status = await Request(g => g.DiscoverServices());
            if (status != GattStatus.Success)
                throw new Exception($"Service discovery failed with status {(int)status}");
            lock (characteristics)
                characteristics.Clear();
            services = gatt.Services.Select(s => (IService)new Service(this, s)).ToList();
            return services;
        }

        public async Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
            => (await GetServicesAsync(cancellationToken)).FirstOrDefault(s => s.Id == id);

        internal void Register(BluetoothGattCharacteristic native, Characteristic characteristic)
        {
            lock (characteristics)
                characteristics[native] = characteristic;
        }

        /// <summary>The GATT client of the current link, the one its services are discovered on.</summary>
        internal BluetoothGatt Gatt => gatt;

        public override string ToString() => Name;

        sealed class GattCallback : BluetoothGattCallback
        {
            readonly Device device;

            public GattCallback(Device device) { this.device = device; }

            public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) => device.ConnectionStateChanged(status, newState);
            public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) => device.pending?.TrySetResult(status);
            public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) => device.pending?.TrySetResult(status);
            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) => device.pending?.TrySetResult(status);
            public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) => device.pending?.TrySetResult(status);

            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                Characteristic found;
                lock (device.characteristics)
                    device.characteristics.TryGetValue(characteristic, out found);
                found?.Changed();
            }
        }
    }
}
