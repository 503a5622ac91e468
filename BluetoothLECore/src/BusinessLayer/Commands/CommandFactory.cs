/*
 * Turns a generic command into the matching BLE command object. GetCommand accepts only the
 * concrete Command type, switches on its CommandType and passes the relevant fields to one
 * constructor. Several cases use the side-less constructor when the side is PairedAcrossSides and
 * the side-specific one otherwise. Volume and tinnitus levels are inverted against a maximum
 * before encoding, and the volume maximum can come from a FirmwareVolumeTuning supplied at
 * construction. Input that is not a Command, or whose type has no case, yields null, so callers
 * must check the result.
 */
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class CommandFactory
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and volume commands then fall
        /// back to the static FirmwareVolumeTuning.MaxVolumeLevel.
        /// </summary>
        private readonly FirmwareVolumeTuning _firmwareVolumeTuning;

        public CommandFactory()
        {
        }

        public CommandFactory(FirmwareVolumeTuning firmwareVolumeTuning)
        {
            _firmwareVolumeTuning = firmwareVolumeTuning;
        }

        public BleCommand GetCommand(ICommand command)
        {
            // The as-cast yields null for null input and for any other ICommand implementation,
            // which both fall through to the final return null.
            var bleCommand = command as Command;
            if (bleCommand != null)
            {
                var type = bleCommand.CommandType;
                switch (type)
                {
                    case EnumCommand.Aad:
                        return new AadCommand(bleCommand.Value1);
                    case EnumCommand.AcousticPairing:
                        return new AcousticPairingCommand(bleCommand.Value1);
                    case EnumCommand.BondedDeviceAccess:
                        return new BondedDeviceAccessCommand(bleCommand.BondRequest, bleCommand.DeviceHandle, bleCommand.HiSide);
                    case EnumCommand.EnableSystemSound:
                        return new EnableSystemSoundCommand(bleCommand.Value1, bleCommand.Value2);
                    case EnumCommand.GetConfigFrame:
                        return new GetConfigFrameCommand(bleCommand.Value1, bleCommand.HiSide);
                    case EnumCommand.GetFb4HFrame:
                        return new GetFb4HFrame(bleCommand.Value1, bleCommand.HiSide);
                    case EnumCommand.IZoom:
                        return new IZoomCommand(bleCommand.Value1);
                    case EnumCommand.CrossVolume:
                        // The constructor's parameters are (crossVolume, enable), so Value2
                        // supplies the level and Value1 the enable flag.
                        return new CrossVolumeCommand(bleCommand.Value2, bleCommand.Value1);
                    case EnumCommand.LowBatteryInterval:
                        return new LowBatteryIntervalCommand(bleCommand.Value1);
                    case EnumCommand.PlaySystemSound:
                        return new PlaySystemSoundCommand(bleCommand.Value1);
                    case EnumCommand.Program:
                        return new ProgramCommand(bleCommand.Value1, bleCommand.SoundIndicator);
                    case EnumCommand.ReceiverMute:
                        // PairedAcrossSides selects the side-less constructor; any other side goes
                        // to the side-specific one.
                        return (bleCommand.HiSide != EnumEarSide.PairedAcrossSides) ? new ReceiverMuteCommand(bleCommand.Value1, bleCommand.HiSide) : new ReceiverMuteCommand(bleCommand.Value1);
                    case EnumCommand.MicMute:
                        return new MicMuteCommand(bleCommand.Value1);
                    case EnumCommand.RfOpMode:
                        return new RfOpModeCommand(bleCommand.Value1);
                    case EnumCommand.RfOff:
                        return new RfOffCommand();
                    case EnumCommand.Slnf:
                        return new SlnfCommand(bleCommand.CommandId, bleCommand.Value1);
                    case EnumCommand.SoundControl:
                        return new SoundControlCommand(bleCommand.Value1);
                    case EnumCommand.Tinnitus:
                        // The level is inverted against 15 before sending, so Value1 3 becomes 12.
                        // The subtraction is done in int, so a Value1 above 15 goes negative and
                        // the byte cast wraps: 17 gives -2, which is sent as 254.
                        return (bleCommand.HiSide != EnumEarSide.PairedAcrossSides) ? new TinnitusCommand((byte)(15 - bleCommand.Value1), bleCommand.HiSide) : new TinnitusCommand((byte)(15 - bleCommand.Value1));
                    case EnumCommand.Nele:
                        return new NeleCommand(bleCommand.Value1);
                    case EnumCommand.TvBoxStreaming:
                        return new TvBoxStreamingCommand(bleCommand.Value1);
                    case EnumCommand.TvBoxVolume:
                        return new TvBoxVolumeCommand(bleCommand.VolumeLevel, bleCommand.MuteState);
                    case EnumCommand.Volume:
                        // Starts from the static maximum and replaces it with the tuning object's
                        // value when one was injected.
                        int maxVolumeLevel = FirmwareVolumeTuning.MaxVolumeLevel;
                        if (_firmwareVolumeTuning != null)
                        {
                            maxVolumeLevel = _firmwareVolumeTuning.GetMaxVolumeLevel();
                        }
                        // Inverts the level against that maximum: with a maximum of 12, Value1 4
                        // is sent as 8. A Value1 above the maximum wraps through the byte cast, as
                        // in the tinnitus case.
                        return (bleCommand.HiSide != EnumEarSide.PairedAcrossSides) ? new VolumeCommand((byte)(maxVolumeLevel - bleCommand.Value1), bleCommand.HiSide) : new VolumeCommand((byte)(maxVolumeLevel - bleCommand.Value1));
                    case EnumCommand.PowerOnDelay:
                        return new PowerOnDelayCommand(bleCommand.Value1);
                    case EnumCommand.SystemSoundLoudness:
                        return (bleCommand.HiSide != EnumEarSide.PairedAcrossSides) ? new SystemSoundLoudnessCommand(bleCommand.Value1, bleCommand.HiSide) : new SystemSoundLoudnessCommand(bleCommand.Value1);
                    case EnumCommand.RfKeepAlive:
                        return new RfKeepAliveCommand(bleCommand.Value1);
                    case EnumCommand.FourBandEqualizer:
                        return new FourBandEqualizerCommand(bleCommand.FourBandEqualizer, bleCommand.HiSide);
                    case EnumCommand.PhoneClipRemoteMic:
                        return new PhoneClipRemoteMicCommand(bleCommand.Value1);
                }
            }
            // Reached for input that is not a Command, or for an EnumCommand with no case above;
            // these inputs produce null rather than an exception.
            return null;
        }
    }
}
