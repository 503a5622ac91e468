/*
 * Translates volume-control positions and picks the maximum and default volume levels for the
 * connected hearing instrument, choosing between two value sets by firmware. Every method runs the
 * same check, IsHigherFirwareVersion on the stored FirmwareRevision with 2. The result therefore
 * depends on what the device information manager holds at the moment of the call. With no manager,
 * the first three methods fall back to the older-firmware values.
 */
namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public class FirmwareVolumeTuning
    {
        private const string LogTag = "FirmwareVolumeTuning";

        //v6.2 OTA release should work with below volume levels.
        private const int VolumeAcousticDefaultLevelV62 = 7;

        /// <summary>
        /// Maximum level returned by GetMaxVolumeLevel when the firmware check passes;
        /// MaxVolumeLevel is used otherwise.
        /// </summary>
        public static readonly int MaxVolumeLevelV62 = 15;

        public static readonly int MaxVolumeLevel = 16;

        /// <summary>
        /// Default level used when the firmware check fails or when no device information manager
        /// is present.
        /// </summary>
        private const int VolumeAcousticDefaultLevel = 8;

        private readonly BluetoothLE.Core.BusinessLayer.DBManager.IDeviceInformationManager _deviceInformationManager;
        private readonly BluetoothLE.Core.BusinessLayer.Utilities.BleUtilities _bleUtilities;

        public FirmwareVolumeTuning(BluetoothLE.Core.BusinessLayer.DBManager.IDeviceInformationManager deviceInfoManager, BluetoothLE.Core.BusinessLayer.Utilities.BleUtilities bleUtilities)
        {
            _deviceInformationManager = deviceInfoManager;
            _bleUtilities = bleUtilities;
        }

        /// <summary>
        /// Returns Private volume level based on firmware version
        /// </summary>
        /// <param name="currentVcPosition"></param>
        /// <param name="isReceiverMuted"></param>
        /// <returns></returns>
        public int GetVolumeLevel(int currentVcPosition, bool isReceiverMuted)
        {
            if (_deviceInformationManager != null)
            {
                // Newer firmware mirrors the position within 0..15, so position 3 becomes 12, and
                // the mute flag is ignored.
                if (_bleUtilities.IsHigherFirwareVersion(_deviceInformationManager.FirmwareRevision, 2))
                {
                    currentVcPosition = 15 - currentVcPosition;
                }
                else
                {
                    // Older firmware forces 0 when the receiver is muted; otherwise it mirrors
                    // against 16, so position 3 becomes 13.
                    if (isReceiverMuted)
                    {
                        currentVcPosition = 0;
                    }
                    else
                    {
                        currentVcPosition = 16 - currentVcPosition;
                    }
                }
            }

            // Without a device information manager, the position comes back unchanged.
            return currentVcPosition;
        }

        public int GetMaxVolumeLevel()
        {
            var maxLevel = MaxVolumeLevel;

            if (_deviceInformationManager != null)
            {
                if (_bleUtilities.IsHigherFirwareVersion(_deviceInformationManager.FirmwareRevision, 2))
                {
                    maxLevel = MaxVolumeLevelV62;
                }
            }

            return maxLevel;
        }

        /// <summary>
        /// Returns default volume level
        /// </summary>
        /// <returns>Default volume level</returns>
        public int GetMedialVolumeLevel()
        {
            var mediumLevel = VolumeAcousticDefaultLevel;

            if (_deviceInformationManager != null)
            {
                if (_bleUtilities.IsHigherFirwareVersion(_deviceInformationManager.FirmwareRevision, 2))
                {
                    mediumLevel = VolumeAcousticDefaultLevelV62;
                }
            }

            return mediumLevel;
        }

        /// <summary>
        /// Check if Firmware Version less than 6.2.
        /// </summary>
        /// <returns></returns>
        public bool IsLowerVersionFirmware()
        {
            // This is the negation of the same firmware check the other methods make.
            return !_bleUtilities.IsHigherFirwareVersion(_deviceInformationManager.FirmwareRevision, 2);
        }
    }
}
