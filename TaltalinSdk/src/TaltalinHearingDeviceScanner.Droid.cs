/*
 * Runs a repeating background scan for hearing systems and reports systems that appear and
 * disappear. Start clears the map and launches one task that holds the shared manufacturer scan
 * lock and calls Scan, with a one second pause, until Stop or a failed scan sets the stop flag.
 * Each Scan first collects every serial the facade returned. It then updates or creates one
 * wrapper per system, stored under both its left and right serial, and raises the discovered
 * event. Finally it drops entries for systems with no side seen and raises the disappeared event
 * once per dropped wrapper. The two flags are plain fields shared between the caller's thread and
 * the task.
 */
using System;
using System.Collections.Generic;
using Nito.AsyncEx;
using Taltalin.Core;
using Taltalin.Core.Common;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using SdkManager;
using Taltalin.Sdk.Shared;
using Task = System.Threading.Tasks.Task;

// ReSharper disable once CheckNamespace
using System.Linq;

namespace Taltalin.Sdk
{
    public class TaltalinHearingDeviceScanner : IHearingDeviceScanner
    {
        private readonly ITelririaConnectionFacade ConnectionManager;
        /// <summary>
        /// The lock lives on the manufacturer singleton, so a second scanner's Start waits until
        /// the first loop exits. The cast throws if the manufacturer is not a
        /// BaseTaltalinManufacturer.
        /// </summary>
        private AsyncLock ScanMutex => ((BaseTaltalinManufacturer) BaseSDKManager.Instance.Manufacturer).ScanMutex;

        /// <summary>
        /// One system appears under both its left and right serial, so Count can be twice the
        /// number of systems.
        /// </summary>
        private TaltalinDevicesMap DevicesBySerial = new TaltalinDevicesMap();

        private class TaltalinDevicesMap : Dictionary<string, TaltalinHearingSystem>
        {
            /// <summary>
            /// Tries the left serial first and falls back to the right. If a known pair reports a
            /// new left side, the wrapper found by its right serial is reused.
            /// </summary>
            public TaltalinHearingSystem GetByPair(HearingSystem pair)
            {
                TaltalinHearingSystem result = null;
                if (pair?.LeftHearingAid?.SerialNumber != null)
                {
                     result = this.GetValueOrDefault(pair.LeftHearingAid.SerialNumber);
                }

                if (result == null && pair?.RightHearingAid?.SerialNumber != null)
                {
                    result = this.GetValueOrDefault(pair.RightHearingAid.SerialNumber);
                }

                return result;
            }

            /// <summary>
            /// Overwrites any existing key, so a serial always points at the latest wrapper passed
            /// in.
            /// </summary>
            public void SetByPair(TaltalinHearingSystem system, HearingSystem pair)
            {
                if (pair?.LeftHearingAid?.SerialNumber != null)
                {
                    this[pair.LeftHearingAid.SerialNumber] = system;
                }

                if (pair?.RightHearingAid?.SerialNumber != null)
                {
                    this[pair.RightHearingAid.SerialNumber] = system;
                }
            }

            /// <summary>
            /// Remove by HearingAid
            /// </summary>
            /// <param name="hearingAid"></param>
            /// <returns>The hearing system that held the hearing aid</returns>
            public TaltalinHearingSystem RemoveByHearingAid(HearingAid hearingAid)
            {
                // The indexer throws KeyNotFoundException for an unknown serial. The key is
                // dropped only when the system confirms removal, but the system is returned either
                // way.
                var HAinPair = this[hearingAid.SerialNumber];
                var removed = HAinPair.SystemFromPairing.RemoveHearingAid(hearingAid);
                if (removed)
                {
                    this.Remove(hearingAid.SerialNumber);
                }

                return HAinPair;
            }

            public List<TaltalinHearingSystem> RemoveOldHearingSystem(HashSet<string> recentlyScannedHAs)
            {
                var removedPairs = new List<TaltalinHearingSystem>();
                // Iterates over a copy of the keys because entries are removed inside the loop.
                foreach (var hearingAidSerialNumber in this.Keys.ToList())
                {
                    if (!recentlyScannedHAs.Contains(hearingAidSerialNumber))
                    {
                        var pair = this[hearingAidSerialNumber];
                        // A key survives if either side of its pair was seen. Example: pair L/R,
                        // and a scan sees only R. L is kept because its pair's right serial is
                        // recent. If neither side is seen, both keys go.
                        if (!recentlyScannedHAs.Contains(pair?.HearingSystem?.LeftHearingAid?.SerialNumber) && 
                            !recentlyScannedHAs.Contains(pair?.HearingSystem?.RightHearingAid?.SerialNumber))
                        {
                            // Both keys of a pair share one wrapper, so without this check the
                            // same system would be reported twice.
                            if (!removedPairs.Contains(pair))
                            {
                                removedPairs.Add(pair);
                            }
                            LogUtils.SdkLog(this, "Taltalin Device Removed: serial -> " + hearingAidSerialNumber);
                            this.Remove(hearingAidSerialNumber);
                        }
                    }
                }

                return removedPairs;
            }
        }

