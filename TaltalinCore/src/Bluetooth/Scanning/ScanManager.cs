using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Utils;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Bluetooth.Scanning
{
    /// <summary>
    /// Class implementing Scan Process.
    /// </summary>
    public class ScanManager
    {
        private const string LogTag = "ScanManager";
        private ExtendedBleAdapter _bleAdapter;
        private IScanCallback _scanCallback;
        private IBleAnswerParser _bleAnswerParser;
        /// <summary>
        /// Reset at the start of each scan; holds each device at most once, keyed by Id.
        /// </summary>
        private IList<IDevice> _currentlyAvailableDeviceList;
        private IList<HearingSystem> _discoveredHearingSystems;

        /// <summary>
        /// Creates a new instance of <see cref="ScanManager"/> class.
        /// </summary>
        public ScanManager()
        {
            // Dependencies come straight from the shared container, so ScanManager can be built
            // only after Build.
            _bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
            _scanCallback = TelririaAutofacContainer.Resolve<IScanCallback>();
            _currentlyAvailableDeviceList = new List<IDevice>();
            _discoveredHearingSystems = new List<HearingSystem>();
        }

        /// <summary>
        /// Retrieves the current status of scanning.
        /// </summary>
        /// <returns>Current scan status.</returns>
        /// <example>To retrieve current scanning status,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.GetCurrentScanState()</code></example>
        public ScanStatus GetCurrentScanState()
        {
            return _scanCallback.ScanStatus;
        }

        /// <summary>
        /// Registers the scan status changed.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <example>To register scanning status,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.RegisterScanStatusChanged((s) => {})</code></example>
        public void RegisterScanStatusChanged(System.Action<ScanStatusChangedArgs> action)
        {
            // The scan callback is a shared singleton, so these registrations are global and do
            // not belong only to this manager.
            _scanCallback.RegisterStatusChanged(action);
        }

        /// <summary>
        /// Unregisters the scan status changed.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <example>To unregister scanning status,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.UnregisterScanStatusChanged((s) => {})</code></example>
        public void UnregisterScanStatusChanged(System.Action<ScanStatusChangedArgs> action)
        {
            _scanCallback.UnregisterStatusChanged(action);
        }
        
        public void UnregisterAllScanStatusChanged()
        {
            _scanCallback.UnregisterAllStatusChanged();
        }

        /// <summary>
        /// Registers the hearing aid discovered.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <example>To register hearing aid discovered,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.RegisterHearingAidDiscovered((hearingAid) => {})</code></example>
        public void RegisterHearingAidDiscovered(System.Action<HearingAid> action)
        {
            _scanCallback.RegisterHearingAidDiscovered(action);
        }

        /// <summary>
        /// Unregisters the hearing aid discovered.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <example>To unregister hearing aid discovered,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.UnregisterHearingAidDiscovered((s) => {})</code></example>
        public void UnregisterHearingAidDiscovered(System.Action<HearingAid> action)
        {
            _scanCallback.UnregisterHearingAidDiscovered(action);
        }
        
        public void UnregisterAllHearingAidDiscovered()
        {
            _scanCallback.UnregisterAllHearingAidDiscovered();
        }

        /// <summary>
        /// Sets the scan time out in milliseconds.
        /// </summary>
        /// <param name="time">The time in milliseconds.</param>
        /// <example>To set scan time out of 5 seconds,<code>Taltalin.Core.Bluetooth.Scanning.ScanManager.SetScanTimeOut(5000)</code></example>
        public void SetScanTimeOut(int time)
        {
            // The time is in milliseconds and is passed to the adapter unchecked.
            _bleAdapter.SetScanTimeout(time);
        }

        /// <summary>
        /// Starts the scanning for Hi, it only scans Hi which can be really connected by the application.
        /// </summary>
        /// <returns>List of all the Hi which can be connected to the phone, basing on the settings in the administrator.</returns>
        internal async Task<IList<ConnectableHearingInstrument>> StartScan()
        {
                // Both lists are cleared first so results from an earlier scan do not carry over.
                _currentlyAvailableDeviceList.Clear();
                
                _discoveredHearingSystems.Clear();           
                IList<ConnectableHearingInstrument> connectableDeviceList = new List<ConnectableHearingInstrument>();
                foreach (var newDevice in await _bleAdapter.ScanForDevices())
                {
                    // The adapter may report the same device more than once; duplicates are
                    // dropped by Id.
                    if (!_currentlyAvailableDeviceList.Any(device => device.Id == newDevice.Id))
                        _currentlyAvailableDeviceList.Add(newDevice);
                }

                // The index is passed on to the reader, so the list must not be reordered during
                // this loop.
                for (var i = 0; i < _currentlyAvailableDeviceList.Count; i++)
                {
                    var isConnectSuccess = false;

                    try
                    {
                        // Timeout of 1000 ms; the false argument is passed through to the adapter
                        // unchanged.
                        isConnectSuccess = await _bleAdapter.ConnectWithTimeout(_currentlyAvailableDeviceList[i], 1000, false);
                    }
                    catch (TaskCanceledException tcException) //occurs when 1 sec timeout has been reached. So hi cannot be connected.
                    {
                        Log.Error("Connection has been timed out for the initial connection try with " +
                                  _currentlyAvailableDeviceList[i].Name);
                        Log.Exception(tcException);
                    }
                    catch (System.Exception e)
                    {
                        Log.Error("Exception thrown at initial connection try with " + _currentlyAvailableDeviceList[i].Name);
                        Log.Exception(e);
                    }

                    // A failed or timed-out connection skips the device, and the loop goes on to
                    // the next one.
                    if (isConnectSuccess)
                    {
                        // The reader is given the index and the result list so it can add the
                        // connected device's data to it.
                        await HiReader.ReadConnectedHi(i,_currentlyAvailableDeviceList, connectableDeviceList);

                        try
                        {
                            // Each connection is closed after reading so the device is free for
                            // the real connection later; a failure here is only logged.
                            await _bleAdapter.Disconnect(_currentlyAvailableDeviceList[i]);
                        }
                        catch (System.Exception e)
                        {
                            Log.Exception(e);
                        }
                    }
                }
            
            _discoveredHearingSystems = HiReader.CreateHearingSystems(connectableDeviceList);
            // Empty when nothing was found or no device could be connected.
            return connectableDeviceList;
        }

        /// <summary>
        /// Gets the last scanned hearing systems.
        /// </summary>
        /// <returns>List of hearing systems.</returns>
        /// <example>To retrieve last scanned hearing systems, <code>Taltalin.Core.Bluetooth.Scanning.ScanManager.GetLastScannedHearingSystems()</code></example>
        public IList<HearingSystem> GetLastScannedHearingSystems()
        {
            return _discoveredHearingSystems;
        }

        /// <summary>
        /// Stops the scanning.
        /// </summary>
        /// <example>To stop scanning, <code>Taltalin.Core.Bluetooth.Scanning.ScanManager.StopScan()</code></example>
        public void StopScan()
        {
            _bleAdapter.StopScanning();
        }
    }
}
