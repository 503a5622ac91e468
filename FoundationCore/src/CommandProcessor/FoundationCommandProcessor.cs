using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.AcousticSupport;
using Foundation.Core.BusinessLayer.BleSupport;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;

namespace Foundation.Core.BusinessLayer.CommandProcessor
{
    /// <summary>
    /// Sends each command by the mode it carries, or else by the configured mode: in the acoustic
    /// mode (and with Bluetooth off) as tones, with no mode nowhere, in every other mode over
    /// Bluetooth LE. A Bluetooth LE command that is not carried out (not a BLE command, or the
    /// write failed) goes out as tones when the instruments are acoustically paired. Callbacks
    /// hear of each command carried out over Bluetooth LE; the acoustic manager reports its own.
    /// </summary>
    public class FoundationCommandProcessor : ICommandProcessor
    {
        private const string LogTag = "CommandProcessor";

        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly Lazy<IBleCommandManager> _bleCommandManager;
        private readonly Lazy<IAcousticCommandManager> _acousticCommandManager;
        private readonly IEnumerable<ICommandProcessorCallback> _commandProcessorCallbacks;

        public FoundationCommandProcessor(IFoundationConfigurationManager configurationManager,
            Lazy<IBleCommandManager> bleCommandManager, Lazy<IAcousticCommandManager> acousticCommandManager,
            IEnumerable<ICommandProcessorCallback> commandProcessorCallbacks)
        {
            _configurationManager = configurationManager;
            _bleCommandManager = bleCommandManager;
            _acousticCommandManager = acousticCommandManager;
            _commandProcessorCallbacks = commandProcessorCallbacks;
        }

        public void Process(ICommand command)
        {
            var appMode = (command as Command)?.AppMode ?? EnumAppMode.None;
            if (appMode == EnumAppMode.None)
            {
                appMode = _configurationManager.AppMode;
            }

            Log.Message($"{LogTag} Process {command} in mode {appMode}");
            switch (appMode)
            {
                case EnumAppMode.None:
                    Log.Warning($"{LogTag} No application mode, command dropped");
                    break;
                case EnumAppMode.Acoustic:
                case EnumAppMode.BleOff:
                    _acousticCommandManager.Value.ExecuteCommand(command);
                    break;
                default:
                    _ = ProcessOverBle(command);
                    break;
            }
        }

        private async Task ProcessOverBle(ICommand command)
        {
            var executed = false;
            try
            {
                executed = await _bleCommandManager.Value.ExecuteCommand(command).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
            }

            if (executed)
            {
                foreach (var callback in _commandProcessorCallbacks)
                {
                    callback.CommandProcessed(CommandProcessingStatus.ProcessFinished, command);
                }
            }
            else if (_configurationManager.IsAcousticPairingDone)
            {
                Log.Message($"{LogTag} Bluetooth LE did not carry out {command}, sending it acoustically");
                _acousticCommandManager.Value.ExecuteCommand(command);
            }
        }
    }
}
