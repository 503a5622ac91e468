/*
 * Tracks the hearing-aid pairs that the vendor scan reports and republishes them as hearing-system
 * discovered and disappeared events. Start clears the serial-keyed map, registers this object as
 * the scanning listener and starts scanning on a background task. Stop ends the scan on a
 * background task unless it is already stopped. While the scan state is Scanning, each reported
 * pair is looked up by either side's serial, then refreshed or newly wrapped, stored under both
 * serials and raised as discovered. A removed aid is dropped from its system, which is raised as
 * disappeared once empty or as discovered again otherwise.
 */
using System.Collections.Generic;
using Com.Belmerex.Sdk;
using Com.Belmerex.Sdk.Listeners;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using System;
using System.Threading.Tasks;

namespace Belmerex.Sdk
{
    public class BelmerexHearingDeviceScanner : Java.Lang.Object, IScanningListener, IHearingDeviceScanner
    {
        public event Action<IHearingSystem> OnHearingSystemDiscovered;
        public event Action<IHearingSystem> OnHearingSystemDisappeared;
        /// <summary>
        /// Keyed by hearing-aid serial number; a system with two aids is stored under both serials,
        /// so one system object can appear as two entries.
        /// </summary>
        BelmerexDevicesMap DevicesBySerial = new BelmerexDevicesMap();

        // The "new pairing" functionality already excludes already paired hearing aids,
        // so no easy way to get discovered devices which are already paired
        public int Count => 0;

        /// <summary>
        /// Always null, matching the zero Count, so consumers receive devices only through the two
        /// events.
        /// </summary>
        public IHearingSystem GetDevice(int position) => null;

        internal BelmerexHearingDeviceScanner()
        {
        }


        public void Start()
        {
            // Returning early while a scan runs keeps a second Start from clearing the map that
            // the running scan depends on.
            if (BelmerexSdkExtensions.GetScanningStateSafe(BelmerexManufacturer.Api).ToEnum() == Com.Belmerex.Sdk.Modules.ScanningStateEnum.Scanning)
            {
                return;
            }

            // After this clear, every pair reported by the new scan is logged as a new result and
            // wrapped in a fresh system object.
            DevicesBySerial.Clear();

            // The listener is registered before the background start, so callbacks from the new
            // scan reach this instance.
            BelmerexManufacturer.Api.SetScanningListener(this);
            // Start returns before scanning begins; a failure to start is only logged and never
            // reaches the caller.
            Task.Run(() =>
            {
                try
                {
                    BelmerexManufacturer.Api.StartScanning();
                }
                catch (System.Exception ex)
                {
                    LogUtils.SdkLog(this, $"Error while starting scan: {ex}");
                }
            });
        }

        public void Stop()
        {
            Task.Run(() =>
            {
                try
                {
                    // Both the state check and the stop call run inside the task, so an exception
                    // from either is logged rather than thrown to the caller.
                    if (BelmerexSdkExtensions.GetScanningStateSafe(BelmerexManufacturer.Api).ToEnum() == Com.Belmerex.Sdk.Modules.ScanningStateEnum.Stopped)
                    {
                        return;
                    }

                    BelmerexManufacturer.Api.StopScanning();
                }
                catch (System.Exception ex)
                {
                    LogUtils.SdkLog(this, $"Error while stopping scan: {ex}");
                }
            });
        }

