// Stand-in for Robotics.Mobile.Core.Bluetooth.LE's adapter: instead of a radio it scans the
// simulated hearing aids that Devices yields, reporting those that advertise a wanted service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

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
        public static IAdapter Current { get; set; } = new Adapter();

        /// <summary>
        /// The hearing aids in range; the Android stand-in's simulated hearing aids plug in here.
        /// </summary>
        public Func<IEnumerable<IDevice>> Devices { get; set; } = () => Enumerable.Empty<IDevice>();

        public TimeSpan ScanTimeout { get; set; } = TimeSpan.FromSeconds(10);

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public event EventHandler ScanTimeoutElapsed;

        public bool IsScanning { get; private set; }

        private int scan;

        public void StartScanningForDevices(List<Guid> serviceUuids)
        {
            IsScanning = true;
            var thisScan = ++scan;
            var wanted = serviceUuids?.ToList() ?? new List<Guid>();
            Task.Run(async () =>
            {
                foreach (var device in Devices().Where(d => !wanted.Any() || (d.ServiceUuid.HasValue && wanted.Contains(d.ServiceUuid.Value))).ToList())
                {
                    if (!IsScanning || thisScan != scan)
                        return;
                    DeviceDiscovered?.Invoke(this, new DeviceDiscoveredEventArgs { Device = device });
                }
                await Task.Delay(ScanTimeout);
                if (!IsScanning || thisScan != scan)
                    return;
                IsScanning = false;
                ScanTimeoutElapsed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void StopScanningForDevices()
        {
            IsScanning = false;
        }

        public List<IDevice> GetConnectedMfiPeripherals(List<Guid> serviceUuids)
        {
            return Devices().Where(d => d.IsConnectedPeripheral && d.ServiceUuid.HasValue && serviceUuids.Contains(d.ServiceUuid.Value)).ToList();
        }
    }
}
