/*
 * Receives discovery callbacks from the SDK and groups the discovered ear devices into hearing
 * systems. Each serial number maps to its system in DevicesById. A result that has a contralateral
 * partner is attached to an already found system instead of creating a new one. Start clears both
 * collections only when discovery is not already running, so a second Start keeps the current
 * list. A disappearing device either removes its whole system, or the system is announced again
 * through OnHearingSystemDiscovered.
 */
using System;
using System.Collections.Generic;
using SdkManager;

namespace Norlebex.Sdk
{
    using Android.App;
    using Android.Bluetooth;
    using Com.Norlebex.Mobilesdk.Menaggio;
    using SdkManager;

    public class NorlebexHearingDeviceScanner : Java.Lang.Object, Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback, IHearingDeviceScanner
    {
        internal IMenaggioApi api => NorlebexManufacturer.Api;
        internal List<NorlebexHearingSystem> devices = new List<NorlebexHearingSystem>();
        internal Dictionary<string, NorlebexHearingSystem> DevicesById = new Dictionary<string, NorlebexHearingSystem>();

        public event Action<IHearingSystem> OnHearingSystemDiscovered;
        public event Action<IHearingSystem> OnHearingSystemDisappeared;

        /// <summary>
        /// Returns the first known system whose primary device the SDK reports as binaural with
        /// this result. An SDK exception is logged and treated as no match, which makes the caller
        /// create a new system.
        /// </summary>
        NorlebexHearingSystem FindContra(IMenaggioApiDiscoveryResult result) {
            try {
                foreach (var norlebexHearingSystem in devices) 
                    if (api.IsBinauralSystem(result, norlebexHearingSystem.GetPrimaryDevice()))
                        return norlebexHearingSystem;
            }
            catch (Exception ex) {
                LogUtils.SdkLog(this, ex);
            }
            return null;
        }

        public void Start() {
            UiThreadRunner.Run(() => {
                try {
                    if (!api.IsDiscoveryRunning) {
                        devices?.Clear();
                        DevicesById?.Clear();
                        api.StartDiscovery(this);
                    }
                }
                catch (Exception ex) {
                    LogUtils.SdkLog(this, ex);
                }
            });
        }

        public void Stop() {
            UiThreadRunner.Run(() => {
                try {
                    if (api.IsDiscoveryRunning)
                        api.StopDiscovery();
                }
                catch (Exception ex) {
                    LogUtils.SdkLog(this, ex);
                }
            });
        }

        void IMenaggioApiDiscoveryCallback.OnDeviceButtonPressed(IMenaggioApiDiscoveryResult result) { }

        void IMenaggioApiDiscoveryCallback.OnDeviceDiscovered(IMenaggioApiDiscoveryResult result) {
            var deviceId = result.SerialNumber;

            // Serial numbers already seen are ignored, so repeated scan results don't raise a
            // second discovery event.
            if (DevicesById.ContainsKey(deviceId))
                return;

            LogUtils.SdkLog(this, $"[Medical - FRS002] SCAN: SIDE: {result.Side} Name: {result.BluetoothName} HasContra: {result.HasContra} DeviceId: {result.SerialNumber}");

            UiThreadRunner.Run(() => {
                var hasContra = result.HasContra;
                // Without a known partner, a new system is created. Otherwise the result becomes
                // the partner's second device, and both serials then point to the same system.
                var contra = hasContra ? FindContra(result) : null;
                if (contra == null)
                    devices.Add(contra = new NorlebexHearingSystem(result));
                else
                    contra.SetSecondaryDevice(result);
                DevicesById[deviceId] = contra;
                OnHearingSystemDiscovered?.Invoke(contra);
            });
        }

        void IMenaggioApiDiscoveryCallback.OnDeviceDisappeared(IMenaggioApiDiscoveryResult result) {
            var serialNumber = result.SerialNumber;

            if (!DevicesById.ContainsKey(serialNumber))
                return;

            LogUtils.SdkLog(this, $"SCAN: DIDLOOSE SIDE: {result.Side} Name: {result.BluetoothName} HasContra: {result.HasContra} DeviceId: {result.SerialNumber}");
            var hs = DevicesById[serialNumber];
            // When RemoveDevice returns true, the system is dropped from the list and announced as
            // gone; otherwise it is announced again.
            var hasBeenRemoved = hs.RemoveDevice(result);
            if (hasBeenRemoved) {
                devices.Remove(hs);
                OnHearingSystemDisappeared?.Invoke(hs);
            }
            else {
                OnHearingSystemDiscovered?.Invoke(hs);
            }

            // The serial is forgotten in both cases, so the same device can be discovered again
            // later.
            DevicesById.Remove(serialNumber);
        }
    }
}
