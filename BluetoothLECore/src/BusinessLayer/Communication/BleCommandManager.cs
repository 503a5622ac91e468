namespace BluetoothLE.Core.BusinessLayer.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Autofac;

    using BluetoothLE.Core.BusinessLayer.Commands;
    using BluetoothLE.Core.BusinessLayer.Configuration;

    using Foundation.Core.BusinessLayer;
    using Foundation.Core.BusinessLayer.BleSupport;
    using Foundation.Core.BusinessLayer.Commands;
    using Foundation.Core.BusinessLayer.CommandProcessor;
    using Foundation.Core.BusinessLayer.Configuration;
    using Foundation.Core.BusinessLayer.Logger;

    using Plugin.BLE.Abstractions.Contracts;

    /// <summary>
    /// Provides ways to execute commands on Bluetooth.
    /// </summary>
    /// <remarks>
    /// This is the only class that should be used by the core module to execute commands on Bluetooth device.
    /// </remarks>
    public class BleCommandManager : IBleCommandManager
    {
        #region Fields

        private const string LogTag = "BleCommandManager";

        private readonly IActiveProgramInfoManager _activeProgramInfoManager;

        private readonly Lazy<IBleAdapter> _bleAdapterObj;

        private readonly CommandFactory _commandFactory;

        private readonly IAppCenterTracker _appCenterTracker;

        private readonly PairedHis _pairedHis;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BleCommandManager"/> class.
        /// </summary>
        /// <param name="bleAdapter">
        /// Specifies the instance of <see cref="IBleAdapter"/>.
        /// </param>
        /// <param name="commandFactory">
        /// Specifies the instance of <see cref="CommandFactory"/>.
        /// </param>
        /// <param name="pairedHis">
        /// Holds the instances of paired hearing instruments.
        /// </param>
        /// <param name="activeProgramInfoManager">
        /// Holds the instance of <see cref="IActiveProgramInfoManager"/>.
        /// </param>
        /// <param name="appCenterTracker">
        /// Holds the instance of <see cref="IAppCenterTracker"/>.
        /// </param>
        public BleCommandManager(
            Lazy<IBleAdapter> bleAdapter,
            CommandFactory commandFactory,
            PairedHis pairedHis,
            IActiveProgramInfoManager activeProgramInfoManager,
            IAppCenterTracker appCenterTracker)
        {
            this._bleAdapterObj = bleAdapter;
            this._commandFactory = commandFactory;
            this._activeProgramInfoManager = activeProgramInfoManager;
            this._pairedHis = pairedHis;
            this._appCenterTracker = appCenterTracker;

            this.ResolveContainerObjects();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the BleAdapter object.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
            get
            {
                try
                {
                    return this._bleAdapterObj.Value;
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolved once in the constructor. It stays null when no callback is registered, and the
        /// error path checks for that.
        /// </summary>
        private IEnumerable<ICommandProcessorCallback> _commandProcessorCallbacks;

        /// <summary>
        /// Set to the last command executed. Never cleared, so it persists across calls.
        /// </summary>
        private BleCommand _currentcommand;

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the given <see cref="ICommand"/> either on left or right or both hearing instruments.
        /// </summary>
        /// <param name="command">
        /// Specifies the command information to be executed on Bluetooth.
        /// </param>
        /// <returns>
        /// Returns true if command executed successfull.
        /// </returns>
        public async Task<bool> ExecuteCommand(ICommand command)
        {
            var cmdExecutionStatus = false;
            var anyWriteFailed = false;
            // A command the factory cannot map returns false without any Bluetooth traffic.
            var bleCommand = this._commandFactory.GetCommand(command);

            if (bleCommand == null)
            {
                return false;
            }
            
            try
            {
                Log.Message($"{LogTag} ExecuteCommand method is called");
                Log.Message($"{LogTag} ExecuteCommand for HI Side {command.HiSide}");
                Log.TestAutomation($"RRC {bleCommand}");
                // For EarSideBoth this yields left then right. Unpaired sides are skipped, so an
                // empty list returns false.
                var hiList = this._pairedHis.GetList(command.HiSide);
                foreach (var pairedHi in hiList)
                {
                    if (pairedHi != null)
                    {
                        var service = await this._bleAdapter.GetService(pairedHi, bleCommand.ServiceUuid);
                        var characteristic = await this._bleAdapter.GetCharacteristic(service, bleCommand.CharacteristicUuid);
                        // Assigned inside the loop, so the program-info timer below starts only if
                        // at least one device was processed.
                        this._currentcommand = bleCommand;
                        switch (bleCommand.Operation)
                        {
                            case EnumBleOperation.Write:
                                // cmdExecutionStatus is overwritten per device, so a failed
                                // write on any device is also recorded separately.
                                cmdExecutionStatus = await this._bleAdapter.Write(characteristic, bleCommand.GetCommandString());
                                anyWriteFailed |= !cmdExecutionStatus;
                                break;
                            case EnumBleOperation.Read:
                                // Read is served through StartNotify with no handler, same as
                                // Notification. No direct read is issued here.
                                cmdExecutionStatus = await this._bleAdapter.StartNotify(characteristic, null);
                                break;
                            case EnumBleOperation.Notification:
                                cmdExecutionStatus = await this._bleAdapter.StartNotify(characteristic, null);
                                break;
                            default:
                                break;
                        }

                        Log.Message($"{LogTag} Executed Command on HI : {pairedHi.Id}");
                    }
                }

                // Advanced control writes start the active-program-info timer once per call, after
                // all devices are addressed.
                if (this._currentcommand != null
                    && TaltalinHiService.AdvancedControlCommand == this._currentcommand.CharacteristicUuid)
                {
                    this._activeProgramInfoManager.StartActiveProgramInfoTimer();
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
                this._appCenterTracker.TrackEvents(bluetoothLeException);
                if (this._commandProcessorCallbacks != null)
                {
                    foreach (var commandProcessorCallback in this._commandProcessorCallbacks)
                    {
                        commandProcessorCallback?.CommandProcessed(CommandProcessingStatus.BluetoothError, command);
                    }
                }
            }

            return cmdExecutionStatus && !anyWriteFailed;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves container objects.
        /// </summary>
        private void ResolveContainerObjects()
        {
            // Resolves from the global container inside a short-lived scope. The enumerable is
            // kept after the scope is disposed.
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                if (scope.IsRegistered<ICommandProcessorCallback>())
                {
                    this._commandProcessorCallbacks = scope.Resolve<IEnumerable<ICommandProcessorCallback>>();
                }
            }
        }
        #endregion
    }
}
