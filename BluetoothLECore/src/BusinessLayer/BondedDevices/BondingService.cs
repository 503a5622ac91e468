/*
 * Tracks which devices are bonded to the paired hearing instruments and clears them.
 * StartBondedDeviceDiscovery resets the lists and, one second later, asks both sides to report
 * their bonded devices. Each report arrives as an 8-byte notification on the bonding
 * characteristic, subscribed through RegisterBondedDeviceInfo.
 * BondedDeviceInfoNotificationReceived parses it, files it under the left or right list by the
 * sender's RF address, merges it into the combined list and notifies the UI. Clearing sends a
 * request whose first argument is 2 (discovery uses 1) with a device handle, then reruns discovery
 * after two seconds so the lists are rebuilt from fresh reports.
 */
using Acoustic.Core.BusinessLayer;

using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.BondedDevices
{
    /// <summary>
    /// This class implements the common functionalities related to Bonding operations.
    /// </summary>
    public class BondingService : IBondingService
    {
        #region Constants
        private const string LogTag = "BondedDeviceManager";
        #endregion

        #region Members

        /// <summary>
        /// This is a list of bonded devices.
        /// </summary>
        private List<BondedDevice> _bondedDeviceListRight;
        /// <summary>
        /// Per-side lists keep each device with the handle that side reported. ClearBondedDevice
        /// looks up the handle here for each side separately.
        /// </summary>
        private List<BondedDevice> _bondedDeviceListLeft;
        /// <summary>
        /// Combined list with one entry per address, built through IBondedDeviceProcessor and
        /// returned by GetAllBondedDevices. It is null until StartBondedDeviceDiscovery first runs.
        /// </summary>
        private List<BondedDevice> _bondedDeviceList;

        private readonly Lazy<IBleAdapter> _bleAdapterObj;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IBleNotificationManager _bleNotificationManager;
        private readonly IBondedDeviceProcessor _bondedDeviceProcessor;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IBleDeviceAccess _bleDeviceAccess;
        private readonly PairedHis _pairedHis;
        private readonly FirmwareVolumeTuning _firmwareVolumeTuning;
        #endregion

        #region C'tor
        public BondingService(Lazy<IBleAdapter> bleAdapter,
                              IFoundationConfigurationManager configurationManager,
                              IBleNotificationManager bleNotificationManager,
                              IBondedDeviceProcessor bondedDeviceProcessor,
                              IBleAnswerParser bleAnswerParser, IBleDeviceAccess deviceAccess, PairedHis pairedHis, FirmwareVolumeTuning firmwareVolumeTuning)
        {
            this._bleAdapterObj = bleAdapter;
            this._configurationManager = configurationManager;
            this._bleNotificationManager = bleNotificationManager;
            this._bondedDeviceProcessor = bondedDeviceProcessor;
            this._bleAnswerParser = bleAnswerParser;
            this._bleDeviceAccess = deviceAccess;
            this._pairedHis = pairedHis;
            this._firmwareVolumeTuning = firmwareVolumeTuning;
        }

        /// <summary>
        /// Resolves the lazy adapter on first use. If obtaining the value throws, the exception is
        /// logged and null is returned instead.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
            get
            {
                try
                {
                    return this._bleAdapterObj.Value;
                }
                catch (Exception exc)
                {
                    Log.Exception(exc);
                    return null;
                }
            }
        }

       
        #endregion

        #region Public Functions
        /// <summary>
        /// Returns all bonded devices.
        /// </summary>
        /// <returns></returns>
        public IList<BondedDevice> GetAllBondedDevices()
        {
            // Returns the live list, not a copy. It is null before the first discovery, and each
            // new discovery replaces it with a new object.
            return _bondedDeviceList;
        }

        /// <summary>
        /// Clears all the bonded devices on this hearing instruments and refreshes the bonded device list after 2 seconds.
        /// </summary>
        /// <returns></returns>
        public void ClearAllBondedDevice()
        {
            // Handle 0 with both sides is sent for the clear-all case. The rediscovery 2000 ms
            // later runs as a task continuation and resets all three lists.
            _bleDeviceAccess.SendBondedDeviceRequest(2, 0, EnumEarSide.Both);
            Task.Delay(2000).ContinueWith(t =>
            {
                this.StartBondedDeviceDiscovery();
            });
        }

        /// <summary>
        /// Clears the specific bonded device on this hearing instruments and refreshes the bonded device list
        /// after 2 seconds.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public void ClearBondedDevice(BondedDevice device)
        {
            if (_configurationManager.IsBinuaralPairing)
            {
                // The device is looked up by address in each side's list to get that side's
                // handle. A result of 0 means it was not found there, so no request is sent for
                // that side.
                byte rightHandle = GetDeviceHandle(_bondedDeviceListRight, device);
                byte leftHandle = GetDeviceHandle(_bondedDeviceListLeft, device);
                if (rightHandle != 0)
                {
                    _bleDeviceAccess.SendBondedDeviceRequest(2, rightHandle, EnumEarSide.Right);
                    Log.Message(string.Format("{0} Sent bonded device clear command for right: {1}", LogTag, rightHandle));
                }
                if (leftHandle != 0)
                {
                    // The left request goes out 500 ms after the right one. The log line below
                    // runs at once, before the delayed send actually happens.
                    Task.Delay(500).ContinueWith(arg =>
                    {
                        this._bleDeviceAccess.SendBondedDeviceRequest(2, leftHandle, EnumEarSide.Left);
                    });
                    Log.Message(string.Format("{0} Sent bonded device clear command for left: {1}", LogTag, leftHandle));
                }
            }
            else
            {
                // With a single paired side, the handle stored on the passed device is sent as it
                // is.
                _bleDeviceAccess.SendBondedDeviceRequest(2, device.DeviceHandle, _configurationManager.PairedHiSide);
                Log.Message(string.Format("{0} Sent bonded device clear command for {1} : Device Handle {2}", LogTag, _configurationManager.PairedHiSide, device.DeviceHandle));
            }
            // Removed from the combined list at once; the rediscovery two seconds later replaces
            // the whole list anyway.
            this._bondedDeviceList.Remove(device);
            Task.Delay(2000).ContinueWith(t =>
            {
                this.StartBondedDeviceDiscovery();
            });
        }

        public async Task<bool> RegisterBondedDeviceInfo(IDevice hi)
        {
            if (hi != null)
            {
                // Subscribes to the bonding characteristic, the same UUID that BleAnswerParser
                // maps to ParseBondedDevice. A null device returns false without touching the
                // adapter.
                var characteristic = _pairedHis.GetCharacteristic(hi, "34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                return await _bleAdapter.StartNotify(characteristic, BondedDeviceInfoNotificationReceived);
            }
            return false;
        }

        public async Task UnregisterBondedDeviceInfo(IDevice hi)
        {
            if (hi != null)
            {
                var characteristic = _pairedHis.GetCharacteristic(hi, "34DFC7CB-5252-430B-BA6D-DF2FE87914E7");
                _bleAdapter.StopNotify(characteristic);
            }
        }

        public void StartBondedDeviceDiscovery()
        {
            // New lists are created before the request goes out, so devices gathered in an earlier
            // round are dropped. The request itself waits one second and uses handle 0 for both
            // sides.
            _bondedDeviceList = new List<BondedDevice>();
            _bondedDeviceListLeft = new List<BondedDevice>();
            _bondedDeviceListRight = new List<BondedDevice>();
            Task.Delay(1000).ContinueWith(t =>
            {
                _bleDeviceAccess.SendBondedDeviceRequest(1, 0, EnumEarSide.Both);
            });
        }
        /// <summary>
        /// Notification handler for notification on bonded device characteristic.
        /// It parses the data received from device and sends notificatio to UI.
        /// </summary>
        /// <param name="characteristic">This variable shows on which characteristics this notification has been received.</param>
        /// <param name="hiId"></param>
        /// <param name="data">This is the notification data.</param>
        private void BondedDeviceInfoNotificationReceived(string characteristic, string hiId, byte[] data)
        {
            // An RF address that matches neither configured side gives None. Such a device is
            // still merged into the combined list but into neither side list.
            EnumEarSide hiSideStatusValue = GetEarSide(hiId);
            if (data != null && data.Length == 8)
            {
                // The length check matches the parser's own 8-byte rule, so the lookup by this
                // UUID yields a parsed device for this data.
                BondedDevice bondedDevice = _bleAnswerParser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", data);
                
                // Only phone clips are kept, plus VcsStreaming devices when IsLowerVersionFirmware
                // is false. Any other type is dropped without touching the lists or the UI.
                if (bondedDevice.DeviceType == EnumBondedDeviceType.PhoneClip || ((!_firmwareVolumeTuning.IsLowerVersionFirmware()) && bondedDevice.DeviceType == EnumBondedDeviceType.VcsStreaming))
                {
                    Log.Message(string.Format("{0}", LogTag) + string.Format("Device Type: {0} :: DeviceHandle: {1}", bondedDevice.DeviceType, bondedDevice.DeviceHandle));
                    switch (hiSideStatusValue)
                    {
                        case EnumEarSide.Left:
                            _bondedDeviceListLeft.Add(bondedDevice);
                            break;
                        case EnumEarSide.Right:
                            _bondedDeviceListRight.Add(bondedDevice);
                            break;
                        default:
                            Log.Warning(string.Format("{0}", LogTag) + "Default case executed in switch : EnumEarSide.None or EnumEarSide.Both");
                            break;
                    }
                    // A device reported by both sides appears once in the combined list, carrying
                    // the handle from whichever report arrived first.
                    _bondedDeviceList = _bondedDeviceProcessor.MergeBondedDeviceList(_bondedDeviceList, bondedDevice);
                    // The UI notification carries only the characteristic, with a null payload.
                    _bleNotificationManager.NotifyUi(characteristic, null);
                }
            }
        }

        /// <summary>
        /// Returns the handle of the first entry with a matching address, or 0 when none matches,
        /// so a real handle of 0 is indistinguishable from not found.
        /// </summary>
        private byte GetDeviceHandle(List<BondedDevice> deviceList, BondedDevice device)
        {
            foreach (BondedDevice leftDevice in deviceList)
            {
                if (CompareDeviceAddress(leftDevice.DeviceAddress, device.DeviceAddress))
                {
                    return leftDevice.DeviceHandle;
                }
            }
            return 0;
        }

        private EnumEarSide GetEarSide(string hiId)
        {
            // Equals needs an exact string match with the configured RF address, and a null hiId
            // throws here.
            if (hiId.Equals(_configurationManager.RfAddressLeft))
            {
                return EnumEarSide.Left;
            }
            if (hiId.Equals(_configurationManager.RfAddressRight))
            {
                return EnumEarSide.Right;
            }
            return EnumEarSide.None;
        }

        /// <summary>
        /// The length comes from address1, so extra bytes in address2 are ignored and a shorter
        /// address2 throws IndexOutOfRangeException.
        /// </summary>
        private bool CompareDeviceAddress(byte[] address1, byte[] address2)
        {
            bool isDevice = true;
            for (int i = 0; i < address1.Length; i++)
            {
                if (address1[i] != address2[i])
                {
                    isDevice = false;
                }
            }
            return isDevice;
        }
        #endregion
    }
}
