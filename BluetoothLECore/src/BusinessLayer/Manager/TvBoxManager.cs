/*
 * Starts and stops TV box streaming through the device access layer, reports whether the paired
 * hearing instruments are streaming, and finds a bonded TV box. Streaming status reads the latest
 * active program info per ear and counts TV box, phone or tinnitus sources as active. The
 * bonded-device queries scan the bonding service's list for the first entry whose DeviceType
 * converts to the Tvbox value.
 */
using System;
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.BondedDevices;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DataStructures.EnumDeviceType;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public class TvBoxManager : ITvBoxManager
    {
        private const string LogTag = "TvBoxManager";

        private readonly IActiveProgramInfoManager _activeProgramInfoManager;
        private readonly IBondingService _bondingService;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IBleDeviceAccess _bleDeviceAccess;


        /// <summary>
        /// Only stores its collaborators; no commands are sent at construction.
        /// </summary>
        public TvBoxManager(IBondingService bondingService,IActiveProgramInfoManager activeProgramInfoManager,IBleDeviceAccess deviceAccess,IFoundationConfigurationManager configurationManager)
        {
            _bondingService = bondingService;
            _activeProgramInfoManager = activeProgramInfoManager;
            _bleDeviceAccess = deviceAccess;
            _configurationManager = configurationManager;
        }
        /// <summary>
        /// Sends the Start value as a byte; nothing is returned about whether the device began
        /// streaming.
        /// </summary>
        public void StartStreaming()
        {
            _bleDeviceAccess.SendTvBoxStreamingCommand((byte)EnumStreamingCommand.Start);
        }

        /// <summary>
        /// Sends the Stop value as a byte, mirroring StartStreaming.
        /// </summary>
        public void StopStreaming()
        {
            _bleDeviceAccess.SendTvBoxStreamingCommand((byte) EnumStreamingCommand.Stop);
        }

        public bool IsStreamingActive()
        {
            bool isStreamingActive = false;
            // Only CONNECTED mode is evaluated; any other mode reports false without reading
            // program info.
            if (EnumAppMode.CONNECTED != _configurationManager.AppMode)
            {
                return isStreamingActive;
            }
            // Program info is fetched fresh on each call.
            Dictionary<EnumEarSide, BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo> activeProgramInfoDictionary = _activeProgramInfoManager.GetLatestActiveProgramInfo();
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo leftHi = null;
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo rightHi = null;
            // There is no early return on null or empty info here. Both sides stay null, so every
            // case in the switch ends with false.
            if (activeProgramInfoDictionary != null && activeProgramInfoDictionary.Count > 0)
            {
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Left, out leftHi);
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Right, out rightHi);
            }

            // PairedHiSide decides which ears are examined; Left and Right ignore the other ear's
            // data.
            switch (_configurationManager.PairedHiSide)
            {
                case EnumEarSide.Left:
                    if (null != leftHi)
                    {
                        var audioStreamingMode = leftHi.AudioStreamingSource.AudioStreamingSourceValue;
                        // Three sources count as streaming: TV box, Bluetooth phone and tinnitus.
                        // Any other source, such as MFI, leaves the flag false.
                        if (audioStreamingMode == EnumAudioStreamingSource.BluetoothTVBOX ||
                            audioStreamingMode == EnumAudioStreamingSource.BluetoothPhone ||
                             audioStreamingMode == EnumAudioStreamingSource.Tinnitus)
                        {
                            isStreamingActive = true;
                        }
                    }
                    break;
                case EnumEarSide.Right:
                    if (null != rightHi)
                    {
                        var audioStreamingMode = rightHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.BluetoothTVBOX ||
                            audioStreamingMode == EnumAudioStreamingSource.BluetoothPhone ||
                             audioStreamingMode == EnumAudioStreamingSource.Tinnitus)
                        {
                            isStreamingActive = true;
                        }
                    }
                    break;
                // Bilateral is true when either ear reports one of the three sources. For example,
                // right BluetoothPhone gives true whatever the left ear reports.
                case EnumEarSide.Bilateral:
                    if (null != rightHi)
                    {
                        var audioStreamingMode = rightHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.BluetoothTVBOX ||
                            audioStreamingMode == EnumAudioStreamingSource.BluetoothPhone ||
                             audioStreamingMode == EnumAudioStreamingSource.Tinnitus)
                        {
                            isStreamingActive = true;
                        }
                    }
                    if (null != leftHi)
                    {
                        var audioStreamingMode = leftHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.BluetoothTVBOX ||
                            audioStreamingMode == EnumAudioStreamingSource.BluetoothPhone ||
                             audioStreamingMode == EnumAudioStreamingSource.Tinnitus)
                        {
                            isStreamingActive = true;
                        }
                    }
                    break;
                // Unexpected side values are logged and give false.
                default:
                    Log.Message(string.Format("{0} Default case in paired hi side", LogTag));
                    break;
            }
            return isStreamingActive;
        }

        /// <summary>
        /// Returns true at the first bonded device whose integer DeviceType equals Tvbox; a null
        /// list or no match gives false.
        /// </summary>
        public bool IsTvBoxAvailable()
        {
            var deviceInformationList = _bondingService.GetAllBondedDevices();
            bool isTvBoxAvailable = false;
            if (deviceInformationList != null)
            {
                foreach (var device in deviceInformationList)
                {
                    // The comparison is on the integer form, so DeviceType must be convertible by
                    // Convert.ToInt32.
                    if (Convert.ToInt32(device.DeviceType) == (int) EnumDeviceType.Tvbox)
                    {
                        isTvBoxAvailable = true;
                        break;
                    }
                }
            }

            return isTvBoxAvailable;
        }

        /// <summary>
        /// Uses the same scan as IsTvBoxAvailable but returns the first matching BondedDevice. With
        /// several TV boxes bonded, only the earliest in the list is returned, and null means no
        /// list or no match.
        /// </summary>
        public BondedDevice GetTvBox()
        {
            var deviceInformationList = _bondingService.GetAllBondedDevices();
            BondedDevice tVBoxDeviceInformation = null;
            if (deviceInformationList != null)
            {
                foreach (var device in deviceInformationList)
                {
                    if (Convert.ToInt32(device.DeviceType) == (int)EnumDeviceType.Tvbox)
                    {
                        tVBoxDeviceInformation = device;
                        break;
                    }
                }
            }

            return tVBoxDeviceInformation;
        }
    }
}
