/*
 * Scans over BLE for hearing aids that advertise either of two GN service GUIDs and reports each
 * pairable one as a GnHearingSystem through OnHearingSystemDiscovered. The constructor fetches the
 * BLE manager without waiting for it, so Start and Stop depend on that lookup having finished.
 * Start runs on a thread-pool task: it calls the subclass hook OnPreStart, then begins scanning
 * only if no scan is running and Bluetooth is on, clearing the per-scan lists first. Each
 * advertisement goes through the subclass decision OnHearingAidFound, and the result decides
 * whether the device is skipped, retried later, merged into an existing system or added as a new
 * one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BLE;
using Common;
using Model;
using SdkManager;
using IHearingSystem = SdkManager.IHearingSystem;

namespace Dranoza.Sdk
{
    public abstract class BaseGnHearingDeviceScanner : IHearingDeviceScanner
    {
        /// <summary>
        /// Stops Start from opening a second scan; it is set only after StartScanning returns
        /// inside the background task, and Stop clears it.
        /// </summary>
        private bool IsScanning = false;
        /// <summary>
        /// Stays null until Initialize's await completes, and Start and Stop dereference it, so it
        /// must be resolved before either is called.
        /// </summary>
        protected IBLEManager BLEManager = null;

        /// <summary>
        /// Runs on the background task before the BLE state is read, so any change it makes to the
        /// manager state is visible to the scan check that follows.
        /// </summary>
        public abstract void OnPreStart();

        /// <summary>
        /// Returns the pairing decision for one advertised device: Undecided is retried later,
        /// NotPairable is recorded and dropped, and any other value yields a discovered system.
        /// </summary>
        internal abstract Task<PairingType> OnHearingAidFound(IBLEDevice bleDevice, BLEAdvertisementPackage advertismentData, string deviceId);

        /// <summary>
        /// Systems built during the current scan; HandleFoundScannedDevice searches them so a
        /// second device can join an existing system.
        /// </summary>
        private readonly List<GnHearingSystem> Devices = new List<GnHearingSystem>();

        /// <summary>
        /// Device ids that already got a final decision in this scan; Start clears it.
        /// </summary>
        private readonly List<string> DevicesByResult = new List<string>();

        protected BaseGnHearingDeviceScanner()
        {

            Initialize();

        }

        /// <summary>
        /// Being async void, the constructor returns before the singleton lookup finishes.
        /// </summary>
        private async void Initialize()
        {
            BLEManager = await Common.Singleton.Get<BLE.IBLEManager>();

        }

        public event System.Action<IHearingSystem> OnHearingSystemDiscovered;
        public event System.Action<IHearingSystem> OnHearingSystemDisappeared;

        public void Start()
        {
            // The whole start sequence runs off the caller's thread, so Start returns before
            // scanning has begun or been refused.
            Task.Run(() =>
            {
                LogUtils.SdkLog(this, $"PRE-BleManger state: {BLEManager.State}");
                OnPreStart();
                LogUtils.SdkLog(this, $"POST-BleManger state: {BLEManager.State}");
                if (!IsScanning && BLEManager.State == BLEState.On)
                {
                    Devices.Clear();
                    DevicesByResult.Clear();
                    // Only devices advertising one of these two services reach the callback.
                    BLEManager.StartScanning(new FoundScannedDevice(HandleFoundScannedDevice), new List<System.Guid>
                    {
                        GNConstants.GNService,
                        GNConstants.LeaService
                    });
                    IsScanning = true;
                }
            });
        }

        public void Stop()
        {
            BLEManager.StopScanning();
            IsScanning = false;
        }

        private void LogAdvertisementPackage(BLEAdvertisementPackage advertismentData)
        {

        }

        /// <summary>
        /// Runs as an async void callback for each advertisement, awaiting the subclass decision
        /// before touching the device lists.
        /// </summary>
        private async void HandleFoundScannedDevice(IBLEDevice bleDevice, BLEAdvertisementPackage advertismentData, int rssi)
        {
            string deviceId = bleDevice.UUID.ToString();

            // Each device id is handled once per scan. Results marked Undecided are not recorded, so
            // they are retried on later advertisements.
            if (DevicesByResult.Contains(deviceId))
            {
                LogUtils.SdkLog(this, $"SKIP: already handled {deviceId}");
                return;
            }

            LogUtils.SdkLog(this, $"[Medical - FRS002] SCAN: SIDE: {(advertismentData.IsLeftSide ? "L" : "R")} Name: {bleDevice.Name}"
                + " HasContra: /"
                + $" DeviceId: {bleDevice.UUID}");

            LogAdvertisementPackage(advertismentData);

            var pairingType = await OnHearingAidFound(bleDevice, advertismentData, deviceId);
            if (pairingType == PairingType.Undecided)
            {
                return;
            }

            LogUtils.SdkLog(this, $"adding {bleDevice.UUID} to the handled list");
            DevicesByResult.Add(deviceId);

            if (pairingType == PairingType.NotPairable)
            {
                return;
            }

            // The first existing system whose SaveContra accepts this device is reused, so both
            // sides end up in one system, and that system is raised again.
            var device = Devices.FirstOrDefault(e => e.SaveContra(bleDevice, advertismentData));

            if (device == null)
            {
                // No existing system accepted the device, so a new system is built from its
                // advertisement and pairing type.
                device = new GnHearingSystem(bleDevice, advertismentData, pairingType);
                Devices.Add(device);
            }

            OnHearingSystemDiscovered?.Invoke(device);
        }
    }
}
