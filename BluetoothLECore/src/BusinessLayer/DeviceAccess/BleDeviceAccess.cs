/*
 * Turns each device-control call into a Command built from an EnumCommand code and the caller's
 * arguments, and hands it to the injected command processor. For program, receiver mute, volume,
 * tinnitus volume, sound control, cross control and low battery interval, the same value is then
 * written through the command persistence, always after Process has returned. Other commands are
 * sent without being stored. The class keeps no state of its own beyond its injected dependencies,
 * and the BLE adapter is used only to report BLE state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.DeviceAccess
{
    public class BleDeviceAccess : IBleDeviceAccess
    {
        private readonly IBlePairingManager _pairingManager;
        /// <summary>
        /// Wrapped in Lazy, so the adapter is created on the first read of Value in GetBleState,
        /// not when this class is constructed.
        /// </summary>
        private readonly Lazy<IBleAdapter> _bleAdapter;
        private readonly ICommandPersistence _commandPersistence;
        private readonly ICommandProcessor _commandProcessor;

        /// <summary>
        /// Dependencies are stored as given with no null checks, so a null one only shows up when a
        /// method that uses it runs.
        /// </summary>
        public BleDeviceAccess(ICommandProcessor commandProcessor, ICommandPersistence commandPersistence, Lazy<IBleAdapter> bleAdapter)
        {
            _commandProcessor = commandProcessor;
            _commandPersistence = commandPersistence;
            _bleAdapter = bleAdapter;
        }

        public Task<EnumBlePairingStatus> Pair()
        {
            return null;
        }

        /// <summary>
        /// Send only; unlike the program and volume setters, nothing is handed to persistence here.
        /// </summary>
        public void SendAadCommand(byte value)
        {
            var command = new Command(EnumCommand.Aad, value);
            _commandProcessor.Process(command);
        }

        public void SendAcousticPairingCommand(byte value, EnumEarSide hiSide)
        {
            // The app mode is fixed to TinnitusAcousticPairing, so callers choose only the value
            // and the ear side, not the mode.
            ICommand command = new Command(EnumCommand.Assoc, value,hiSide, EnumAppMode.TinnitusAcousticPairing);
            _commandProcessor.Process(command);
        }

        public void SendIZoomCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.ZpmSelect, value);
            _commandProcessor.Process(command);
        }

        public void SendProgramCommand(byte value, SoundIndicator soundIndicator)
        {
            ICommand command = new Command(EnumCommand.Program, value, soundIndicator);
            _commandProcessor.Process(command);

            // Saving comes after Process, so if Process throws, the stored program value is left
            // as it was.
            _commandPersistence.SaveProgramValue(value);
        }

        public void SendSlnfCommand(byte cmdId)
        {
            // The byte comes before the command code here, so this uses a different Command
            // constructor overload from most methods in this class.
            ICommand command = new Command(cmdId, EnumCommand.Nslnf);
            _commandProcessor.Process(command);
        }

        public void SendReceiverMuteCommand(byte cmdId)
        {
            ICommand command = new Command(EnumCommand.RxMute, cmdId);
            _commandProcessor.Process(command);

            _commandPersistence.SaveReceiverMuteValue(cmdId);
        }

        /// <summary>
        /// Both RxMute overloads save the value with SaveReceiverMuteValue(cmdId) alone, without
        /// the side, whereas the side-specific volume overloads pass the side on to persistence.
        /// </summary>
        public void SendReceiverMuteCommand(byte cmdId, EnumEarSide hiSide)
        {
            ICommand command = new Command(EnumCommand.RxMute, cmdId, hiSide);
            _commandProcessor.Process(command);

            _commandPersistence.SaveReceiverMuteValue(cmdId);
        }

        public void SendVolumeCommand(byte value)
        {
            var command = new Command(EnumCommand.VolSelect, value);
            _commandProcessor.Process(command);

            _commandPersistence.SaveVolumeValue(value);
        }

        /// <summary>
        /// Side-specific variant: the side goes into both the command and the saved value.
        /// </summary>
        public void SendVolumeCommand(byte value, EnumEarSide hiSide)
        {
            var command = new Command(EnumCommand.VolSelect, value, hiSide);
            _commandProcessor.Process(command);

            _commandPersistence.SaveVolumeValue(value, hiSide);
        }

        public void SendTinnitusVolumeCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.TnSelect, value);
            _commandProcessor.Process(command);

            _commandPersistence.SaveTinnitusVolumeValue(value);
        }

        public void SendTinnitusVolumeCommand(byte value, EnumEarSide hiSide)
        {
            ICommand command = new Command(EnumCommand.TnSelect, value,hiSide);
            _commandProcessor.Process(command);

            _commandPersistence.SaveTinnitusVolumeValue(value, hiSide);
        }

        public void SendSoundControlCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.TnUpdate, value);
            _commandProcessor.Process(command);

            _commandPersistence.SaveSoundControlValue(value);
        }

        public void SendCrossVolumeControlCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.CrossControl, value);
            _commandProcessor.Process(command);

            _commandPersistence.SaveCrossControlValue(value);
        }


        public void SendRfOpModeCommand(byte value)
        {
            var command = new Command(EnumCommand.RfOpmode, value);
            _commandProcessor.Process(command);
        }

        public void SendRfOffCommand()
        {
            // No payload byte; the command carries only its code.
            var command = new Command(EnumCommand.RfOff);
            _commandProcessor.Process(command);
        }

        /// <summary>
        /// Same command code as the one-argument overload, with an app mode added to the command.
        /// </summary>
        public void SendRfOpModeCommand(byte value, EnumAppMode forceCommandMode)
        {
            var command = new Command(EnumCommand.RfOpmode, value, forceCommandMode);
            _commandProcessor.Process(command);
        }

        public void SendBondedDeviceRequest(byte requestType, byte deviceHandle, EnumEarSide hiSide)
        {
            // Carries two bytes, the request type and then the device handle, plus the ear side.
            var command = new Command(EnumCommand.BondedDeviceReq, requestType, deviceHandle, hiSide);
            _commandProcessor.Process(command);
        }

        public void SendLowBatteryIntervalCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.LowBatteryInterval, value);
            _commandProcessor.Process(command);

            _commandPersistence.SaveLowBatteryIntervalValue(value);
        }

        public void SendEnableSystemSoundCommand(byte systemSound, byte enable)
        {
            // Two bytes in order: which system sound, then the enable flag; nothing is saved.
            var command = new Command(EnumCommand.SystemSoundEnable, systemSound, enable);
            _commandProcessor.Process(command);
        }

        public void SendPlaySystemSoundCommand(byte systemSound)
        {
            ICommand command = new Command(EnumCommand.SystemSoundPlay, systemSound);
            _commandProcessor.Process(command);
        }


        /// <summary>
        /// Loudness, like the other system sound commands, is sent but not persisted, in both
        /// overloads.
        /// </summary>
        public void SendSystemSoundLoudnessCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.SystemSoundLoudness, value);
            _commandProcessor.Process(command);
        }

        public void SendSystemSoundLoudnessCommand(byte value, EnumEarSide hiSide)
        {
            ICommand command = new Command(EnumCommand.SystemSoundLoudness, value, hiSide);
            _commandProcessor.Process(command);
        }

        public void SendNeleCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.NeleClipping, value);
            _commandProcessor.Process(command);
        }

        public void SendTvBoxStreamingCommand(byte value)
        {
            var command = new Command(EnumCommand.TvBoxStreaming, value);
            _commandProcessor.Process(command);
        }

        public void SendObleVolumeCommand(byte value,EnumObleMuteState muteStat)
        {
            // The mute state travels in the same command as the volume byte, so both reach the
            // processor together.
            ICommand command = new Command(EnumCommand.ObleVolume, value, muteStat);
            _commandProcessor.Process(command);
        }


        public void SendMicMuteCommand(byte value)
        {
            ICommand command = new Command(EnumCommand.MicMute, value);
            _commandProcessor.Process(command);
        }



        public void SendBatteryStatusCommand(byte value, EnumEarSide hiSide)
        {
            // Value and side come before the command code, another constructor overload unlike the
            // usual code-first form.
            var command = new Command(value, hiSide, EnumCommand.BatteryStatus);
            _commandProcessor.Process(command);
        }


        public void SendPowerOnDelayCommand(byte value)
        {
            var command = new Command(EnumCommand.PowerOnDelay, value);
            _commandProcessor.Process(command);
        }

        public bool GetBleState()
        {
            // The first call creates the adapter through the Lazy; later calls reuse that
            // instance. An exception from creating it surfaces from this method.
            return _bleAdapter.Value.GetBleState();
        }


        public void SendRfKeepAliveCommand(byte value)
        {
            var command = new Command(EnumCommand.RfKeepAlive, value);
            _commandProcessor.Process(command);
        }

        public void SendFourBandEqualizerCommand(IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide)
        {
            // The whole band-to-value dictionary goes into the command as passed; no copy is made
            // here and nothing is saved.
            ICommand command = new Command(EnumCommand.FourBandEqualizer, fourBand, earSide);
            _commandProcessor.Process(command);
        }

        public void SendPhoneClipRemoteMicCommand(EnumPhoneClipRemoteMicState phoneClipRemoteMicstate)
        {
            // The state enum is converted with a byte cast, so the command carries the numeric
            // value of the member.
            var command = new Command(EnumCommand.PhoneClipRemoteMic, (byte)phoneClipRemoteMicstate);
            _commandProcessor.Process(command);
        }
    }
}