        public void HearingAidPairDiscovered(HearingAidPair pair)
        {
            // Reports that arrive when the state is not Scanning, such as late callbacks after
            // Stop, are dropped without touching the map or raising events.
            if (BelmerexSdkExtensions.GetScanningStateSafe(BelmerexManufacturer.Api).ToEnum() != Com.Belmerex.Sdk.Modules.ScanningStateEnum.Scanning)
            {
                return;
            }
            BelmerexHearingSystem probe = null;
            probe = DevicesBySerial.GetByPair(pair);
            if (probe != null)
            {
                LogUtils.SdkLog(this, "[Medical - FRS002] SCAN: OldResult! pairStatus " + pair?.PairStatus + " LeftName: " + pair?.Left?.Name + " RightName: " + pair?.Right?.Name + " LeftModel: " + pair.Left?.Model + " RightModel: " + pair.Right?.Model);
                // A known system is kept and refreshed from the pair, so repeated reports of the
                // same pair raise the same instance rather than a new one.
                probe.SystemFromPairing.UpdateFromPair(pair);
            }
            else
            {
                LogUtils.SdkLog(this, "[Medical - FRS002] SCAN: NewResult! pairStatus " + pair?.PairStatus + " LeftName: " + pair?.Left?.Name + " RightName: " + pair?.Right?.Name + " LeftModel: " + pair.Left?.Model + " RightModel: " + pair.Right?.Model);
                probe = new BelmerexHearingSystem(pair);
            }

            // This runs for both branches, so a side that joins a known system gets mapped too.
            // Example: left "A" was mapped earlier; a pair with left "A" and right "B" is found
            // through "A", and "B" is then added.
            DevicesBySerial.SetByPair(probe, pair);

            OnHearingSystemDiscovered?.Invoke(probe);
        }

        public void HearingAidRemoved(HearingAid hearingAid)
        {
            if (BelmerexSdkExtensions.GetScanningStateSafe(BelmerexManufacturer.Api).ToEnum() != Com.Belmerex.Sdk.Modules.ScanningStateEnum.Scanning)
            {
                return;
            }

            // A blank serial or "0" ends the callback here, so the map is never looked up with
            // such a value.
            if (string.IsNullOrWhiteSpace(hearingAid?.SerialNumber) || hearingAid.SerialNumber == "0")
            {
                return;
            }

            LogUtils.SdkLog(this, "Removed HearingAid name: " + hearingAid?.Name + " serial: " + hearingAid?.SerialNumber);
            BelmerexHearingSystem systemForRemovedHearingAid = DevicesBySerial.RemoveByHearingAid(hearingAid);
            if (systemForRemovedHearingAid == null)
            {
                return;
            }

            // An empty system is reported as gone; a system that still holds its other aid is
            // re-raised as discovered so listeners see the reduced system.
            if (systemForRemovedHearingAid.System.IsEmpty)
            {
                OnHearingSystemDisappeared?.Invoke(systemForRemovedHearingAid);
                return;
            }

            OnHearingSystemDiscovered?.Invoke(systemForRemovedHearingAid);
        }

        /// <summary>
        /// Only logs; scan state is read directly from the controller wherever it matters.
        /// </summary>
        public void ScanningUpdated(ScanningState state)
        {
            LogUtils.SdkLog(this, $"Scanning state: {state}");
        }

        class BelmerexDevicesMap : Dictionary<string, BelmerexHearingSystem>
        {
            public BelmerexHearingSystem GetByPair(HearingAidPair pair)
            {
                BelmerexHearingSystem probe = null;
                if (pair?.Left?.SerialNumber != null)
                {
                    probe = this.GetValueOrDefault(pair.Left.SerialNumber);
                }

                if (probe == null && pair?.Right?.SerialNumber != null)
                {
                    probe = this.GetValueOrDefault(pair.Right.SerialNumber);
                }

                return probe;
            }


            public void SetByPair(BelmerexHearingSystem system, HearingAidPair pair)
            {
                if (pair?.Left?.SerialNumber != null)
                {
                    this[pair.Left.SerialNumber] = system;
                }

                if (pair?.Right?.SerialNumber != null)
                {
                    this[pair.Right.SerialNumber] = system;
                }
            }

            public BelmerexHearingSystem RemoveByHearingAid(HearingAid hearingAid)
            {
                // The caller has already rejected null or blank serials, so the lookup key here is
                // always usable.
                if (!TryGetValue(hearingAid.SerialNumber, out BelmerexHearingSystem device))
                {
                    return null;
                }
                // The entry is removed only when the system confirms it dropped the aid; the other
                // side's serial stays mapped, and the system is returned either way.
                bool removed = device.System.RemoveHearingAid(hearingAid);
                if (removed)
                {
                    Remove(hearingAid.SerialNumber);
                }
                return device;
            }
        }
    }
}
