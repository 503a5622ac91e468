using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;

using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    /// <summary>
    /// Turns flight mode on and off. Turning it off takes the hearing instruments back through
    /// pairing.
    /// </summary>
    public class FlightModeManager
    {
        /// <summary>
        /// The major firmware version is compared as a string, so "5" must match the exact text
        /// returned.
        /// </summary>
        private const string HiFirmwareVersion5 = "5"; // comparisons must be done on firmware Major version, as it is String, HiFirmwareVersion5 is string
        private readonly IBlePairingManager _blePairingManager;
        private readonly IFoundationConfigurationManager _foundationConfigurationManager;
        private readonly IDeviceInformationManager _deviceInformationManager;
        private readonly PairedHis _pairedHis;
        private readonly IBleDeviceAccess _bleDeviceAccess;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;


        public FlightModeManager(IFoundationConfigurationManager foundationConfigManager,IBlePairingManager blePairingManager, IDeviceInformationManager devInfoManager, IBleDeviceAccess deviceAccess ,PairedHis pairedHis,IFirmwareVersionCheck firmwareVersionCheck)
        {
            _foundationConfigurationManager = foundationConfigManager;
            _blePairingManager = blePairingManager;
            _bleDeviceAccess = deviceAccess;
            _deviceInformationManager = devInfoManager;
            _pairedHis = pairedHis;
            _firmwareVersionCheck = firmwareVersionCheck;
        }

        public void ActivateFlightMode()
        {
            var ver = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Major, _deviceInformationManager.FirmwareRevision);
            // Major version 5 receives an RF op-mode command. Every other version receives a plain
            // RF off command.
            if (ver == HiFirmwareVersion5)
            {
                _bleDeviceAccess.SendRfOpModeCommand((byte)EnumRfOpMode.LeftRightOn);
                
            }
            else
            {
                _bleDeviceAccess.SendRfOffCommand();
            }
            
            // The flag is cleared after the command is sent, whichever command was used.
            _foundationConfigurationManager.IsHiInRfState = false;
        }

        /// <summary>
        /// To set only HiRf state flag without sending any commands to hi
        /// This method is introduced for bug fix 1066
        /// </summary>
        /// <param name="state"></param>
        private void SetHiRfStateFlag(bool state)
        {
            // AppMode is briefly forced to CONNECTED so the IsHiInRfState setter runs, then the
            // old mode is put back. The order of these steps matters.
            var oldValue = _foundationConfigurationManager.AppMode;
            _foundationConfigurationManager.AppMode = EnumAppMode.CONNECTED;
            _foundationConfigurationManager.IsHiInRfState = state;
            _foundationConfigurationManager.AppMode = oldValue;
        }

        /// <summary>
        /// Makes at most two pairing attempts. It stops early on success or on a firmware
        /// validation failure.
        /// </summary>
        public async Task<EnumBlePairingStatus> DeactivateFlightMode()
        {
            var numberOfAttempts = 0;
            EnumBlePairingStatus deactivateStatus = EnumBlePairingStatus.PairingFailed;

            do
            {
                /*
                 * SetHiRfStateFlag was introduced to set isHiInRfState in AppConfigManager without sending the commands again
                 * (not the cleanest way, but the current architecture causes issues when pairing after Foundation reset then FM off
                 */
                SetHiRfStateFlag(true);
                _bleDeviceAccess.SendRfOpModeCommand((byte)EnumRfOpMode.RfBinauralProgram,EnumAppMode.PAIRING);
                numberOfAttempts++;
                // The wait gives the instrument time to reconnect before AppMode is checked. iOS
                // waits 20 s, other platforms 10 s.
                if(EnumPlatform.Ios == _foundationConfigurationManager.AppPlatform)
                    await Task.Delay(20000).ConfigureAwait(false);//Introduced due to high delay in FM off on ios
                else
                    await Task.Delay(10000).ConfigureAwait(false);

                // If the app has already reconnected during the wait, no explicit pairing is
                // needed.
                if (EnumAppMode.CONNECTED == _foundationConfigurationManager.AppMode)
                {
                    deactivateStatus = EnumBlePairingStatus.PairingSuccess;
                }
                else if (_pairedHis.RightHi != null || _pairedHis.LeftHi != null)
                {
                    // Known instruments are paired directly. One side may be null in the list.
                    deactivateStatus =await _blePairingManager.Pair(new List<IDevice> { _pairedHis.LeftHi, _pairedHis.RightHi });
                }
                else
                {
                    // With no known instruments, null is passed to the pairing manager.
                    deactivateStatus = await _blePairingManager.Pair(null);
                }
            } while (numberOfAttempts <= 1 &&
                     (deactivateStatus != EnumBlePairingStatus.PairingSuccess &&
                     deactivateStatus != EnumBlePairingStatus.FirmwareValidationFailed));

            if (deactivateStatus == EnumBlePairingStatus.PairingSuccess)
            {
                _foundationConfigurationManager.IsHiInRfState = true;
                return deactivateStatus;
            }

            // On failure the RF flag is cleared locally, and no command is sent.
            SetHiRfStateFlag(false);

            //This is to improve technical resolution. Since hi reported an error code saying HiDiscovery failed, we are now 
            //enabling FM off functionality
            return deactivateStatus == EnumBlePairingStatus.HiDiscoveyFailed ? EnumBlePairingStatus.FlightModeOn : deactivateStatus;
        }
    }
}
