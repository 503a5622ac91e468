/*
 * Wraps the shared Plugin.BLE adapter for finding, connecting to and exchanging data with BLE
 * devices, and reports Bluetooth and connection changes to one application callback. Device lookup
 * branches by platform. On iOS it asks the system for paired or connected devices that advertise
 * two fixed services. On Android it runs a timed scan and keeps only devices whose advertisement
 * records pass a manufacturer check and a UUID check. Data access usually chains GetService,
 * GetCharacteristic and then Read, Write or StartNotify, with null passed along when the device is
 * not connected. Notifications from every subscribed characteristic go through one handler, which
 * looks up that characteristic's callback in a dictionary.
 */
using System;
using System.Threading.Tasks;
using Plugin.BLE;
using System.Collections.Generic;
using System.Linq;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    /// <summary>
    /// Holds per-instance notification callbacks and the connection callback. The Plugin.BLE
    /// adapter and Bluetooth objects are static and shared by every instance, so event handlers
    /// from several instances all attach to the same adapter.
    /// </summary>
    public class BleAdapter : IBleAdapter
    {
        /// <summary>
        /// Android scan length in milliseconds. It is assigned to the adapter's ScanTimeout before
        /// each scan, and when it elapses the timeout handler stops the scan.
        /// </summary>
        private const int HiScanDuration = 5000;

        /// <summary>
        /// Static, so every BleAdapter instance uses the same adapter, the same ScanTimeout setting
        /// and the same events.
        /// </summary>
        private static readonly IAdapter _adapter = CrossBluetoothLE.Current.Adapter;
        private static readonly IBluetoothLE _bluetoothLe = CrossBluetoothLE.Current;
        private const int DelayToConnect = 500;

        private const string LogTag = "BleAdapter";
       
        /// <summary>
        /// Company identifier as four hex digits. FilterTaltalinHi turns it into two bytes and
        /// compares them against the start of manufacturer-specific advertisement data.
        /// </summary>
        private const string TaltalinCompanyIdentifier = "0295";
        /// <summary>
        /// Serializes IsValidHi calls on this instance.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Maps a characteristic UUID to the callback given to StartNotify. It is keyed by UUID
        /// only, so the same characteristic on two devices shares one entry, and the device Id
        /// passed to the callback tells them apart.
        /// </summary>
        private readonly Dictionary<Guid, Action<string, string, byte[]>> _notificationDictionary;

        /// <summary>
        /// Single application callback for Bluetooth on/off and device connect/disconnect events.
        /// RegisterConnectionState replaces any earlier one and UnRegisterConnectionState clears
        /// it.
        /// </summary>
        private Action<IDevice, EnumBleConnectionState> _connectionChangeCallback;
        private bool _resultManufacturerSpecificData;
        private bool _resultUuidsIncomplete128Bit;
        /// <summary>
        /// Starts with no notification callbacks. Connection events are not wired until
        /// RegisterConnectionState is called.
        /// </summary>
        public BleAdapter()
        {
            _notificationDictionary = new Dictionary<Guid, Action<string, string, byte[]>>();
        }

        #region IBleAdapter implementation

        /// <summary>
        /// Connect to device with timeout
        /// </summary>
        /// <param name="device">Device to connect</param>
        /// <param name="timeOut">time out in milli seconds</param>
        /// <param name="isAutoConnectable">flag decide to connect automatically when in range</param>
        public async Task<bool> ConnectWithTimeout(IDevice device, int timeOut, bool isAutoConnectable = false)
        {
            // Up to six attempts, each with its own timeout. For example, timeOut 3000 allows
            // roughly 18 seconds of connect calls before giving up.
            const int maxConnectionTry = 6;
            var connectionTry = 0;

            Log.Message(string.Format("{0} *--Connection try started with the device-- {1} --device id : {2} + --*", LogTag, device.Name, device.Id));

            do
            {
                try
                {
                    var connectParameters = new ConnectParameters(isAutoConnectable);

                    // A fresh token source per attempt cancels that attempt's connect call timeOut
                    // milliseconds after it is created. It is disposed before the state check.
                    using (var reconnectCancelToken = new System.Threading.CancellationTokenSource(timeOut))
                    {
                        // The counter rises here, inside the attempt, so both the catch block and
                        // the loop condition see how many attempts reached the connect call.
                        Log.Message(string.Format("{0} *--Connection try count-- {1} + -- started--*", LogTag, ++connectionTry));
                        var isConnectionSuccessful = _adapter.ConnectToDeviceAsync(device, connectParameters, reconnectCancelToken.Token);
                        await isConnectionSuccessful;
                    }
                    // Success is judged by the device state after the call. A call that returns
                    // without connecting counts as a failed attempt, and the loop tries again.
                    if (DeviceState.Connected == device.State)
                    {
                        Log.Message(string.Format("{0} *--Connection is successful at attempt number : {1} --device name : {2} --device id : {3} --*", LogTag, connectionTry, device.Name, device.Id));
                        return true;
                    }

                    Log.Warning(string.Format("{0} *--Connection try count-- {1} --failed--*", LogTag, connectionTry));
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                    // An exception on the sixth attempt is rethrown to the caller; earlier ones
                    // are logged and the loop retries.
                    if (connectionTry >= maxConnectionTry)
                    {
                        Log.Error(string.Format("{0} *--Connection is unsuccessful with the device : {1} --device id : {2} --after {3} attempts --*", LogTag, device.Name, device.Id, maxConnectionTry));
                        throw;
                    }

                    Log.Warning(string.Format("{0} *--Connection try count-- {1} --failed--*", LogTag, connectionTry));
                }
            }while (connectionTry < maxConnectionTry);

            // Reached only when the last attempt ends without an exception but the device is still
            // not connected.
            Log.Error(string.Format("{0} *--Connection is unsuccessful with the device : {1} --device id : {2} --after {3} attempts --*",LogTag,device.Name, device.Id, maxConnectionTry));

            return false;
        }

        /// <summary>
        /// Check whether bluetooth is turned on
        /// </summary>
        /// <returns>true if turned on else false</returns>
        public bool GetBleState()
        {
            // Any state other than On, including TurningOn, yields false, so callers treat an
            // adapter that is still starting as off.
            var isBluetoothTurnedOn = true;
            var bluetoothState = _bluetoothLe.State;
            if (Plugin.BLE.Abstractions.Contracts.BluetoothState.On != bluetoothState)
            {
                isBluetoothTurnedOn = false;
            }

            return isBluetoothTurnedOn;
        }

        /// <summary>
        /// implementation to addhoc validate connected state of device
        /// </summary>
        /// <param name="device"> device to be checked for connected state</param>
        /// <returns> connected state as true or false </returns>
        public bool IsDeviceConnected(IDevice device)
        {
            return DeviceState.Connected == device.State;
        }

        /// <summary>
        /// Gets the device
        /// </summary>
        /// <param name="guids">guids of the services </param>
        /// <returns>device</returns>
        public async Task<IList<IDevice>> GetDevices(Guid[] guids = null)
        {
            IList<IDevice> devices = new List<IDevice>();
            // Platforms other than Android and iOS fall through and get the empty list created
            // above.
            if (AppData.ApplicationPlatform == EnumPlatform.Android)
            {
                devices = await GetDevicesAndroid(guids);
             }
            else if ( EnumPlatform.IOs == AppData.ApplicationPlatform)
            {
                devices = await GetDevicesIos(guids);
             }
            return devices;
        }

        /// <summary>
        /// Get listed paired devices in BLuetooth stack before filtering
        /// </summary>
        /// <returns> Paired devices</returns>
        public List<IDevice> GetPairedDevicesAndroid()
        {
            // Returns the stack's list unfiltered, unlike GetDevices, which filters by service or
            // by advertisement.
            return _adapter.GetSystemConnectedOrPairedDevices();
        }

        /// <summary>
        /// Connect to the device. If already paired with device, this will connect. 
        /// Otherwise pairing happens first and then connect
        /// </summary>
        public async Task<bool> Connect(IDevice device, bool isAutoConnect = false)
        {
            try
            {
                // Unlike ConnectWithTimeout, there is no timeout and no retry; the call waits for
                // the adapter without a cancellation token.
                IConnectParameters connectParameters = new ConnectParameters(isAutoConnect);
                await _adapter.ConnectToDeviceAsync(device, connectParameters);
                // The result comes from the device state after the call rather than from the call
                // itself.
                return device.State == DeviceState.Connected;
            }
            catch (DeviceConnectionException deviceConnectionException)
            {
                throw new BluetoothLeException("DeviceConnectionException occured in Connect()", deviceConnectionException);
            }
            catch (Exception exception)
            {
                // Other failures are wrapped in a plain Exception rather than
                // BluetoothLeException, so callers that catch only BluetoothLeException will not
                // see them.
                throw new Exception("An unknown exception occured in Connect()", exception);
            }   
        }

        /// <summary>
        /// Connect to the device by known device guid. 
        /// </summary>
        public async void Reconnect(Guid deviceGuid)
        {
            // As an async void method, this hands control back to the caller at the first await,
            // and the caller cannot observe the outcome. Failures are only logged below and never
            // rethrown.
            try
            {
                // Auto-connect is off, so this is a direct connect to the device with this Guid.
                var connectParameters = new ConnectParameters(false);
                await _adapter.ConnectToKnownDeviceAsync(deviceGuid, connectParameters);
            }

            catch (DeviceConnectionException deviceConnectionException)
            {
                Log.Exception(new BluetoothLeException("DeviceConnectionException occured in Connect()", deviceConnectionException));
            }

            catch (Exception exception)
            {
                Log.Exception(new Exception("An unknown exception occured in Connect()", exception));
            }
            
        }

        /// <summary>
        /// Disconnect from the device and maintain the pair
        /// </summary>
        /// <param name="device">Device to be disconnected</param>
        public async Task Disconnect(IDevice device)
        {
            await _adapter.DisconnectDeviceAsync(device);
        }

        /// <summary>
        /// Get the service associated with a UUId from Device
        /// </summary>
        /// <param name="connectedDevice">Device to fetch services from</param>
        /// <param name="serviceUuid">service UUID</param>
        /// <returns>service object</returns>
        public async Task<IService> GetService(IDevice connectedDevice, string serviceUuid)
        {   
            // Returns null for a device that is not connected instead of querying it, and
            // GetCharacteristic then passes that null on. A serviceUuid that is not a valid Guid
            // string makes Guid.Parse throw FormatException, which is not caught here.
            if (DeviceState.Connected == connectedDevice.State)
            {
                return await connectedDevice.GetServiceAsync(Guid.Parse(serviceUuid));
            }
            return null;
        }

        /// <summary>
        /// Get the characteristic stored in the service
        /// </summary>
        /// <param name="service">service to fetch characteristic from</param>
        /// <param name="characteristicUuid">charateristic uuid</param>
        /// <returns>characteristic object</returns>
        public async Task<ICharacteristic> GetCharacteristic(IService service, string characteristicUuid)
        {
                // A null service, for example from GetService on a disconnected device, yields
                // null. Read then returns an empty array and Write returns false for it.
                if (service != null)
            {
                return await service.GetCharacteristicAsync(Guid.Parse(characteristicUuid));
            }
            return null;
        }

        /// <summary>
        /// Read the value from characteristic
        /// </summary>
        /// <param name="characteristic">characteristic to read the value from</param>
        /// <returns>value</returns>
        public async Task<byte[]> Read(ICharacteristic characteristic)
        {
            // A null characteristic produces this empty array, so callers get no data rather than
            // an exception.
            var returnByteArray = new byte[0];
            try
            {
                if (characteristic != null)
                {
                    Log.Message(string.Format("{0} read characteristic : {1}", LogTag, characteristic.Id.ToString()));
                    returnByteArray = await characteristic.ReadAsync();
                    Log.Message(string.Format("{0} Read data: : {1}", LogTag, characteristic.StringValue));
                   
                }
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // The specific catches come before the general one so each failure keeps its own
                // message. Every failure leaves as BluetoothLeException with the original as its
                // inner exception.
                throw new BluetoothLeException("InvalidOperationException occured in Read() ", invalidOperationException);
            }
            catch (CharacteristicReadException characteristicReadException)
            {
                throw new BluetoothLeException("CharacteristicReadException occured in Read() ", characteristicReadException);
            }
            catch (Exception exception)
            {
                throw new BluetoothLeException("Exception occured in Read() ", exception);
            }

            return returnByteArray;
        }

        /// <summary>
        /// Write the value into a specific characteristic
        /// </summary>
        /// <param name="characteristic">characteristic to write </param>
        /// <param name="dataBytes">value to be written</param>
        /// <returns>true on success else false</returns>
        public async Task<bool> Write(ICharacteristic characteristic, byte[] dataBytes)
        {
            // Stays false when the characteristic is null, and the failure message below is logged
            // in that case too.
            var isWriteSucceeded = false;
            try
            {
                if (characteristic != null)
                {
                    isWriteSucceeded = await characteristic.WriteAsync(dataBytes);
                }

                Log.Message(LogTag + (isWriteSucceeded ? "Data written successfully" : "Write data to characteristic failed"));
            }
            catch (InvalidOperationException invalidOperationException)
            {
                throw new BluetoothLeException("InvalidOperationException occured in Write() ", invalidOperationException);
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw new BluetoothLeException("ArgumentNullException occured in Write() ", argumentNullException);
            }
            catch (Exception exception)
            {
                throw new BluetoothLeException("Exception occured in Write() ", exception);
            }

            return isWriteSucceeded;
        }

        /// <summary>
        /// Subscribe for notifications or indications of the characteristic
        /// </summary>
        /// <param name="characteristic">characteristic to subscribe</param>
        /// <param name="callback">callback which will be called on notify or indicate</param>
        public async Task<bool> StartNotify(ICharacteristic characteristic, Action<string, string, byte[]> callback)
        {
            try
            {
                // The handler is attached before updates are started, so the first notification is
                // not missed. Each call attaches it again, so after a repeat call for the same
                // characteristic the shared handler runs once per attachment for each update.
                characteristic.ValueUpdated += CharacValueUpdated;
                await characteristic.StartUpdatesAsync();

                // The first callback registered for a characteristic Id is kept, and a later call
                // with another callback does not replace it. A null callback is not stored, so
                // updates for that characteristic reach no one.
                if (!_notificationDictionary.ContainsKey(characteristic.Id))
                {
                    if (callback != null) _notificationDictionary.Add(characteristic.Id, callback);
                }

                Log.Message(string.Format("{0} Subcsribed for updates", LogTag));
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw new BluetoothLeException("ArgumentNullException occured in StartNotify() ", argumentNullException);
            }
            catch (ArgumentException argumentException)
            {
                throw new BluetoothLeException("ArgumentException occured in StartNotify() ", argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                throw new BluetoothLeException("InvalidOperationException occured in StartNotify() ", invalidOperationException);
            }
            catch (Exception exception)
            {
                throw new BluetoothLeException("Exception occured in StartNotify() ", exception);
            }
            
            // Returns true whenever no exception occurred. Every failure, including a
            // NullReferenceException from a null characteristic, leaves as BluetoothLeException.
            return true;
        }

        /// <summary>
        /// Unsubscribe for notifications or indications of the characteristic
        /// </summary>
        /// <param name="characteristic">characteristic to unsubscribe</param>
        public void StopNotify(ICharacteristic characteristic)
        {
            try
            {
                if (characteristic != null)
                {
                    characteristic.ValueUpdated -= CharacValueUpdated;
                    // StopUpdatesAsync is started but not awaited, so StopNotify returns before
                    // the stop completes, and errors raised later by that task do not reach the
                    // catch blocks below.
                    characteristic.StopUpdatesAsync();

                    // Removing an Id that has no entry does nothing, because Dictionary.Remove
                    // just returns false.
                    _notificationDictionary.Remove(characteristic.Id);
                    Log.Message(string.Format("{0} Unsubcsribed for updates : {1}", LogTag, characteristic.Id));
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw new BluetoothLeException("ArgumentNullException occured in StopNotify() ", argumentNullException);
            }
            catch (Exception exception)
            {
                throw new BluetoothLeException("Exception occured in StopNotify() ", exception);
            }
        }

        /// <summary>
        /// Register for Bluetooth LE connection on/off state notify
        /// </summary>
        public void RegisterConnectionState(Action<IDevice, EnumBleConnectionState> callback)
        {
            // Replaces any earlier callback; only one listener is kept.
            _connectionChangeCallback = callback;

            // Each call adds another StateChanged subscription, while UnRegisterConnectionState
            // removes one.
            _bluetoothLe.StateChanged += BluetoothLeStateChanged;

            // Device connect, disconnect and loss events are wired here if Bluetooth is on when
            // registering. Turning Bluetooth on later wires them from the state change handler.
            if (GetBleState())
            {
                _adapter.DeviceConnected += DeviceConnect;
                _adapter.DeviceDisconnected += DeviceDisconnect;
                _adapter.DeviceConnectionLost += DeviceConnectionLoss;
            }
        }

        public void UnRegisterConnectionState()
        {
            // The callback is cleared first, so any event still arriving finds null and is skipped
            // by the ?.Invoke calls.
            _connectionChangeCallback = null;
            _bluetoothLe.StateChanged -= BluetoothLeStateChanged;

            // Device handlers are detached whether or not Bluetooth was on when they were
            // attached.
            _adapter.DeviceConnected -= DeviceConnect;
            _adapter.DeviceDisconnected -= DeviceDisconnect;
            _adapter.DeviceConnectionLost -= DeviceConnectionLoss;
        }

        /// <summary>
        /// Get all connected devices from bluetooth stack
        /// </summary>
        public IList<IDevice> GetConnectedDevices()
        {
            return _adapter.ConnectedDevices;
        }

        #endregion IBleAdapter

        #region Private methods

        /// <summary>
        /// Get connected or paired hearing instruments devices with the hearing instrument service Ids
        /// </summary>
        /// <param name="guids">service ids</param>
        private async Task<IList<IDevice>> GetDevicesIos(Guid[] guids)
        {
            try
            {
                // The two service Ids are parsed from HiInformation strings, and a parse failure
                // is wrapped below. The method has no await, so it runs synchronously and returns
                // a completed task.
                var serviceIds = new[] { Guid.Parse(HiInformation.TaltalinHiServiceV5),Guid.Parse(HiInformation.TaltalinHiServiceV6)};
                return _adapter.GetSystemConnectedOrPairedDevices(serviceIds);
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw new BluetoothLeException("ArgumentNullException occured in GetDevicesIos() ", argumentNullException);
            }
            catch (FormatException formatException)
            {
                throw new BluetoothLeException("FormatException occured in GetDevicesIos() ", formatException);
            }
        }       
        /// <summary>
        /// Scan for hearing instruments devices on Android
        /// </summary>
        /// <param name="guids">service ids</param>
        private async Task<IList<IDevice>> GetDevicesAndroid(Guid[] guids)
        {
            try
            {
                IList<IDevice> devices = new List<IDevice>();

                // Set on the shared adapter before each scan, so it also applies to any other scan
                // on the same adapter.
                _adapter.ScanTimeout = HiScanDuration;

                // These handlers are added on every call to the shared static adapter and are
                // removed once the scan ends, so each scan fills only its own list.
                EventHandler scanTimeoutHandler = (sender, e) =>
                {
                    // Runs when the scan timeout elapses. The stop call is not awaited.
                    _adapter.StopScanningForDevicesAsync();
                };
                _adapter.ScanTimeoutElapsed += scanTimeoutHandler;

                EventHandler<DeviceEventArgs> deviceDiscoveredHandler = (sender, e) =>
                {
                    // Only devices that pass the advertisement filter are kept, while every
                    // discovered device is logged.
                    if (IsValidHi(e.Device))
                    {
                        devices.Add(e.Device);
                    }
                    Log.Message(string.Format("{0} Discovered: {1}", LogTag, e.Device.Name));
                };
                _adapter.DeviceDiscovered += deviceDiscoveredHandler;

                try
                {
                    // Awaits the whole scan. The finally block detaches both handlers even when
                    // the scan throws, so a failed scan leaves no stale handlers on the shared
                    // adapter.
                    await _adapter.StartScanningForDevicesAsync();
                }
                finally
                {
                    _adapter.ScanTimeoutElapsed -= scanTimeoutHandler;
                    _adapter.DeviceDiscovered -= deviceDiscoveredHandler;
                }

                // May be empty if no device passed the filter before the scan ended.
                return devices;
            }
            catch (NotSupportedException notSupportedException)
            {
                // Only NotSupportedException is wrapped; any other scan failure reaches the caller
                // unchanged.
                throw new BluetoothLeException("NotSupportedException occured in GetDevicesAndroid() ", notSupportedException);
            }
        }

        /// <summary>
        /// Filter Device-Advertisement-Record for valid hearing instrument
        /// </summary>
        /// <param name="bleDevice"> device to filter</param>
        /// <returns> is valid hearing instrument</returns>
        private bool IsValidHi(IDevice bleDevice)
        {
            // The lock is per instance, so two BleAdapter instances scanning on the shared adapter
            // do not block each other.
            lock (_lockObject)
            {
                // hiCount1 records a passing manufacturer record and hiCount2 a matching UUID
                // record. Both must be true for the device to count.
                var hiCount1 = false;
                var hiCount2 = false;

                foreach (var advertisementRecord in bleDevice.AdvertisementRecords) 
                {
                    // Record types are matched by their enum name as text. A manufacturer record
                    // that fails the company check rejects the device at once, even if the UUID
                    // record already matched.
                    if (advertisementRecord.Type.ToString() == "ManufacturerSpecificData")
                    {
                        {
                            hiCount1 = FilterTaltalinHi(advertisementRecord.Data);
                            if (!hiCount1) { return false; }
                        }
                    }
                    if (advertisementRecord.Type.ToString() == "UuidsIncomplete128Bit")
                    {
                        hiCount2 = FilterNonCrossHi(advertisementRecord.Data);
                    }
                    // Checked after every record, so the two records can appear in either order.
                    // For example, a UUID record first sets hiCount2, then a passing manufacturer
                    // record sets hiCount1 and the method returns true.
                    if ((hiCount1) && (hiCount2))
                    {
                        return true;
                    }
                }
                // No records, or only one of the two kinds passing, gives false.
                return false;
            }
        }

        /// <summary>
        ///  Filter HI based on Advertisement Type 3
        /// </summary>
        /// <param name="uuidsIncomplete128BitRecord"> uuid to filter</param>
        /// <returns>true for valid else false</returns>
        private bool FilterNonCrossHi(byte[] uuidsIncomplete128BitRecord)
        {
            // Two lowercase hex characters per byte, so a 16-byte record yields 32 characters.
            var sb = new System.Text.StringBuilder(uuidsIncomplete128BitRecord.Length * 2);
            foreach (byte value in uuidsIncomplete128BitRecord) { sb.AppendFormat("{0:x2}", value); }

            // The reference string loses its four dashes and is lowercased to 32 characters. The
            // record must equal it byte for byte in the same order, so a record that lists more
            // than one UUID, or has fewer than 16 bytes, does not match.
            if ("7D74F4BD-C74A-4431-862C-CCE884371592".Replace("-", "").ToLower() == sb.ToString())
            {
                  return true;
            }
            return false;
        }

        /// <summary>
        /// Filter HI based on Advertisement Type 255
        /// </summary>
        /// <param name="advertismentData">advertisement data type 255</param>
        /// <returns>true for valid else false</returns>
        private bool FilterTaltalinHi(byte[] advertismentData)
        {
            try
            {
                // Takes every even index of the four-character identifier and parses two hex
                // digits from there, so "ABCD" would give bytes AB then CD.
                var manuFactureIdentifierBytes = Enumerable.Range(0, TaltalinCompanyIdentifier.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(TaltalinCompanyIdentifier.Substring(x, 2), 16)).ToArray();

                // Swaps the two bytes, so "ABCD" would become CD, AB. This matches the
                // little-endian order in which a company identifier opens manufacturer-specific
                // data.
                var tmp = manuFactureIdentifierBytes[0];
                manuFactureIdentifierBytes[0] = manuFactureIdentifierBytes[1];
                manuFactureIdentifierBytes[1] = tmp;

                // Only the first two bytes of the record are compared, and anything after them is
                // ignored. Data shorter than two bytes throws IndexOutOfRangeException, which none
                // of the catches below handle, so it propagates out of this method.
                for (var i = 0; i < manuFactureIdentifierBytes.Length; i++)
                {
                    if (advertismentData[i] != manuFactureIdentifierBytes[i])
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw new BluetoothLeException("ArgumentNullException occured in FilterTaltalinHi() ", argumentNullException);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                throw new BluetoothLeException("ArgumentOutOfRangeException occured in FilterTaltalinHi() ", argumentOutOfRangeException);
            }
            catch (FormatException formatException)
            {
                throw new BluetoothLeException("FormatException occured in FilterTaltalinHi() ", formatException);
            }
            catch (OverflowException overflowException)
            {
                throw new BluetoothLeException("OverflowException occured in FilterTaltalinHi() ", overflowException);
            }
            
        }

        /// <summary>
        /// Handle bluetooth state changed event and notify to application.
        /// </summary>
        
        private void BluetoothLeStateChanged(object sender, BluetoothStateChangedArgs args)
        {
            Log.Message(string.Format("{0} BluetoothLeStateChanged event fired", LogTag));
            if (Plugin.BLE.Abstractions.Contracts.BluetoothState.On == args.NewState)
            {
                // The handlers are removed before being added, so they end up attached once
                // whether or not RegisterConnectionState or an earlier On transition already
                // attached them.
                _adapter.DeviceConnected -= DeviceConnect;
                _adapter.DeviceDisconnected -= DeviceDisconnect;
                _adapter.DeviceConnectionLost -= DeviceConnectionLoss;
                _adapter.DeviceConnected += DeviceConnect;
                _adapter.DeviceDisconnected += DeviceDisconnect;
                _adapter.DeviceConnectionLost += DeviceConnectionLoss;
                // Bluetooth state changes pass a null device to the callback.
                _connectionChangeCallback?.Invoke(null, EnumBleConnectionState.BluetoothTurnedOn);
            }
            else if (Plugin.BLE.Abstractions.Contracts.BluetoothState.Off == args.NewState)
            {
                // Device handlers stay attached while Bluetooth is off. States other than On and
                // Off are ignored.
                _connectionChangeCallback?.Invoke(null, EnumBleConnectionState.BluetoothTurnedOff);
            }
        }

        /// <summary>
        /// Handle bluetooth connection state changed event and notify to application.
        /// </summary>
        private void DeviceConnect(object sender, DeviceEventArgs args)
        {
            Log.Message(string.Format("{0} DeviceConnected event fired", LogTag));
            // Reached only while the device handlers are attached, which needs
            // RegisterConnectionState with Bluetooth on or a later On transition.
            _connectionChangeCallback?.Invoke(args.Device, EnumBleConnectionState.RfModeConnected);
        }

        /// <summary>
        /// Handle bluetooth disconnect state changed event and notify to application.
        /// </summary>

        private void DeviceDisconnect(object sender, DeviceEventArgs args)
        {
            Log.Message(string.Format("{0} DeviceDisconnected event fired", LogTag));
            _connectionChangeCallback?.Invoke(args.Device, EnumBleConnectionState.RfModeDisconnected);
        }

        private void DeviceConnectionLoss(object sender, DeviceErrorEventArgs args)
        {
            Log.Message(string.Format("{0} DeviceConnectionLost event fired", LogTag));
            // Connection loss reports the same state as a normal disconnect, so the callback
            // cannot tell them apart.
            _connectionChangeCallback?.Invoke(args.Device, EnumBleConnectionState.RfModeDisconnected);
        }
        /// <summary>
        /// Notify the subscribed characteristic value
        /// </summary>
        private void CharacValueUpdated(object sender, CharacteristicUpdatedEventArgs args)
        {
            try
            {
                Log.Message(string.Format("{0} Characteristic value updated", LogTag));

                var characteristic = args.Characteristic;

                // Turning the Id into text, upper-casing it and parsing it back yields the same
                // Guid, since Guid parsing ignores case. The dictionary lookup uses that Guid.
                var characteristicUUID = args.Characteristic.Id.ToString();

                characteristicUUID = characteristicUUID.ToUpper();

                var characteristicGuid = new Guid(characteristicUUID);

                Action<string, string, byte[]> callback;

                // With no entry, callback stays null and the update is dropped.
                _notificationDictionary.TryGetValue(characteristicGuid, out callback);

                if (callback != null)
                {
                    // Passes the characteristic Id and the owning device's Id as strings, plus the
                    // characteristic's current value.
                    callback(characteristic.Id.ToString(), args.Characteristic.Service.Device.Id.ToString(), characteristic.Value);
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                // Only these three exception types are logged. Any other exception, including one
                // thrown by the callback, propagates to the code that raises ValueUpdated.
                Log.Exception(argumentNullException);
            }
            catch (FormatException formatException)
            {
                Log.Exception(formatException);
            }
            catch (OverflowException overflowException)
            {
                Log.Exception(overflowException);
            }
        }

      #endregion Private methods
    }
}
