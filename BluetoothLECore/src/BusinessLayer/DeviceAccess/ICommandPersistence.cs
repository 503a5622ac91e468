using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.DeviceAccess
{
    /// <summary>
    /// This class keeps updating the last command send to persistence.
    /// When HI is connected to mobile again, if there is any difference between these values and the current 
    /// value in mobile persistent store then, last commands are send to bring it back to previous state.
    /// </summary>
    public interface ICommandPersistence
    {
        /// <summary>
        /// Stores the last value sent so it can be compared and resent when the device reconnects.
        /// </summary>
        void SaveProgramValue(byte value);
        void SaveReceiverMuteValue(byte value);
        void SaveVolumeValue(byte value);
        void SaveVolumeValue(byte value, EnumEarSide hiSide);
        void SaveTinnitusVolumeValue(byte value);
        void SaveTinnitusVolumeValue(byte value, EnumEarSide hiSide);
        void SaveSoundControlValue(byte value);
        void SaveCrossControlValue(byte value);
        void SaveLowBatteryIntervalValue(byte value);
    }
}
