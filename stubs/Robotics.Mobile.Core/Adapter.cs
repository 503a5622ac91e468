// Stand-in for Robotics.Mobile.Core.Bluetooth.LE's Android adapter: an LE scan through the Android
// adapter that reports each device it sees once, and ends after ScanTimeout. As on Android, the
// service UUIDs asked for filter nothing: the caller decides which devices it wants.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;

namespace Robotics.Mobile.Core.Bluetooth.LE
{
    public interface IAdapter
    {
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        event EventHandler ScanTimeoutElapsed;
        bool IsScanning { get; }
        void StartScanningForDevices(List<Guid> serviceUuids);
        void StopScanningForDevices();
        List<IDevice> GetConnectedMfiPeripherals(List<Guid> serviceUuids);
    }

    public class Adapter : IAdapter
    {
        public static IAdapter Current { get; } = new Adapter();

        public TimeSpan ScanTimeout { get; set; } = TimeSpan.FromSeconds(10);

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public event EventHandler ScanTimeoutElapsed;

        public bool IsScanning { get; private set; }

        private readonly object gate = new object();
        private Callback scan;
        private readonly HashSet<string> discovered = new HashSet<string>();
        private CancellationTokenSource timeout;

        /// <summary>
        /// Every device is reported, whatever the services asked for; without a radio that is on nothing is scanned.
        /// </summary>
        public void StartScanningForDevices(List<Guid> serviceUuids)
        {
            var scanner = BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner;
            if (scanner == null)
                return;
            CancellationToken token;
            lock (gate)
            {
                discovered.Clear();
                timeout = new CancellationTokenSource();
                token = timeout.Token;
                scan = new Callback(this);
                IsScanning = true;
            }
            scanner.StartScan(scan);
            Task.Delay(ScanTimeout, token).ContinueWith(t =>
            {
                if (t.IsCanceled)
                    return;
                StopScanningForDevices();
                ScanTimeoutElapsed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void StopScanningForDevices()
        {
            Callback stopped;
            lock (gate)
            {
                IsScanning = false;
                timeout?.Cancel();
                stopped = scan;
                scan = null;
            }
            if (stopped != null)
                BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner?.StopScan(stopped);
        }

        /// <summary>
        /// The devices this phone holds a GATT connection with that have one of the services.
        /// </summary>
        public List<IDevice> GetConnectedMfiPeripherals(List<Guid> serviceUuids)
        {
            var manager = Application.Context.GetSystemService(Context.BluetoothService) as BluetoothManager;
            var connected = manager?.GetDevicesMatchingConnectionStates(ProfileType.Gatt, new[] { (int)ProfileState.Connected });
            return (connected ?? new List<BluetoothDevice>())
                .Select(d => (IDevice)new Device(d, serviceUuids))
                .Where(d => d.ServiceUuid.HasValue)
                .ToList();
        }

        private void Found(ScanResult result, Callback from)
        {
            var device = new Device(result.Device, result.Rssi, result.ScanRecord?.GetBytes());
            lock (gate)
            {
                if (from != scan)
                    return;
                if (!discovered.Add(result.Device.Address))
                    return;
            }
            DeviceDiscovered?.Invoke(this, new DeviceDiscoveredEventArgs { Device = device });
        }

        private sealed class Callback : ScanCallback
        {
            private readonly Adapter Owner;
            public Callback(Adapter owner) { Owner = owner; }
            public override void OnScanResult(ScanCallbackType callbackType, ScanResult result) => Owner.Found(result, this);
        }
    }
}