        internal TaltalinHearingDeviceScanner()
        {
            this.ConnectionManager = Core.Common.Taltalin.GetConnectionFacade();
        }

        public event Action<IHearingSystem> OnHearingSystemDiscovered;
        public event Action<IHearingSystem> OnHearingSystemDisappeared;
        public const int ScanTimeout = 5000;

        private Task task;

        public void Start()
        {
            HasStoppedScanning = false;
            isScanning = true;
            
            // Clearing the map makes the first scan treat every system as new.
            DevicesBySerial.Clear();
            task = Task.Run(async () =>
            {
                // The lock is held for the whole loop and released only after Stop or a failed
                // scan.
                using (await ScanMutex.LockAsync())
                {
                    while (HasStoppedScanning == false)
                    {
                        await Scan();
                        LogUtils.SdkLog(this, $"Taltalin scan happened | has stopped scanning -> {HasStoppedScanning} || Task:{task.Id}");
                        // Each iteration can take up to ScanTimeout (5000 ms) plus this 1000 ms
                        // pause.
                        await Task.Delay(1000);
                    }
                    LogUtils.SdkLog(this, "outside of scan loop");
                }
            });
        }

        private bool isScanning;
        private bool HasStoppedScanning;

        private async Task Scan()
        {
            try {
                var args = new GetAvailableHearingSystemsArgs()
                {
                    ScanTimeoutInMs = ScanTimeout
                };
                var result = await ConnectionManager.GetAllAvailableHearingSystemsAsync(args);
                // Any state other than Finished ends the loop until Start is called again.
                if (result.State != GetAvailableHearingSystemsState.Finished)
                {
                    LogUtils.SdkLog(this, $"Error while scanning: {result.State}");
                    isScanning = false;
                    HasStoppedScanning = true;
                    return;
                }
            
                // A Stop during the await discards this scan's result.
                if (HasStoppedScanning == true)
                {
                    return;
                }
                var systems = result.AvailableHearingSystems.ToList();
                var serialsRecentlyAdded = new HashSet<string>();

                // Serials are gathered before any handling, so removal compares against the full
                // scan.
                PopulateRecentlySystemsList(serialsRecentlyAdded, systems);
                foreach (var pair in systems.ToList())
                {
                    HandleFoundScannedDevice(pair);
                }
                var removedHAs = DevicesBySerial.RemoveOldHearingSystem(serialsRecentlyAdded);
                HandleDisappearedScannedDevice(removedHAs);
        }

            catch (Exception ex)
            {
                // Exceptions are logged and the loop carries on to the next scan.
                LogUtils.SdkLog(this, $"Taltalin Scan Exception:" + ex);
            }
        }

        private void PopulateRecentlySystemsList(HashSet<string> serialsRecentlyAdded, List<HearingSystem> systems)
        {
            foreach (var pair in systems.ToList())
            {
                if (pair?.LeftHearingAid?.SerialNumber != null)
                {
                    serialsRecentlyAdded.Add(pair?.LeftHearingAid?.SerialNumber);    
                }

                if (pair?.RightHearingAid?.SerialNumber != null)
                {
                    serialsRecentlyAdded.Add(pair?.RightHearingAid?.SerialNumber);
                }
            }
        }


        private void HandleFoundScannedDevice(HearingSystem pair)
        {
            TaltalinHearingSystem existingDevice = null;
            
            existingDevice = DevicesBySerial.GetByPair(pair);

            // The lookup runs first, but after Stop the result is dropped without updating the map
            // or raising events.
            if (!isScanning)
            {
                return;
            }
            
            if (existingDevice != null)
            {
                LogUtils.SdkLog(this, $"[Medical - FRS002] SCAN: OldResult! pairStatus {pair?.Configuration?.CoupledState} LeftName: {pair?.LeftHearingAid?.Name} RightName: {pair?.RightHearingAid?.Name} LeftModel: {pair?.LeftHearingAid?.Model} RightModel: {pair?.RightHearingAid?.Model}");

                existingDevice.SystemFromPairing.UpdateFromPair(pair);
            }
            else
            {
                LogUtils.SdkLog(this, $"[Medical - FRS002] SCAN: NewResult! pairStatus {pair?.Configuration?.CoupledState} LeftName: {pair?.LeftHearingAid?.Name} RightName: {pair?.RightHearingAid?.Name} LeftModel: {pair?.LeftHearingAid?.Model} RightModel: {pair?.RightHearingAid?.Model}");

                existingDevice = new TaltalinHearingSystem(pair);
            }

            // Existing systems are re-registered too, so a side that newly appears gets its own
            // key.
            DevicesBySerial.SetByPair(existingDevice, pair);
            // Raised for every system on every scan, not only for new ones.
            OnHearingSystemDiscovered?.Invoke(existingDevice);
        }

        private void HandleDisappearedScannedDevice(List<TaltalinHearingSystem> pairList)
        {
            foreach (var sivHS in pairList.ToList())
            {
                OnHearingSystemDisappeared?.Invoke(sivHS);
            }
        }

        public void Stop()
        {
            // Only sets flags. The loop ends after the current scan and pause, and the task is not
            // awaited.
            HasStoppedScanning = true;
            isScanning = false;
        }
    }
}
