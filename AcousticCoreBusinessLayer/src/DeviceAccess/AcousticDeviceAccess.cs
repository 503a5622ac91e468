using Acoustic.Core.BusinessLayer.AcousticInterface;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using System;
using System.Collections.Generic;

namespace Acoustic.Core.BusinessLayer.DeviceAccess
{
    public class AcousticDeviceAccess : IAcousticDeviceAccess
    {
        private readonly IAcousticAdapter _acousticAdapter;
        private readonly IAcousticPairingManager _acousticPairingManager;
        private readonly ICommandProcessor _commandProcessor;
        private readonly IFoundationConfigurationManager _foundationConfigurationManager;

        public AcousticDeviceAccess(IAcousticAdapter acousticAdapter, IAcousticPairingManager acousticPairingManager,
            ICommandProcessor commandProcessor, IFoundationConfigurationManager foundationConfigurationManager)
        {
            _acousticAdapter = acousticAdapter;
            _acousticPairingManager = acousticPairingManager;
            _commandProcessor = commandProcessor;
            _foundationConfigurationManager = foundationConfigurationManager;
        }

        /// <summary>
        /// Commands are sent only when this status is ProcessFinished; every sender returns the
        /// status it saw.
        /// </summary>
        public CommandProcessingStatus GetAcousticPlayStatus()
        {
            return _acousticAdapter.GetPlayStatus();
        }

        public void SaveAcousticPairingAddress(byte rightPairingAddress, byte leftPairingAddress)
        {
            _foundationConfigurationManager.AcousticAddressRight = rightPairingAddress;
            _foundationConfigurationManager.AcousticAddressLeft = leftPairingAddress;
        }

        /// <summary>
        /// On a busy player returns address 0 with the status, and no request is sent.
        /// </summary>
        public Tuple<byte, CommandProcessingStatus> SendPairingRequest(EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var pairingAddress = _acousticPairingManager.GetPairingAddress();
                var command = new Command(EnumCommand.PairingRequest, pairingAddress, earSide);
                _commandProcessor.Process(command);

                return new Tuple<byte, CommandProcessingStatus>(pairingAddress, playStatus);
            }

            return new Tuple<byte, CommandProcessingStatus>(0, playStatus);
        }

        public CommandProcessingStatus SendClusterCommand(int cluster, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                // The int is cast to byte, so values beyond 0..255 wrap without any error.
                var command = new Command(EnumCommand.Cluster, (byte)cluster, earSide);
                _commandProcessor.Process(command);
            }

            return playStatus;
        }

        /// <summary>
        /// This overload sends without an ear side.
        /// </summary>
        public CommandProcessingStatus SendClusterCommand(int cluster)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.Cluster, (byte) cluster);
                _commandProcessor.Process(command);
            }

            return playStatus;
        }

        /// <summary>
        ///     Sends Volume Command
        /// </summary>
        /// <param name="volume">Volume should be given as positive integer from 0 to 15</param>
        public CommandProcessingStatus SendVolumeCommand(int volume, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.Volume, (byte) volume, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// A negative balance becomes its two's-complement byte, e.g. -10 gives 246.
        /// </summary>
        public CommandProcessingStatus SendSoundBalanceCommand(int soundBalance, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.SoundBalance, (byte) soundBalance, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends FourBandEqualizer Command
        /// </summary>
        /// <param name="fourBand"> FourBandEqualizer should be a dictionary structure with keys as EnumFourBandEqualizer and values as integer between 0 to 37</param>
        public CommandProcessingStatus SendFourBandEqualizerCommand(IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.FbeSineTone, fourBand, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends Four Band Equalizer and Volume and Sound balance and Cluster Three commands in a sequence in basic fitting and reset off
        /// </summary>
        /// <param name="volume">Volume should be given as positive integer from 0 to 15</param>
        /// <param name="soundBalance">Sound Balance value is a negative integer from -10 to 10</param>
        /// <param name="cluster">Cluster should be given as either 0, 1, 2 or 3</param>
        public CommandProcessingStatus SendBasicFittingCommand(int volume, int soundBalance, int cluster, EnumEarSide earSide)
        {
            // Passing null for the equalizer makes the BasicMode command differ from the reset
            // variant.
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.BasicMode, (byte)volume, (byte)soundBalance, (byte)cluster, null, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends Four Band Equalizer and Volume and Sound balance and Cluster Three commands in a sequence in basic fitting and reset on
        /// </summary>
        /// <param name="volume">Volume should be given as positive integer from 0 to 15</param>
        /// <param name="soundBalance">Sound Balance value is a negative integer from -10 to 10</param>
        /// <param name="cluster">Cluster should be given as either 0, 1, 2 or 3</param>
        /// <param name="fourBand"> FourBandEqualizer should be a dictionary structure with keys as EnumFourBandEqualizer and values as integer</param>
        public CommandProcessingStatus SendBasicResetCommand(int volume, int soundBalance, int cluster, IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.BasicMode, (byte)volume, (byte)soundBalance, (byte)cluster, fourBand, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends IZoom Command
        /// </summary>
        /// <param name="value">Value should be given as positive integer from 0 to 15</param>
        public CommandProcessingStatus SendIZoomCommand(int value, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.IZoom, (byte)value, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends Smart Level Noise Filter Command
        /// </summary>
        /// <param name="cmdId">command Id of the smart level noise filter</param>
        public CommandProcessingStatus SendSlnfCommand(int cmdId, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                // The argument order differs from the other commands: the value and ear side come
                // first, then the command type.
                var command = new Command((byte)cmdId, earSide, EnumCommand.SmartLevelNoiseFilter);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends Tinnitus Volume Command
        /// </summary>
        /// <param name="value">Tinnitus Volume should be given as a value from 0 to 15</param>
        public CommandProcessingStatus SendTinnitusVolumeCommand(int value, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.TinnitusSineTone, (byte)value, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }


        /// <summary>
        /// Sends receiver mode on / off command
        /// </summary>
        /// <param name="cmdId"> receiver mode on or off should be given as EnumOnOff</param>
        public CommandProcessingStatus SendReceiverMuteCommand(int cmdId, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.Receiver, (byte)cmdId, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }

        /// <summary>
        /// Sends cross volume control on / off command
        /// </summary>
        /// <param name="value"> cross volume control on or off should be given as EnumOnOff</param>
        public CommandProcessingStatus SendCrossVolumeControlCommand(byte value, EnumEarSide earSide)
        {
            var playStatus = _acousticAdapter.GetPlayStatus();
            if (playStatus == CommandProcessingStatus.ProcessFinished)
            {
                var command = new Command(EnumCommand.CrossVolumeControl, value, earSide);
                _commandProcessor.Process(command);
            }
            return playStatus;
        }
    }
}
