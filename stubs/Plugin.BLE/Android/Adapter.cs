// Stand-in for Plugin.BLE's Android adapter: scans with the Android LE scanner, keeps one Device per
// address, connects through BluetoothDevice.ConnectGatt and reports connections, disconnections
// and lost links as Plugin.BLE does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE.Android
{
    public class Adapter : IAdapter
    {
        readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        readonly List<IDevice> discovered = new List<IDevice>();
        CancellationTokenSource scanCancel;
        Callback scanCallback;

        public event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceEventArgs> DeviceConnected;
        public event EventHandler<DeviceEventArgs> DeviceDisconnected;
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        public event EventHandler ScanTimeoutElapsed;

        public bool IsScanning => scanCallback != null;
        public int ScanTimeout { get; set; } = 10000;
        public IList<IDevice> DiscoveredDevices { get { lock (discovered) return discovered.ToList(); } }
        public IList<IDevice> ConnectedDevices { get { lock (devices) return devices.Values.Where(d => d.State == DeviceState.Connected).Cast<IDevice>().ToList(); } }

        internal Device DeviceFor(BluetoothDevice native)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(native.Address, out var device))
                    devices[native.Address] = device = new Device(this, native);
                return device;
            }
        }

        /// <summary>
        /// Runs until the scan timeout, the token or StopScanningForDevicesAsync ends it. The project
        /// scans without a service filter; the device filter is applied.
        /// </summary>
        public async Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (IsScanning)
                return;
            var scanner = BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner;
            if (scanner == null)
                return;
            lock (discovered)
                discovered.Clear();
            scanCancel = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var token = scanCancel.Token;
            scanCallback = new Callback(this, deviceFilter);
            // The scan starts with the Android scanner's default settings and no scan filters, so
            // serviceUuids and allowDuplicatesKey are ignored here. Plugin.BLE instead turns the
            // service UUIDs into scan filters and applies its ScanMode.
            scanner.StartScan(scanCallback);
            try
            {
                await Task.Delay(ScanTimeout, token);
                ScanTimeoutElapsed?.Invoke(this, System.EventArgs.Empty);
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                StopScan(scanner);
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            scanCancel?.Cancel();
            StopScan(BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner);
            return Task.CompletedTask;
        }

        void StopScan(BluetoothLeScanner scanner)
        {
            var callback = scanCallback;
            scanCallback = null;
            if (callback != null)
                scanner?.StopScan(callback);
        }

        void Advertised(BluetoothDevice native, int rssi, byte[] record, Func<IDevice, bool> filter)
        {
            var device = DeviceFor(native);
            device.Advertised(rssi, record);
            if (filter != null && !filter(device))
                return;
            lock (discovered)
            {
                if (discovered.Contains(device))
                    return;
                discovered.Add(device);
            }
            DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = device });
        }

        public async Task ConnectToDeviceAsync(IDevice device, IConnectParameters connectParameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            if (device.State == DeviceState.Connected)
                return;
            await ((Device)device).ConnectAsync(connectParameters?.AutoConnect ?? false, cancellationToken);
        }

        /// <summary>A device of another kind (a model that is always connected) has no link to drop.</summary>
        public Task DisconnectDeviceAsync(IDevice device) => (device as Device)?.DisconnectAsync() ?? Task.CompletedTask;

        /// <summary>The Id of an Android device holds its address (Plugin.BLE's convention).</summary>
        public async Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, IConnectParameters connectParameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var bytes = deviceGuid.ToByteArray();
            var address = string.Join(":", bytes.Skip(10).Select(b => b.ToString("X2")));
            var adapter = BluetoothAdapter.DefaultAdapter ?? throw new DeviceConnectionException(deviceGuid, null, "Bluetooth is not available");
            var device = DeviceFor(adapter.GetRemoteDevice(address));
            await ConnectToDeviceAsync(device, connectParameters, cancellationToken);
            return device;
        }

        /// <summary>The devices connected over GATT and the bonded ones, with one of the services when given.</summary>
        public List<IDevice> GetSystemConnectedOrPairedDevices(Guid[] services = null)
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
                return new List<IDevice>();
            var manager = (BluetoothManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.BluetoothService);
            var natives = manager.GetDevicesMatchingConnectionStates(ProfileType.Gatt, new[] { (int)ProfileState.Connected })
                .Concat(adapter.BondedDevices)
                .Distinct();
            return natives
                .Where(d => services == null || (d.GetUuids() ?? new global::Android.OS.ParcelUuid[0]).Any(u => services.Any(s => string.Equals(u.ToString(), s.ToString(), StringComparison.OrdinalIgnoreCase))))
                .Select(d => (IDevice)DeviceFor(d)).ToList();
        }

        internal void RaiseConnected(Device device) => DeviceConnected?.Invoke(this, new DeviceEventArgs { Device = device });
        internal void RaiseDisconnected(Device device) => DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = device });
        internal void RaiseConnectionLost(Device device) => DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = device });

        sealed class Callback : ScanCallback
        {
            readonly Adapter adapter;
            readonly Func<IDevice, bool> filter;

            public Callback(Adapter adapter, Func<IDevice, bool> filter)
            {
                this.adapter = adapter;
                this.filter = filter;
            }

            public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
                => adapter.Advertised(result.Device, result.Rssi, result.ScanRecord?.GetBytes(), filter);
        }
    }
}
