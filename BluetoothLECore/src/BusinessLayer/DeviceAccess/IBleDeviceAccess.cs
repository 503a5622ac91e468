/*
 * Command surface for Hi devices: Pair reports an EnumBlePairingStatus, and each Send method
 * pushes one setting, mostly as a single byte value or command id. Many settings come as two
 * overloads, one without a side and one that takes an EnumEarSide, and a new per-side command can
 * follow that shape. The Send methods return void, so callers get no value back from them; only
 * Pair and GetBleState return one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Abstractions.Contracts;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DeviceAccess
{
    public interface IBleDeviceAccess
    {
        Task<EnumBlePairingStatus> Pair();

        void SendAadCommand(byte value);
        void SendAcousticPairingCommand(byte value, EnumEarSide hiSide);
        void SendIZoomCommand(byte value);
        void SendProgramCommand(byte value, SoundIndicator soundIndicator);
        void SendSlnfCommand(byte cmdId);
        void SendReceiverMuteCommand(byte cmdId);
        /// <summary>
        /// This overload differs from the one above only by the EnumEarSide argument, so the call's
        /// argument count picks between them.
        /// </summary>
        void SendReceiverMuteCommand(byte cmdId, EnumEarSide hiSide);
        void SendVolumeCommand(byte value);
        void SendVolumeCommand(byte value, EnumEarSide hiSide);
        void SendTinnitusVolumeCommand(byte value);
        void SendTinnitusVolumeCommand(byte value, EnumEarSide hiSide);
        void SendSoundControlCommand(byte value);
        void SendCrossVolumeControlCommand(byte value);
        void SendRfOpModeCommand(byte cmdId);
        /// <summary>
        /// The only Send method that takes no argument at all.
        /// </summary>
        void SendRfOffCommand();
        void SendLowBatteryIntervalCommand(byte value);
        void SendEnableSystemSoundCommand(byte systemSound, byte enable);
        void SendPlaySystemSoundCommand(byte systemSound);
        void SendSystemSoundLoudnessCommand(byte value);
        void SendSystemSoundLoudnessCommand(byte value, EnumEarSide hiSide);
        void SendTvBoxStreamingCommand(byte value);
        /// <summary>
        /// Takes a mute state alongside the byte value.
        /// </summary>
        void SendObleVolumeCommand(byte value, EnumObleMuteState muteStat);
        bool GetBleState();
        /// <summary>
        /// Second SendRfOpModeCommand overload, taking an EnumAppMode instead of a command id.
        /// </summary>
        void SendRfOpModeCommand(byte value, EnumAppMode forceCommandMode);
        void SendBondedDeviceRequest(byte requestType, byte deviceHandle, EnumEarSide hiSide);
        void SendMicMuteCommand(byte value);
        void SendBatteryStatusCommand(byte value, EnumEarSide hiSide);
        void SendPowerOnDelayCommand(byte value);
        void SendNeleCommand(byte value);
        void SendRfKeepAliveCommand(byte value);
        /// <summary>
        /// The only Send method that takes a collection: an int per EnumFourBandEqualizer band, for
        /// one side.
        /// </summary>
        void SendFourBandEqualizerCommand(IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide);
        void SendPhoneClipRemoteMicCommand(EnumPhoneClipRemoteMicState phoneClipRemoteMicstate);
    }
}
