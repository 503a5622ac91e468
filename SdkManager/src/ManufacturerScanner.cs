/*
 * Runs BLE scans filtered by every registered manufacturer's service UUIDs and reports each
 * discovered device that some manufacturer owns. Start subscribes to the adapter and begins
 * scanning under a lock. Stop unsubscribes at once and then stops the adapter on a background
 * task. A generation counter, raised by each Start, lets a pending stop see that a newer scan has
 * begun and leave it running. OnStateChanged fires only when the state actually changes.
 */
namespace SdkManager
{
    using Robotics.Mobile.Core.Bluetooth.LE;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Allows access to search the manufacturers
    /// </summary>
    public abstract class ManufacturerScanner
    {
        private readonly IAdapter Adapter;

        private bool StopOnFirst;

        private ManufacturerScannerState _State;

        private readonly object ScanLock = new object();

        /// <summary>
        /// Raised by every started scan. A stop task compares it with the value captured when that
        /// stop was requested.
        /// </summary>
        private int ScanGeneration;

        protected ManufacturerScanner(IAdapter bleAdapter)
        {
            Adapter = bleAdapter;
            // An adapter timeout is handled like a call to Stop. This handler is never removed, so
            // it stays attached for the adapter's lifetime.
            Adapter.ScanTimeoutElapsed += (sender, e) =>
            {
                this.SdkLog("Bluetooth scan timeout elapsed");

                Stop();
            };
        }

        /// <summary>
        /// Occurs when [on device discovered].
        /// </summary>
        public event Action<Manufacturer, BleDevice> OnDeviceDiscovered;

        public event Action<Manufacturer> OnDeviceDisappeared;

        /// <summary>
        /// Occurs when [on stopped scanning].
        /// </summary>
        public event Action OnStoppedScanning;

        /// <summary>
        /// Occurs when [on start scanning].
        /// </summary>
        public event Action OnStartScanning;

        /// <summary>
        /// Occurs when [on state changed].
        /// </summary>
        public event Action<ManufacturerScannerState> OnStateChanged;

        private void Adapter_DeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            // Any discovery event moves the state to Scanning, even one that is ignored below.
            State = ManufacturerScannerState.Scanning;

            var nativeDevice = e?.Device;

            var dump = nativeDevice?.NativeDevice?.ToString();

            // Devices whose native object is null or prints as blank are dropped.
            if (string.IsNullOrWhiteSpace(dump))
                return;

            var bleDevice = BleDevice.From(nativeDevice);
            this.SdkLog($"[Medical - FRS001] Native Device: {e.Device.NativeDevice} State: {e.Device.State} Name: {e.Device.Name} ID: {e.Device.ID} Manufacturer: {bleDevice.Manufacturer}");

            var manufacturerAdvertising = bleDevice.Manufacturer;

            // Devices that no registered manufacturer owns are not reported.
            if (manufacturerAdvertising == null)
                return;

            OnDeviceDiscovered?.Invoke(manufacturerAdvertising, bleDevice);

            // With stopOnFirst set, the first owned device ends the scan.
            if (StopOnFirst)
                Stop();
        }

        public ManufacturerScannerState State
        {
            get
            {
                return _State;
            }
            set
            {
                if (value == _State)
                    return;

                _State = value;
                OnStateChanged?.Invoke(_State);
            }
        }

        public abstract MfiPairingConfiguration MfiConfiguration { get; }

        public System.Collections.Generic.List<BleDevice> MfiConnectedDevices
        {
            get
            {
                var registeredServiceUuids = Manufacturer.GetRegisteredServiceUuids();

                var connectedMfis = Adapter.GetConnectedMfiPeripherals(registeredServiceUuids);

                // Returns null, not an empty list, when no connected MFi peripheral is found.
                // Unowned peripherals are filtered out afterwards, so the returned list can still
                // be empty.
                if (connectedMfis == null || connectedMfis.Any() == false)
                    return null;

                return connectedMfis.Select(device => BleDevice.From(device)).Where(bleDevice => bleDevice.Manufacturer != null).ToList();
            }
        }

        public void Start(bool stopOnFirst = false)
        {
            lock (ScanLock)
            {
                // A stop still waiting for its background task is finished here, so the adapter
                // is free for this scan and the pending task leaves the new scan running.
                if (State == ManufacturerScannerState.StoppingScan)
                    Adapter.StopScanningForDevices();

                // When the adapter is already scanning, Start does nothing: no subscription, no
                // state change and no OnStartScanning.
                if (Adapter.IsScanning)
                {
                    this.SdkLog("[ManufacturerScanner] Already scanning: not started");
                    return;
                }

                ScanGeneration++;

                // Subscribed only after the already-scanning check, so a rejected Start does not
                // add a second handler.
                Adapter.DeviceDiscovered += Adapter_DeviceDiscovered;

                StopOnFirst = stopOnFirst;

                State = ManufacturerScannerState.StartingScan;

                var registeredServiceUuids = Manufacturer.GetRegisteredServiceUuids();

                Adapter.StartScanningForDevices(registeredServiceUuids);
            }

            this.SdkLog("adapter.StartScanningForDevices()");
            OnStartScanning?.Invoke();
        }

        public void Stop()
        {
            // Unsubscribed at once, so devices discovered before the background stop runs are not
            // reported.
            Adapter.DeviceDiscovered -= Adapter_DeviceDiscovered;

            StopOnFirst = false;

            int generation;
            lock (ScanLock)
            {
                // State and generation are set and read together under the lock, so any Start that
                // runs afterwards moves the generation past the captured value.
                State = ManufacturerScannerState.StoppingScan;
                generation = ScanGeneration;
            }

            // Task.Start queues the work on the current scheduler, so Stop returns before the
            // adapter has stopped.
            new Task(() =>
            {
                this.SdkLog("Stopping the scan");

                lock (ScanLock)
                {
                    // For example, Stop captures 3 and then Start raises the counter to 4. This
                    // task then returns without stopping the new scan or raising
                    // OnStoppedScanning.
                    if (generation != ScanGeneration)
                        return;

                    Adapter.StopScanningForDevices();

                    State = ManufacturerScannerState.ScanningStopped;
                }

                // Raised outside the lock, and only for a stop that no newer scan has replaced.
                OnStoppedScanning?.Invoke();
            }).Start();
        }
    }
}
