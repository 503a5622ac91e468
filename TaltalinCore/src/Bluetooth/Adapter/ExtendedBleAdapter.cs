using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Taltalin.Core.Bluetooth.Bonding;
using Taltalin.Core.Bluetooth.Connection;
using Taltalin.Core.Bluetooth.Scanning;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Bluetooth.Adapter
{
    /// <summary>
    /// Extended BLE adapter implements all Ble functions which are not covered in the PL package
    /// </summary>
    internal class ExtendedBleAdapter : BleAdapter
    {
        /// <summary>
        /// The log tag
        /// </summary>
        private const string LogTag = "BleAdapter";

        /// <summary>
        /// Taltalin company identifier
        /// </summary>
        private const string TaltalinCompanyIdentifier = "0295";

        /// <summary>
        /// The adapter
        /// </summary>
        private static readonly IAdapter _adapter = CrossBluetoothLE.Current.Adapter;

        private static readonly IBluetoothLE _bluetoothLe = CrossBluetoothLE.Current;

        /// <summary>
        /// The scan callback registry
        /// </summary>
        private IScanCallbackRegistry _scanCallbackRegistry;

        /// <summary>
        /// The devices
        /// </summary>
        private IList<IDevice> _devices;

        /// <summary>
        /// The connected devices.
        /// </summary>
        private IList<IDevice> _connectedDevices;

        /// <summary>
        /// Device connection call back.
        /// </summary>
        private IConnectionCallbackRegistry _connectionCallback;

        /// <summary>
        /// Gets the hi scan duration.
        /// </summary>
        /// <value>
        /// The hi scan duration.
        /// </value>
        public int HiScanDuration { get; private set; }

        /// <summary>
        /// The lock object used while validating discovered devices.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedBleAdapter"/> class.
        /// </summary>
        /// <param name="scanCallback">The scan callback.</param>
        /// <param name="connectionCallback">The connection callback.</param>
        public ExtendedBleAdapter(IScanCallbackRegistry scanCallback, IConnectionCallbackRegistry connectionCallback)
        {
            // The scan timeout is passed unchanged to the adapter's ScanTimeout in ScanForDevices,
            // so this default is in the same unit the adapter expects for that property.
            HiScanDuration = 5000;
            this._scanCallbackRegistry = scanCallback;
            _connectionCallback = connectionCallback;
            _devices = new List<IDevice>();
            _connectedDevices = new List<IDevice>();
        }

        /// <summary>
        /// Retrieves the list of bonded peripheral hearing aids
        /// </summary>
        /// <returns>
        /// Device list
        /// </returns>
        public IList<IDevice> GetBondedDevices()
        {
            return GetPairedDevices();
        }

        /// <summary>
        /// Retrieves all connected bluetooth devices.
        /// </summary>
        /// <returns>
        /// The connected devices
        /// </returns>
        public IList<IDevice> GetConnectedDevices()
        {
            // This returns every device the adapter reports as connected, with no hearing-aid
            // filtering, unlike GetBondedDevices.
            return _adapter.ConnectedDevices;
        }

        /// <summary>
        /// Retrieves the list of last scanned device i.e. last scan result
        /// </summary>
        /// <returns>
        /// IDevice list
        /// </returns>
        public IList<IDevice> GetLastScannedDevices()
        {
            // These are the adapter's own discovery results. They can include devices that
            // IsValidHi rejected, unlike the list returned by ScanForDevices.
            return _adapter.DiscoveredDevices;
        }

        /// <summary>
        /// Disconnects a HearingAid device with the specified hearingAidGuid.
        /// </summary>
        /// <param name="hearingAid">The hearingAid.</param>
        /// <returns></returns>
        public async Task DisconnectHearingAid(HearingAid hearingAid)
        {
            // The device is matched by Id against the hearing aid's Guid. If nothing is connected
            // under that Guid, the call returns without disconnecting anything.
            var dev = _adapter.ConnectedDevices.FirstOrDefault(x => x.Id == hearingAid.Guid);
            if (dev == null)
            {
                return;
            }
            await _adapter.DisconnectDeviceAsync(dev);
        }

        /// <summary>
        /// Establishes a connection to a peripheral device with the specified timeout.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="timeOut">The connection timeout value.</param>
        /// <param name="isAutoConnectable">if set to <c>true</c> [is automatic connectable].</param>
        /// <returns>
        /// Result of connection true or false
        /// </returns>
        public async Task<bool> ConnectWithTimeout(IDevice device, int timeOut, bool isAutoConnectable = false)
        {
            Log.Message("*--Connection try started with the device--" + device.Name + "--device id : " + device.Id +
                        "--*");
            // There are at most six attempts. Each attempt gets its own timeout token, so the
            // worst-case wait is about six times timeOut plus the time spent in failing calls.
            const int maxConnectionTry = 6;
            int connectionTry = 0;
            do
            {
                try
                {
                    // A new token source is created for each attempt. Reusing one would leave
                    // later attempts with an already-expired token.
                    using (CancellationTokenSource reconnectCancelToken = new CancellationTokenSource(timeOut))
                    {
                        // The attempt counter is incremented inside this log expression. Moving or
                        // removing the log line would stop the loop from counting and it would
                        // never end on its own.
                        Log.Message("*--Connection try count--" + (++connectionTry) + "-- started--*");
                        await _adapter.ConnectToDeviceAsync(device, new ConnectParameters(isAutoConnectable),
                            reconnectCancelToken.Token);
                    }
                    // Completing ConnectToDeviceAsync is not taken as success. Only a Connected
                    // state counts; any other state falls through to the next attempt.
                    if (DeviceState.Connected == device.State)
                    {
                        Log.Message("*--Connection is successful at attempt number : " + connectionTry +
                                    "--device name :" + device.Name + "--device id : " + device.Id + "--*");
                        return true;
                    }
                    Log.Message("*--Connection try count--" + connectionTry + "--failed--*");
                }
                catch (Exception)
                {
                    // An exception on attempts one to five is swallowed and retried. On the sixth
                    // attempt the original exception is rethrown to the caller instead of
                    // returning false.
                    if (connectionTry >= maxConnectionTry)
                    {
                        Log.Message("*--Connection is unsuccessful with the device : " + device.Name + "--device id : " +
                                    device.Id + "--after 6 attempts --*");
                        throw;
                    }
                    Log.Message("*--Connection try count--" + connectionTry + "--failed--*");
                }
            } while (connectionTry < maxConnectionTry);
            Log.Message("*--Connection is unsuccessful with the device : " + device.Name + "--device id : " +
                        device.Id + "--after 6 attempts --*");
            // This is reached only when all six attempts completed without throwing but never
            // reached the Connected state.
            return false;
        }

        /// <summary>
        /// Changes the scan timeout from default to user modified value
        /// </summary>
        /// <param name="time">value in seconds</param>
        public void SetScanTimeout(int time)
        {
            HiScanDuration = time;
        }

        /// <summary>
        /// Retrieves the List of Peripheral Hearing Aid which were paired during the app launch.
        /// </summary>
        /// <returns>IList of peripheral HearingAids</returns>
        private IList<IDevice> GetPairedDevices()
        {
            try
            {
                // The bonding manager is optional. When it is not registered in the container, no
                // bond check is made.
                IBondingManager _bondingManager = null;
                if (TelririaAutofacContainer.IoCContainer.IsRegistered<IBondingManager>())
                {
                    _bondingManager = TelririaAutofacContainer.Resolve<IBondingManager>();
                }

                // Devices are looked up by either of the two hearing-aid service UUIDs. A
                // malformed UUID string surfaces as the FormatException wrapped below.
                var guids = new[]
                {
                    Guid.Parse(HiInformation.TaltalinHiServiceV5),
                    Guid.Parse(HiInformation.TaltalinHiServiceV6)
                };

                var pairedDeviceList = _adapter.GetSystemConnectedOrPairedDevices(guids);
                if (_bondingManager == null)
                {
                    // Without a bonding manager, every system-connected or paired device exposing
                    // these services is returned unfiltered.
                    return pairedDeviceList;
                }

                // A new list is built so that only devices the bonding manager confirms as bonded
                // are returned.
                var pairedHADeviceList = new List<IDevice>();
                foreach (var device in pairedDeviceList)
                {
                    if (_bondingManager.IsDeviceBonded(device))
                    {
                        pairedHADeviceList.Add(device);
                    }
                }
                return pairedHADeviceList;
            }
            catch (ArgumentNullException ex)
            {
                throw new BluetoothLeException("ArgumentNullException occured in GetDevicesIos() ", ex);
            }
            catch (FormatException ex)
            {
                throw new BluetoothLeException("FormatException occured in GetDevicesIos() ", ex);
            }
        }

        /// <summary>
        /// Discovers the available Hi devices, creates Hi object and notify the registered clients for duration of the time out
        /// </summary>
        /// <returns></returns>
        public async Task<IList<IDevice>> ScanForDevices()
        {
            try
            {
                // The same list instance is cleared and refilled on every scan. A list returned by
                // an earlier call therefore changes when a new scan starts.
                _devices.Clear();
                _scanCallbackRegistry.ScanStatus = ScanStatus.Starting;
                _adapter.ScanTimeout = HiScanDuration;
                // Handlers are added on each scan and removed only in StopScanning. If a scan
                // starts again without StopScanning having run, each event is handled twice.
                _adapter.ScanTimeoutElapsed += ScanTimedOut;
                _adapter.DeviceDiscovered += DeviceDiscovered;
                // The status is set to Scanning before the scan task starts, so registry clients
                // see Scanning even if StartScanningForDevicesAsync then throws.
                _scanCallbackRegistry.ScanStatus = ScanStatus.Scanning;
                // The scan has no service UUID filter, so all advertisers are reported. Hearing
                // aids are picked out afterwards by IsValidHi.
                await _adapter.StartScanningForDevicesAsync(null, null, false, new CancellationToken());
                // This returns the live list. Devices added by DeviceDiscovered after this point
                // also appear in it.
                return _devices;
            }
            catch (NotSupportedException ex)
            {
                throw new BluetoothLeException("NotSupportedException occured in GetDevicesAndroid() ", ex);
            }
        }

        /// <summary>
        /// Event when BLE peripheral Hi Device is discovered. Sets the client IsScanSuccess flag to true when device is discovered.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DeviceEventArgs" /> instance containing the event data.</param>
        private void DeviceDiscovered(object sender, DeviceEventArgs args)
        {
            // Only devices that pass IsValidHi are collected and reported to clients. Every
            // discovered device is still logged.
            if ((IsValidHi(args.Device)))
            {
                _devices.Add(args.Device);
                _scanCallbackRegistry.NotifyHearingAidDiscovered(args.Device);
            }
            Log.Message("Discovered: " + args.Device.Name);
        }

        /// <summary>
        /// Calls when the scanning has time out.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ScanTimedOut(object sender, EventArgs e)
        {
            // The status goes Stopping, then Stopped (set inside StopScanning only if the adapter
            // was still scanning), and TimedOut is always set last.
            _scanCallbackRegistry.ScanStatus = ScanStatus.Stopping;
            StopScanning();
            _scanCallbackRegistry.ScanStatus = ScanStatus.TimedOut;
        }

        /// <summary>
        /// Stops the scanning.
        /// </summary>
        public void StopScanning()
        {
            // Unsubscribing happens first, so no discovery arrives while the stop is in progress.
            // It runs even when the adapter is no longer scanning.
            _adapter.ScanTimeoutElapsed -= ScanTimedOut;
            _adapter.DeviceDiscovered -= DeviceDiscovered;
            if (_adapter.IsScanning)
            {
                _scanCallbackRegistry.ScanStatus = ScanStatus.Stopping;
                // The stop task is not awaited, so Stopped is set before the adapter has actually
                // finished stopping.
                _adapter.StopScanningForDevicesAsync();
                _scanCallbackRegistry.ScanStatus = ScanStatus.Stopped;
            }
        }

        /// <summary>
        /// Establishes the connection with a hearing aid
        /// </summary>
        /// <param name="hearingAid">hearingAid</param>
        /// <param name="timeOut">timeout value </param>
        /// <param name="isAutoConnectable"></param>
        /// <returns></returns>
        public async Task<IDevice> ConnectToHearingAid(HearingAid hearingAid, int timeOut, 
            bool isAutoConnectable = false, CancellationToken cancellationToken = default)
        {
            // This follows the same six-attempt rule as ConnectWithTimeout, but it connects by
            // Guid and returns the device rather than a flag.
            const int maxConnectionTry = 6;
            int connectionTry = 0;
            IDevice device = null;
            do
            {
                try
                {
                    using (CancellationTokenSource reconnectCancelToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        reconnectCancelToken.CancelAfter(timeOut);
                        ++connectionTry;
                        device = await _adapter.ConnectToKnownDeviceAsync(hearingAid.Guid,
                            new ConnectParameters(isAutoConnectable), reconnectCancelToken.Token);
                        
                    }
                    // The null-conditional check allows for the known-device call returning null;
                    // a null device is treated as not connected and retried.
                    if (DeviceState.Connected == device?.State)
                    {
                        break;
                    }
                        
                }
                catch (Exception)
                {
                    // An exception on the sixth attempt is rethrown. On earlier attempts, device
                    // keeps whatever an earlier attempt returned.
                    if (connectionTry >= maxConnectionTry)
                    {
                        throw;
                    }
                }
            } while (connectionTry < maxConnectionTry);
            // The returned device may be null or not connected after six attempts. Callers must
            // check State themselves.
            return device;
        }

        /// <summary>
        /// Valid IDevice for this app.
        /// </summary>
        /// <param name="bleDevice">The ble device.</param>
        /// <returns></returns>
        private bool IsValidHi(IDevice bleDevice)
        {
            // Discovery events can arrive concurrently, so validation is serialized on this lock.
            lock (_lockObject)
            {
                bool isTaltalinDevice = false;
                bool isBrandDevice = false;
                bool isNonCross = false;
                // The flags carry over from one record to the next, so a manufacturer record and a
                // UUID record can match in either order. A device with no records is rejected.
                foreach (AdvertisementRecord advertisementRecord in bleDevice.AdvertisementRecords)
                {
                    if (advertisementRecord.Type.ToString().Equals("ManufacturerSpecificData"))
                    {
                        // A manufacturer-data record that fails either the company check or the
                        // brand check rejects the device at once, even if the UUID record already
                        // matched.
                        isTaltalinDevice = FilterTaltalinHi(advertisementRecord.Data);
                        isBrandDevice = FilterBrandHi(advertisementRecord.Data);
                        if (!isTaltalinDevice || !isBrandDevice)
                        {
                            return false;
                        }
                    }
                    if (advertisementRecord.Type.ToString().Equals("UuidsIncomplete128Bit"))
                    {
                        isNonCross = FilterNonCrossHi(advertisementRecord.Data);
                    }
                    // The device is accepted as soon as all three checks have passed. Any later
                    // records are not inspected.
                    if (isTaltalinDevice && isBrandDevice && isNonCross)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Checking for the particular brand hi over here eg telriria if telriria is screened_in it will return true for telriria only if it contains any other brand device it will return false.
        /// </summary>
        /// <param name="data">data</param>
        /// <returns>true if screened hi otherwise false for screened out</returns>
        private bool FilterBrandHi(Byte[] data)
        {
            // The data must be exactly 4 bytes with byte 2 equal to 1. Byte 3 must then equal the
            // application brand value, so a device of any other brand is screened out.
            if (data.Length != 4 || data[2] != 1)
            {
                return false;
            }
            return data[3] == (byte) AppData.ApplicationBrand;
        }

        /// <summary>
        /// Checking if hi is cross connect or not by filtering the service id
        /// </summary>
        /// <param name="uuidsIncomplete128BitRecord">advertisementRecord</param>
        /// <returns>true if hi non cross and otherwise false</returns>
        private bool FilterNonCrossHi(byte[] uuidsIncomplete128BitRecord)
        {
            // Each byte becomes two lowercase hex digits in the order received. Only a 16-byte
            // record can produce the 32 digits needed to match.
            StringBuilder sb =
                new StringBuilder(uuidsIncomplete128BitRecord.Length*2);
            foreach (byte b in uuidsIncomplete128BitRecord)
            {
                sb.AppendFormat("{0:x2}", b);
            }

            // The UUID is compared without dashes and in lowercase, against the bytes in
            // advertised order with no byte swapping.
            return ("7D74F4BD-C74A-4431-862C-CCE884371592".Replace("-", "").ToLower().Equals(sb.ToString()));
        }

        /// <summary>
        /// Checks whether the advertisement data starts with the company identifier.
        /// </summary>
        /// <param name="advertismentData">The manufacturer specific advertisement data.</param>
        /// <returns>true if the company identifier matches; otherwise false</returns>
        private bool FilterTaltalinHi(byte[] advertismentData)
        {
            try
            {
                // The identifier string is split into one byte per two hex digits. For example,
                // "ABCD" gives the bytes AB and CD.
                var byteValues = Enumerable.Range(0, TaltalinCompanyIdentifier.Length)
                    .Where(x => x%2 == 0)
                    .Select(x => Convert.ToByte(TaltalinCompanyIdentifier.Substring(x, 2), 16))
                    .ToArray();
                // The two bytes are swapped because the advertisement carries the company
                // identifier low byte first. In the example, AB, CD becomes CD, AB before
                // comparing.
                byte temp = byteValues[0];
                byteValues[0] = byteValues[1];
                byteValues[1] = temp;
                // Only the first two bytes of the advertisement data are compared; the remaining
                // bytes are checked by FilterBrandHi.
                for (int i = 0; i < byteValues.Length; i++)
                {
                    if (advertismentData[i] != byteValues[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (ArgumentNullException ex)
            {
                throw new BluetoothLeException("ArgumentNullException occured in FilterTaltalinHi() ", ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new BluetoothLeException("ArgumentOutOfRangeException occured in FilterTaltalinHi() ", ex);
            }
            catch (FormatException ex)
            {
                throw new BluetoothLeException("FormatException occured in FilterTaltalinHi() ", ex);
            }
            catch (OverflowException ex)
            {
                throw new BluetoothLeException("OverflowException occured in FilterTaltalinHi() ", ex);
            }
        }
    }
}
