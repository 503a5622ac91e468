/*
 * Finds nearby hearing instruments, lets the user pick one entry, then bonds and connects the
 * devices behind it on Android. GetDiscoveredDevices starts from the already-bonded devices and,
 * if asked, adds scanned devices. It briefly connects to each one to read its firmware version,
 * ear side, Hi id and partner Hi id, then disconnects. It then groups devices whose ids reference
 * each other into single binaural entries. Pair depends on that state, because it indexes
 * _discoverableDeviceList and matches GUIDs against _currentlyAvailableDeviceList, so discovery
 * must run first. Bonding waits on a bond-state broadcast receiver with a timeout, and the final
 * connection is left to the shared IBlePairingManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using BluetoothLE.Droid.ApplicationLayer.Uitilities;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;

namespace BluetoothLE.Droid.ApplicationLayer.PairingManager
{
    /// <summary>
    /// Wraps the platform-independent IBlePairingManager and adds the Android-only steps of
    /// scanning, probing devices and bonding.
    /// </summary>
    public class AndroidPairingManager : IAndroidPairingManager
    {
        #region Member Variables

        /// <summary>
        /// variable is used to store HiFirmwareVersion
        /// </summary>
        private const string HiFirmwareVersion5 = "5";

        /// <summary>
        /// Prefix for every log message written by this class.
        /// </summary>
        private const string LogTag = "AndroidBlePairingManager";

        /// <summary>
        /// Defines timeout for bonding to happen
        /// </summary>
        private const int BondingTimeout = 15000;

        /// <summary>
        /// Defines the time out for connection
        /// </summary>
        private const int ConnectTimeOut = 5000;

        /// <summary>
        /// Event raised on a successful bond
        /// </summary>
        public static EventHandler OnSuccessfulBond;

        /// <summary>
        /// Used for bond checks and for CreateBond, the Android-specific operations that
        /// IBleAdapter does not cover.
        /// </summary>
        private readonly IAndroidBleAdapter _androidBleAdapter;
        private readonly IBleAdapter _bleAdapter;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IBlePairingManager _blePairingManager;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;
        private readonly IFoundationConfigurationManager _configurationManager;
        /// <summary>
        /// Refilled by each GetDiscoveredDevices call, and that same instance is returned to the
        /// caller, so a list held by the caller changes when discovery runs again.
        /// </summary>
        private readonly IList<DiscoveredHi> _discoverableDeviceList;
        /// <summary>
        /// The receiver for bond state changes
        /// </summary>
        private BluetoothBondBroadcastReceiver _broadcastReceiver;

        /// <summary>
        /// Variable is used to store the device list in discovery
        /// </summary>
        private IList<IDevice> _currentlyAvailableDeviceList;

        /// <summary>
        /// variable is used to store paired his information
        /// </summary>
        private readonly PairedHis _pairedHis;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Constructor of the pairing manager class
        /// </summary>
        public AndroidPairingManager(IBleAdapter bleAdapter, IAndroidBleAdapter androidBleAdapter, IFoundationConfigurationManager configurationManager, IBleAnswerParser bleAnswerParser, IBlePairingManager blePairingManager, PairedHis pairedHis, IFirmwareVersionCheck firmwareVersionCheck)
        {
            _bleAdapter = bleAdapter;
            _androidBleAdapter = androidBleAdapter;
            _configurationManager = configurationManager;
            _bleAnswerParser = bleAnswerParser;
            _blePairingManager = blePairingManager;
            _pairedHis = pairedHis;
            _firmwareVersionCheck = firmwareVersionCheck;
            // Replaced in GetDiscoveredDevices by the adapter's paired-device list, so this empty
            // list only matters if Pair runs before any discovery.
            _currentlyAvailableDeviceList = new List<IDevice>();
            _discoverableDeviceList = new List<DiscoveredHi>();
        }

        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// This method is used for to get list of selected id Devices
        /// </summary>
        public IList<IDevice> GetDevicesToBeConnected(EnumEarSide earSide = EnumEarSide.Both)
        {
            // Upper-casing makes the lookup below case-insensitive against the upper-cased device
            // ids; a missing address stays null and is skipped by the IsNullOrEmpty checks.
            var leftRfAddress = _configurationManager.RfAddressLeft?.ToUpper();
            var rightRfAddress = _configurationManager.RfAddressRight?.ToUpper();
            var devicesToBeConnected = new List<IDevice>();
            var discoveredDevices = new Dictionary<string, IDevice>();
            // Keys are the upper-cased device ids; Dictionary.Add needs them to be unique and
            // throws ArgumentException on a repeated id.
            foreach (var device in _bleAdapter.GetPairedDevicesAndroid())
            {
                discoveredDevices.Add(device.Id.ToString().ToUpper(), device);
            }
            // Left is also taken when both sides are requested.
            if (earSide == EnumEarSide.Left || EnumEarSide.Both == earSide)
            {
                if (!string.IsNullOrEmpty(leftRfAddress) && discoveredDevices.ContainsKey(leftRfAddress))
                {
                    devicesToBeConnected.Add(discoveredDevices[leftRfAddress]);
                }
            }
            if (EnumEarSide.Right == earSide || EnumEarSide.Both == earSide)
            {
                if (!string.IsNullOrEmpty(rightRfAddress) && discoveredDevices.ContainsKey(rightRfAddress))
                {
                    devicesToBeConnected.Add(discoveredDevices[rightRfAddress]);
                }
            }
            // Decides whether the match counts as complete. In binaural mode, Both with two
            // matches returns both devices, and any request with exactly one match returns that
            // one. For example, asking for Both when only the right address is paired returns a
            // list holding the right device. In monaural mode only a single match is accepted, so
            // Both with two matches falls through to null.
            if (IsBinaural())
            {
                if (EnumEarSide.Both == earSide && 2 == devicesToBeConnected.Count)
                {
                    return devicesToBeConnected;
                }
                if (1 == devicesToBeConnected.Count)
                {
                    return devicesToBeConnected;
                }
            }
            else
            {
                if (1 == devicesToBeConnected.Count)
                {
                    return devicesToBeConnected;
                }
            }
            // Returns null rather than an empty list when the match is incomplete, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// This method is used for to find the discovered devices based on devices condition
        /// </summary>
        /// <param name="isScanningRequired">true for scanning for devices</param>
        /// <returns>
        /// list of discovered Hi
        /// </returns>
        public async Task<IList<DiscoveredHi>> GetDiscoveredDevices(bool isScanningRequired = true)
        {
            // Resets the previous discovery results so stale entries cannot be selected by a later
            // Pair call.
            _currentlyAvailableDeviceList.Clear();
            _discoverableDeviceList.Clear();
            IList<ConnectableHi> connectableDeviceList = new List<ConnectableHi>();
            _currentlyAvailableDeviceList = _bleAdapter.GetPairedDevicesAndroid();
            if (isScanningRequired)
            {
                // Scanned devices are added only if their Id is not already among the bonded
                // devices, so each device is probed once.
                var devices = await _bleAdapter.GetDevices();
                foreach (var newDevice in devices)
                {
                    if (!_currentlyAvailableDeviceList.Any(device => device.Id == newDevice.Id))
                    {
                        _currentlyAvailableDeviceList.Add(newDevice);
                    }
                }
            }
            // Devices are probed one at a time, and each gets ConnectTimeOut (5000 ms) to connect.
            // A timeout or any other failure is logged and the device is left out of the results.
            for (int i = 0; i < _currentlyAvailableDeviceList.Count; i++)
            {
                var isConnectSuccess = false;
                try
                {
                    isConnectSuccess = await _bleAdapter.ConnectWithTimeout(_currentlyAvailableDeviceList[i], ConnectTimeOut, false);
                }
                catch (TaskCanceledException ex)
                {
                    Log.Error(LogTag + " " + "Connection has been timed out for the initial connection try with " + $"{_currentlyAvailableDeviceList[i].Name}");
                 
                    Log.Exception(ex);
                }
                catch (Exception ex)
                {
                    Log.Error(LogTag + " " + "Exception thrown at initial connection try with " + $"{_currentlyAvailableDeviceList[i].Name}");
                    Log.Exception(ex);
                }
                if (isConnectSuccess)
                {
                    // Passes the list index i, which ReadConnectedHi uses both to look up the
                    // device and as the ConnectableHi id. A failed read returns false and adds
                    // nothing, so that device simply does not appear.
                    await ReadConnectedHi(i, connectableDeviceList);
                    try
                    {
                        // Disconnects after probing so the devices are free for the later bond and
                        // connect. A failed disconnect is only logged.
                        await _bleAdapter.Disconnect(_currentlyAvailableDeviceList[i]);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(LogTag + " " + $"Unable to disconnect {_currentlyAvailableDeviceList[i].Name}");
                        Log.Exception(ex);
                    }
                }
            }
            // Builds the grouped result from the devices that were read successfully.
            CreateDiscoverableHiList(connectableDeviceList);
            return _discoverableDeviceList;
        }

        /// <summary>
        /// This method is used for bonding the device and connects to Hi
        /// </summary>
        public async Task<EnumBlePairingStatus> Pair(int selctedDiscoveredDeviceId)
        {
            IList<IDevice> devicesTobePaired = new List<IDevice>();
            IList<string> guids = new List<string>();
            // The argument is a position in _discoverableDeviceList from the last discovery; a
            // value outside its range throws.
            guids = _discoverableDeviceList[selctedDiscoveredDeviceId].Guids;
            // Each GUID is matched case-insensitively against the available devices, and the first
            // match is taken. GUIDs with no matching device are dropped without error.
            foreach (var guid in guids)
            {
                foreach (var availableDevice in _currentlyAvailableDeviceList)
                {
                    if (guid.ToUpper().Equals(availableDevice.Id.ToString().ToUpper()))
                    {
                        devicesTobePaired.Add(availableDevice);
                        break;
                    }
                }
            }
            // Bonding must succeed for every selected device before any connection attempt starts.
            var isBondSuccessful = await BondToHis(devicesTobePaired);
            if (!isBondSuccessful)
            {
                return EnumBlePairingStatus.HIPairingFail;
            }
            // The RF-state flag is set only after bonding has succeeded.
            SetHiRfStateFlag(true);
            return await ConnectToHis(devicesTobePaired);
        }

        /// <summary>
        /// This method is used re-connect to Hi
        /// </summary>
        /// <returns>
        /// EnumBlePairingStatus
        /// </returns>
        public async Task<EnumBlePairingStatus> Repair()
        {
            // If at least one side is stored, both sides are passed, so one entry in the list may
            // be null. When neither side is stored, null is passed instead of a list.
            if(_pairedHis.RightHi != null || _pairedHis.LeftHi != null)
            { 
                return await _blePairingManager.Pair(new List<IDevice>{_pairedHis.LeftHi, _pairedHis.RightHi});
            }
            return await _blePairingManager.Pair(null);
        }

        /// <summary>
        /// This method is used to disconnect from Hi
        /// </summary>
        public async Task Unpair()
        {
            await _blePairingManager.Unpair();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// This method is used to bond to the given Hi devices that are not bonded yet
        /// </summary>
        private async Task<bool> BondToHis(IList<IDevice> devicesTobeConnected)
        {
            
            // Devices are bonded one after another, and devices that are already bonded are
            // skipped. An empty list returns true.
            foreach (var deviceTobeBonded in devicesTobeConnected)
            {
                if (!_androidBleAdapter.IsBleDeviceBonded(deviceTobeBonded))
                {
                    // A fresh completion source and receiver per device keep one device's bond
                    // event from completing another device's wait.
                    var tsBondingCompletionSource = new TaskCompletionSource<bool>();
                    _broadcastReceiver = new BluetoothBondBroadcastReceiver(tsBondingCompletionSource);
                    // The receiver is registered before CreateBond is called so that a bond-state
                    // change arriving right away is not missed.
                    AppData.ApplicationContext.RegisterReceiver(_broadcastReceiver, new IntentFilter("android.bluetooth.device.action.BOND_STATE_CHANGED"));

                    var isBondSuccessful = await Bond(deviceTobeBonded, tsBondingCompletionSource);
                    if (!isBondSuccessful)
                    {
                        // The receiver is unregistered on both paths. On failure the loop stops,
                        // so any later devices are never tried.
                        AppData.ApplicationContext.UnregisterReceiver(_broadcastReceiver);
                        return false;
                    }
                    AppData.ApplicationContext.UnregisterReceiver(_broadcastReceiver);
                }
            }
            return true;
        }

        /// <summary>
        /// This method is used to bond to the given Hi
        /// </summary>
        private async Task<bool> Bond(IDevice deviceTobeBonded, TaskCompletionSource<bool> tsBondingCompletionSource)
        {
            // Create a cancellation Token and Apply timeout
            using (var timeout = new CancellationTokenSource(BondingTimeout))
            {
                // Start bonding
                _androidBleAdapter.CreateBond(deviceTobeBonded);

                // Register Callback and cancel task on Timeout
                timeout.Token.Register(() =>
                {
                    // Runs when BondingTimeout (15000 ms) expires. It reports failure only if the
                    // receiver has not already completed the task.
                    if (!tsBondingCompletionSource.Task.IsCompleted)
                    {
                        Log.Error(LogTag + $" Bonding with {deviceTobeBonded.Name} has failed");
                        // TrySetResult is used because the receiver may complete the task at the
                        // same moment; whichever result comes first is the one that counts.
                        tsBondingCompletionSource.TrySetResult(false);
                    }
                });

                // Wait for bonding complete
                return await tsBondingCompletionSource.Task;
            }
        }

        /// <summary>
        /// This method is used to read the hi details such as Id,EarSide and RF address
        /// </summary>
        private async Task<bool> ReadConnectedHi(int id, IList<ConnectableHi> connectableDeviceList)
        {
            var isReadSuccessful = false;
            try
            {
                // 0x180A is the standard Device Information service and 0x2A26 is its Firmware
                // Revision String characteristic.
                var deviceInformationService = await _bleAdapter.GetService(_currentlyAvailableDeviceList[id], "0000180A-0000-1000-8000-00805F9B34FB");
                var firmwareReversionCharacteristic = await _bleAdapter.GetCharacteristic(deviceInformationService, "00002A26-0000-1000-8000-00805F9B34FB");
                var firmwareReversionByteValue = await _bleAdapter.Read(firmwareReversionCharacteristic);
                string firmwareVersion = _bleAnswerParser.Parse("00002A26-0000-1000-8000-00805F9B34FB", firmwareReversionByteValue);
                // The parsed firmware string is reduced to a version value that selects which
                // proprietary service layout to use.
                string version = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Hi, firmwareVersion);
                IService taltalinHiService;
                // Only a value of exactly "5" selects the V5 service; any other value, including
                // null, falls back to V6.
                if (version == HiFirmwareVersion5)
                {
                    taltalinHiService = await _bleAdapter.GetService(_currentlyAvailableDeviceList[id], HiInformation.TaltalinHiServiceV5);
                }
                else
                {
                    taltalinHiService = await _bleAdapter.GetService(_currentlyAvailableDeviceList[id], HiInformation.TaltalinHiServiceV6);
                }
                // The ear side, own Hi id and partner Hi id are all read from the service chosen
                // above, and the later pairing decisions depend on them.
                var earCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B8246C8-0F0C-40BB-B422-3770FA72A864");
                var hiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B82F55D-0F0C-40BB-B422-3770FA72A864");
                var partnerHiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B820369-0F0C-40BB-B422-3770FA72A864");
                var earValue = await _bleAdapter.Read(earCharacteristic);
                var hiIdValue = await _bleAdapter.Read(hiIdCharacteristic);
                var partnerHiIdValue = await _bleAdapter.Read(partnerHiIdCharacteristic);
                int earSideValue = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                string hiId = _bleAnswerParser.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864", hiIdValue);
                string partnerHiId = _bleAnswerParser.Parse("8B820369-0F0C-40BB-B422-3770FA72A864", partnerHiIdValue);
                // A value of 0 means Left and any other value means Right.
                var earSide = earSideValue == 0 ? EnumEarSide.Left : EnumEarSide.Right;
                // The entry stores the index into _currentlyAvailableDeviceList together with the
                // device's name, id text and RSSI. The id text later becomes the GUID that Pair
                // matches against.
                connectableDeviceList.Add(new ConnectableHi(id, hiId, partnerHiId, earSide, _currentlyAvailableDeviceList[id].Name, _currentlyAvailableDeviceList[id].Id.ToString(), _currentlyAvailableDeviceList[id].Rssi));
                // This is reached only when every read and parse succeeded; any exception leaves
                // the result false and adds no entry.
                isReadSuccessful = true;
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(LogTag + " " + "InvalidOperationException occured in Read() at initail connection with" + $"{_currentlyAvailableDeviceList[id].Name}");
                Log.Exception(ex);
            }
            catch (CharacteristicReadException ex)
            {
                Log.Error(LogTag + " " + "CharacteristicReadException occured in Read() at initail connection with" + $"{_currentlyAvailableDeviceList[id].Name}");
                Log.Exception(ex);
            }
            catch (Exception ex)
            {
                Log.Error(LogTag + " " + "Unknown Exception occured in Read() at initail connection with" + $"{_currentlyAvailableDeviceList[id].Name}");
                Log.Exception(ex);
            }
            return isReadSuccessful;
        }

        /// <summary>
        /// This method is used to set the hirfstate flag
        /// </summary>
        /// <param name="state"></param>
        private void SetHiRfStateFlag(bool state)
        {
            // The flag is written while AppMode is New, and the earlier mode is put back
            // afterwards so callers see no change in AppMode.
            var appMode = _configurationManager.AppMode;
            _configurationManager.AppMode = EnumAppMode.New;
            _configurationManager.IsHiInRfState = state;
            _configurationManager.AppMode = appMode;
        }

        /// <summary>
        /// This method is used check whether is it biaural or not
        /// </summary>
        private bool IsBinaural()
        {
            // Uses the same switch-and-restore of AppMode as SetHiRfStateFlag, but to read the
            // binaural setting.
            var appMode = _configurationManager.AppMode;
            _configurationManager.AppMode = EnumAppMode.New;
            var isBinaural = _configurationManager.IsBinuaralPairing;
            _configurationManager.AppMode = appMode;
            return isBinaural;
        }

        /// <summary>
        /// This method is used to create a discoverable hi list
        /// </summary>
        /// <param name="connectableDeviceList"></param>
        private void CreateDiscoverableHiList(IList<ConnectableHi> connectableDeviceList)
        {
            // Holds the indices already used as the second half of a binaural entry, so they do
            // not produce an entry of their own.
            IList<int> skipableIndexList = new List<int>();
            for (int i = 0; i < connectableDeviceList.Count; i++)
            {
                // An empty partner id marks a device with no partner; it becomes a single-side
                // entry, and only this case passes true.
                if (connectableDeviceList[i].PartnerHiId.Equals(""))
                {
                    _discoverableDeviceList.Add(new DiscoveredHi(connectableDeviceList[i].EarSide, connectableDeviceList[i].HiName, i, true, new List<string> { connectableDeviceList[i].Guid }, new Dictionary<EnumEarSide, int> { { connectableDeviceList[i].EarSide, connectableDeviceList[i].RssiSignalStrength } }));
                }
                else if (!skipableIndexList.Contains(i))
                {
                    bool isPairIdFound = false;
                    // Looks for any device whose partner id equals this device's Hi id. For
                    // example, A has HiId "10" and partner "20", and B has HiId "20" and partner
                    // "10". At i=0 (A), B's partner "10" matches, giving one Binaural entry with
                    // A's and B's GUIDs, and index 1 is then skipped.
                    for (int j = 0; j < connectableDeviceList.Count; j++)
                    {
                        if (connectableDeviceList[i].HiId.Equals(connectableDeviceList[j].PartnerHiId))
                        {
                            // The RSSI map is keyed by ear side. If both devices report the same
                            // side, this dictionary initializer throws on the duplicate key.
                            _discoverableDeviceList.Add(new DiscoveredHi(EnumEarSide.Binaural, connectableDeviceList[i].HiName, i, false, new List<string> { connectableDeviceList[i].Guid, connectableDeviceList[j].Guid }, new Dictionary<EnumEarSide, int> { { connectableDeviceList[i].EarSide, connectableDeviceList[i].RssiSignalStrength }, { connectableDeviceList[j].EarSide, connectableDeviceList[j].RssiSignalStrength } }));

                            skipableIndexList.Add(j);
                            isPairIdFound = true;
                            break;
                        }
                    }
                    // A device that has a partner id but no matching partner among the probed
                    // devices is still offered, as a single-side entry.
                    if (!isPairIdFound)
                    {
                        _discoverableDeviceList.Add(new DiscoveredHi(connectableDeviceList[i].EarSide, connectableDeviceList[i].HiName, i, false, new List<string> { connectableDeviceList[i].Guid }, new Dictionary<EnumEarSide, int> { { connectableDeviceList[i].EarSide, connectableDeviceList[i].RssiSignalStrength } }));
                    }
                }
            }
        }

        /// <summary>
        /// This method is used connect to Hi
        /// </summary>
        private async Task<EnumBlePairingStatus> ConnectToHis(IList<IDevice> devicesTobeConnected)
        {
            var blepairignState = await _blePairingManager.Pair(devicesTobeConnected);
            // A connection failure is reported as HIPairingOrConnectionFail; every other status is
            // passed through unchanged.
            if (EnumBlePairingStatus.HIConnectionFail == blepairignState || EnumBlePairingStatus.HIPairingOrConnectionFail == blepairignState)
            {
                return EnumBlePairingStatus.HIPairingOrConnectionFail;
            }else
            {
                return blepairignState;
            }
        }
        #endregion Private Methods
    }
}
