/*
 * Pairs one or two hearing instruments over BLE and leaves them ready for use. Pair checks the RF
 * flag and the Bluetooth state, then builds the device list: on Android from a supplied list or a
 * resolved helper, elsewhere from the adapter's bonded devices. It connects each device and runs
 * PairMethod on a long-running task that races a 45-second delay. PairMethod validates firmware
 * and ear sides and fills the shared PairedHis, then re-reads, merges and saves config files only
 * when the CRC check reports a change, before acoustic pairing, notifications, battery reading,
 * AAD start and keep-alive. Unpair reverses the connection side, and the _isPairingInProgress flag
 * stops overlapping Pair calls.
 */
namespace BluetoothLE.Core.BusinessLayer.PairingManager
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Acoustic.Core.BusinessLayer.AcousticInterface;
    using AnswerParser;
    using Autofac;
    using BondedDevices;
    using Communication;
    using Configuration;
    using DataFetchingService;
    using DBManager;
    using DeviceAccess;
    using Foundation.Core.BusinessLayer.AnswerParser;
    using Foundation.Core.BusinessLayer.Configuration;
    using Foundation.Core.BusinessLayer.DataStructures;
    using Foundation.Core.BusinessLayer.DBManager;
    using Foundation.Core.BusinessLayer.Logger;
    using Foundation.Core.BusinessLayer.Manager;
    using Foundation.Core.BusinessLayer.Utilities;
    using Manager;
    using Plugin.BLE.Abstractions;
    using Plugin.BLE.Abstractions.Contracts;
    using Utilities;
    using ActiveProgramInfo = DataStructures.ActiveProgramInfo.ActiveProgramInfo;

    /// <summary>
    /// BLE Pairing Manager class
    /// </summary>
    public class BlePairingManager : IBlePairingManager
    {
        /// <summary>
        /// Constant variable for hearing instrument firmware version 5
        /// </summary>
        private const string HiFirmwareVersion5 = "5";

        /// <summary>
        /// The indicates the connection timeout
        /// </summary>
        private const int ConnectionTimeout = 5000;

        /// <summary>
        /// BlePairingManager class name used for logging.
        /// </summary>
        private const string LogTag = "BlePairingManager";

        /// <summary>
        /// Pairing timeout in seconds.
        /// </summary>
        private const int PairingTimeOut = 45;

        /// <summary>
        /// Device information service UUID.
        /// </summary>
        private const string DeviceInformationService = "0000180A-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Model number string characteristic UUID.
        /// </summary>
        private const string ModelNumberString = "00002A24-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Serial number characteristic UUID.
        /// </summary>
        private const string SerialNumber = "00002A25-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Firmware revision characteristic UUID.
        /// </summary>
        private const string FirmwareRevision = "00002A26-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Hardware revision characteristic UUID.
        /// </summary>
        private const string HardwareRevision = "00002A27-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Software revision characteristic UUID.
        /// </summary>
        private const string SoftwareRevision = "00002A28-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Manufacturer name characteristic UUID.
        /// </summary>
        private const string ManufacturerName = "00002A29-0000-1000-8000-00805F9B34FB";

        /// <summary>
        /// Config file CRC characteristic UUID.
        /// </summary>
        private const string CrcConfigFile = "8B823656-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// Config file ear side characteristic UUID.
        /// </summary>
        private const string EarSideConfigFile = "8B8246C8-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// Hi unique id characteristic UUID.
        /// </summary>
        private const string HiUniqueIdConfigFile = "8B82F55D-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// Paired partner id characteristic UUID.
        /// </summary>
        private const string PairedPartnerIdConfigFile = "8B820369-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// AcousticPairingManager member object
        /// </summary>
        private readonly IAcousticPairingManager _acousticPairingManager;

        /// <summary>
        /// Active program info manager interface
        /// </summary>
        private readonly IActiveProgramInfoManager _activeProgramInfoManager;

        /// <summary>
        /// The _batteryStatusManager object.
        /// </summary>
        private readonly IBatteryStatusManager _batteryStatusManager;

        /// <summary>
        /// Lazy resolution of IBleAdapter Object
        /// </summary>
        private readonly Lazy<IBleAdapter> _bleAdapterObj;

        /// <summary>
        /// BleAnswerParser member object
        /// </summary>
        private readonly IBleAnswerParser _bleAnswerParser;

        /// <summary>
        /// BleDeviceAccess member object
        /// </summary>
        private readonly IBleDeviceAccess _bleDeviceAccess;

        /// <summary>
        /// BleNotificationManager member object
        /// </summary>
        private readonly IBleNotificationManager _bleNotificationManager;

        /// <summary>
        /// The _bleUtilities object.
        /// </summary>
        private readonly BleUtilities _bleUtilities;

        /// <summary>
        /// BondingService member object
        /// </summary>
        private readonly IBondingService _bondingService;

        /// <summary>
        /// ConfigFileManager member object
        /// </summary>
        private readonly IConfigFileManager _configFileManager;

        /// <summary>
        /// ConfigFileParserFactory member object
        /// </summary>
        private readonly ConfigFileParserFactory _configFileParserFactory;

        /// <summary>
        /// ConfigurationManager member object
        /// </summary>
        private readonly IFoundationConfigurationManager _configurationManager;

        /// <summary>
        /// DataFetchingService member object
        /// </summary>
        private readonly IDataFetchingService _dataFetchingService;

        /// <summary>
        /// DeviceInformationManager member object
        /// </summary>
        private readonly IDeviceInformationManager _deviceInformationManager;

        /// <summary>
        /// The _firmwareVersionCheck object.
        /// </summary>
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;

        /// <summary>
        /// PairedHis member object
        /// </summary>
        private readonly PairedHis _pairedHis;

        /// <summary>
        /// ProgramManager member object
        /// </summary>
        private readonly IProgramManager _programManager;

        /// <summary>
        /// Shared pairing channel management
        /// </summary>
        private readonly ISharedPairingChannel _sharedPairingChannel;

        /// <summary>
        /// The _aadManager object.
        /// </summary>
        private IAadManager _aadManager;

        /// <summary>
        /// The _bleConnectionManager object.
        /// </summary>
        private IBleConnectionManager _bleConnectionManager;

        /// <summary>
        /// The _cancellation token.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// The _cancellation token source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Hi devices to be connected for pairing.
        /// </summary>
        private IList<IDevice> _hiList;

        /// <summary>
        /// Flag to indicate whether connection changes is registered.
        /// </summary>
        private bool _isConnectionChangeRegistered;

        /// <summary>
        /// Flag to indicate whether pairing is in progress or not.
        /// </summary>
        private bool _isPairingInProgress;

        /// <summary>
        /// The _leftAcousticAddress
        /// </summary>
        private byte _leftAcousticAddress;

        /// <summary>
        /// The _rightAcousticAddress
        /// </summary>
        private byte _rightAcousticAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlePairingManager" /> class.
        /// </summary>
        /// <param name="bleAdapter">BLE adapter object</param>
        /// <param name="configManager">Configuration manager object</param>
        /// <param name="answerParser">BLE answer parser object</param>
        /// <param name="acousticPairingManager">Acoustic pairing manager object</param>
        /// <param name="devInfoManager">Device information manager object</param>
        /// <param name="dataFetchingService">Data fetching service object</param>
        /// <param name="configFileManager">Config file manager object</param>
        /// <param name="programManager">Program manager object</param>
        /// <param name="pairedHis">Paired Hi object</param>
        /// <param name="notificationManager">BLE notification manager object</param>
        /// <param name="activeProgramInfoManager">The active program info manager.</param>
        /// <param name="bondingService">Bonding service object</param>
        /// <param name="sharedPairingChannel">The shared pairing channel object</param>
        /// <param name="deviceAccess">The device access object</param>
        /// <param name="configFileParserFactory">Config File Parser Factory Object</param>
        /// <param name="batteryStatusManager">The battery status manager object.</param>
        /// <param name="bleUtilities">The ble utilities object</param>
        /// <param name="firmwareVersionCheck">The firmware version check object</param>
        public BlePairingManager(Lazy<IBleAdapter> bleAdapter, IFoundationConfigurationManager configManager, IBleAnswerParser answerParser, IAcousticPairingManager acousticPairingManager, IDeviceInformationManager devInfoManager, IDataFetchingService dataFetchingService, IConfigFileManager configFileManager, IProgramManager programManager, PairedHis pairedHis, IBleNotificationManager notificationManager, IActiveProgramInfoManager activeProgramInfoManager, IBondingService bondingService, ISharedPairingChannel sharedPairingChannel, IBleDeviceAccess deviceAccess, ConfigFileParserFactory configFileParserFactory, IBatteryStatusManager batteryStatusManager, BleUtilities bleUtilities, IFirmwareVersionCheck firmwareVersionCheck)
        {
            // Stores each injected collaborator. The adapter stays wrapped in Lazy, so it is only
            // created the first time the _bleAdapter property is read. The connection manager and
            // the AAD manager are not injected here. They stay null until ResolveContainerObjects
            // fills them from the container, so Pair and Unpair call that method before they use
            // either one.
            this._bleAdapterObj = bleAdapter;
            this._configurationManager = configManager;
            this._bleAnswerParser = answerParser;
            this._acousticPairingManager = acousticPairingManager;
            this._deviceInformationManager = devInfoManager;
            this._dataFetchingService = dataFetchingService;
            this._configFileManager = configFileManager;
            this._programManager = programManager;
            this._pairedHis = pairedHis;
            this._bleNotificationManager = notificationManager;
            this._activeProgramInfoManager = activeProgramInfoManager;
            this._bondingService = bondingService;
            this._sharedPairingChannel = sharedPairingChannel;
            this._bleDeviceAccess = deviceAccess;
            this._configFileParserFactory = configFileParserFactory;
            this._batteryStatusManager = batteryStatusManager;
            this._bleUtilities = bleUtilities;
            this._firmwareVersionCheck = firmwareVersionCheck;
        }

        /// <summary>
        /// Gets the ble adapter.
        /// </summary>
        /// <value>
        /// The ble adapter.
        /// </value>
        private IBleAdapter _bleAdapter
        {
            // Every use of _bleAdapter in this class goes through this getter, so adapter creation
            // is deferred until the first BLE call.
            get
            {
                try
                {
                    return this._bleAdapterObj.Value;
                }
                catch (Exception exception)
                {
                    // If creating the adapter throws, the exception is logged and null is
                    // returned. The caller's next member call on the adapter then throws, and the
                    // caller's own catch handles it. In Pair that is the general catch, which
                    // returns PairingFailed.
                    Log.Exception(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// Does the pairing operation.
        /// </summary>
        /// <param name="hiList">Hearing instrument device list.</param>
        /// <returns>Return the status of the pairing call.</returns>
        public async Task<EnumBlePairingStatus> Pair(IList<IDevice> hiList = null)
        {
            // The outer try turns a TimeoutException, thrown after the pairing task loses its
            // race, into PairingTimeOut. Any other exception that escapes the body becomes
            // PairingFailed. Both handlers clear the in-progress flag before returning.
            try
            {
                // A call made while an earlier Pair has not finished skips the whole body and
                // falls through to the PairingInProgress return at the bottom. It does not touch
                // the flag or any other state owned by the running call.
                if (!this._isPairingInProgress)
                {
                    this._isPairingInProgress = true;
                    // The flag is set before resolving so that a second caller is turned away from
                    // here on. The connection manager must exist before the Bluetooth-off branch
                    // below calls RegisterConnectionChanges on it.
                    this.ResolveContainerObjects();
                    // A false ActualHiRfState is reported as FlightModeOn before any Bluetooth
                    // work is attempted. The adapter is not touched in this case.
                    if (!this._configurationManager.ActualHiRfState)
                    {
                        this._isPairingInProgress = false;
                        return EnumBlePairingStatus.FlightModeOn;
                    }

                    // With Bluetooth off, connection-change registration is still made, with no
                    // device list and a true flag, and recorded in _isConnectionChangeRegistered.
                    // Because the flag is now set, a later successful PairMethod takes the branch
                    // that calls RegisterConnectionChanges(list, false) instead of the
                    // one-argument form.
                    if (!this._bleAdapter.GetBleState())
                    {
                        this._bleConnectionManager.RegisterConnectionChanges(null, true);
                        this._isConnectionChangeRegistered = true;
                        this._isPairingInProgress = false;
                        return EnumBlePairingStatus.BluetoothOff;
                    }

                    // Android skips discovery. Either the caller supplies the devices, or a helper
                    // returns the instruments already connected to the phone for either or both
                    // ear sides.
                    if (AppData.ApplicationPlatform == EnumPlatform.Android)
                    {
                        if (hiList == null)
                        {
                            // For Android Hi is already paired no need to discover hi again.
                            // Getting all Hi that are connected to smartphone
                            IAndroidPairingManager androidPairingManager;
                            // A short-lived lifetime scope is opened only to resolve the Android
                            // helper. The resolved helper is then used after the scope has closed.
                            using (ILifetimeScope lifetimeScope = AutofacContainer.IoCContainer.BeginLifetimeScope())
                            {
                                androidPairingManager = lifetimeScope.Resolve<IAndroidPairingManager>();
                            }

                            this._hiList = androidPairingManager.GetDevicesToBeConnected(EnumEarSide.BinuaralOrEitherLeftOrRight);
                        }
                        else
                        {
                            // Remove(null) takes out only the first null entry of the caller's own
                            // list, and that same list is then stored as _hiList. The connect loop
                            // below also skips null entries.
                            hiList.Remove(null);
                            this._hiList = hiList;
                        }

                        // On Android only a null list counts as a discovery failure here. A
                        // non-null list continues to the connect loop.
                        if (this._hiList == null)
                        {
                            // All Hr are disconnected.
                            this._isPairingInProgress = false;
                            return EnumBlePairingStatus.HiDiscoveyFailed;
                        }
                    }
                    else
                    {
                        // Off Android, DiscoverHis fills _hiList from the adapter's bonded
                        // devices. It yields HiDiscoveyFailed for none and HiDiscoveryCountExceded
                        // for more than two, and either status is returned as is.
                        var result = await this.DiscoverHis();
                        if (EnumBlePairingStatus.HiDiscoveySuccess != result)
                        {
                            this._isPairingInProgress = false;
                            return result;
                        }
                    }

                    // Devices are connected in list order. The first one that cannot be connected
                    // ends the whole pairing with HiConnectFailed. Devices connected earlier in
                    // the loop are not disconnected here.
                    foreach (IDevice device in this._hiList)
                    {
                        if (device != null)
                        {
                            // Connecting to devices.
                            try
                            {
                                bool isConnected;
                                // A device already reporting Connected is not reconnected, which
                                // matters on Android where the instruments are normally connected
                                // already.
                                if (device.State == DeviceState.Connected)
                                {
                                    isConnected = true;
                                }
                                else
                                {
                                    // ConnectionTimeout is passed as the adapter's timeout
                                    // argument. A false result means this device could not be
                                    // connected within it.
                                    isConnected = await this._bleAdapter.ConnectWithTimeout(device, ConnectionTimeout);
                                }

                                if (!isConnected)
                                {
                                    this._isPairingInProgress = false;
                                    return EnumBlePairingStatus.HiConnectFailed;
                                }
                            }
                            catch (TaskCanceledException taskCanceledException)
                            {
                                // A cancelled connect task is mapped to the same HiConnectFailed
                                // status as any other connect error, and the flag is cleared
                                // first.
                                this._isPairingInProgress = false;
                                Log.Exception(taskCanceledException);
                                return EnumBlePairingStatus.HiConnectFailed;
                            }
                            catch (Exception exception)
                            {
                                this._isPairingInProgress = false;
                                Log.Exception(exception);
                                return EnumBlePairingStatus.HiConnectFailed;
                            }
                        }
                    }

                    // A fresh token source is created on each run. Its token is handed both to
                    // StartNew and to the competing delay, so the cancellation below ends the
                    // pending delay.
                    this._cancellationTokenSource = new CancellationTokenSource();
                    this._cancellationToken = this._cancellationTokenSource.Token;
                    // PairingTask blocks on PairMethod's Result. It is started with LongRunning so
                    // it runs as a dedicated, long-blocking task rather than being queued as a
                    // short work item.
                    var pairingManagerTask = Task<EnumBlePairingStatus>.Factory.StartNew(this.PairingTask, this._cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Current);
                    // Whichever of the two tasks finishes first wins. PairingTimeOut is 45, read
                    // as seconds here. For example, if PairMethod needs 50 s, the delay completes
                    // first and control reaches the TimeoutException below.
                    if (await Task.WhenAny(pairingManagerTask, Task.Delay(new TimeSpan(0, 0, PairingTimeOut), this._cancellationToken)) == pairingManagerTask)
                    {
                        Log.Message(string.Format("{0} Pairing task is completed with Result : {1}", LogTag, pairingManagerTask.Result));
                        // Once the pairing task has won, cancelling the source stops the
                        // still-pending delay. The source is then disposed, since the next run
                        // creates its own.
                        this._cancellationTokenSource.Cancel();
                        this._cancellationTokenSource.Dispose();
                        this._isPairingInProgress = false;
                        Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, this._isPairingInProgress));
                        // The task has already completed, so awaiting it returns its status
                        // immediately. PairingTask never faults, because it converts exceptions
                        // into PairingFailed.
                        return await pairingManagerTask;
                    }

                    // This is reached only when the delay finished first. The exception is caught
                    // by the TimeoutException handler of this same method.
                    throw new TimeoutException("The operation has timed out.");
                }

                // Already Pairing is going on here
                Log.Message(string.Format("{0} Pairing is already going on", LogTag));
                // This return belongs to the call rejected at the top. The flag is left set
                // because it is owned by the pairing already running.
                return EnumBlePairingStatus.PairingInProgress;
            }
            catch (TimeoutException timeoutException)
            {
                // The flag is cleared so that a new Pair call can start, and the timeout is
                // logged.
                this._isPairingInProgress = false;
                Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, this._isPairingInProgress));
                Log.Exception(timeoutException);
                return EnumBlePairingStatus.PairingTimeOut;
            }
            catch (Exception exception)
            {
                // Any other failure, such as a null adapter or a failing Android helper, ends as
                // PairingFailed with the flag cleared.
                this._isPairingInProgress = false;
                Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, this._isPairingInProgress));
                Log.Exception(exception);
                return EnumBlePairingStatus.PairingFailed;
            }
        }

        /// <summary>
        /// Does the unpairing operation.
        /// </summary>
        /// <returns>Returns Unpairing status.</returns>
        public async Task Unpair()
        {
            // Resolves the connection and AAD managers in case Unpair is called before any Pair
            // call.
            this.ResolveContainerObjects();
            // The app returns to Pairing mode. PairMethod switches it to Start only after a
            // successful pairing.
            this._configurationManager.AppMode = EnumAppMode.Pairing;
            // The connection-change flag is cleared together with the unregistration. A later
            // PairMethod therefore uses the one-argument RegisterConnectionChanges form again.
            this._bleConnectionManager.UnRegisterConnectionChanges();
            this._isConnectionChangeRegistered = false;
            // Stops AAD, undoing the StartAad made at the end of a successful PairMethod.
            // Notifications are then unregistered before any device is disconnected.
            this._aadManager.StopAad();

            // Unregister notifications and disconnect HI
            await this._bleNotificationManager.UnRegisterNotifications();

            // Each present side is disconnected and its slot in the shared PairedHis is cleared,
            // so code reading LeftHi or RightHi afterwards sees no device. No exception handling
            // exists here, so a failed disconnect propagates to the caller.
            if (this._pairedHis.LeftHi != null)
            {
                await this._bleAdapter.Disconnect(this._pairedHis.LeftHi);
                this._pairedHis.LeftHi = null;
            }

            if (this._pairedHis.RightHi != null)
            {
                await this._bleAdapter.Disconnect(this._pairedHis.RightHi);
                this._pairedHis.RightHi = null;
            }
        }

        /// <summary>
        /// Pairing task method.
        /// </summary>
        /// <returns>Returns Pairing status.</returns>
        private EnumBlePairingStatus PairingTask()
        {
            // Runs on the task started by Pair and waits synchronously for PairMethod. An
            // exception from PairMethod arrives through Result wrapped in an AggregateException.
            // It is logged and turned into PairingFailed, so the task always completes with a
            // status instead of faulting.
            try
            {
                return this.PairMethod().Result;
            }
            catch (Exception exception)
            {
                // The flag is also cleared here. Pair clears it again when this task wins the
                // race.
                this._isPairingInProgress = false;
                Log.Exception(exception);
                return EnumBlePairingStatus.PairingFailed;
            }
        }

        /// <summary>
        /// Pair method called for pairing process.
        /// </summary>
        /// <returns>Returns EnumBlePairingStatus indicating the pairing status.</returns>
        private async Task<EnumBlePairingStatus> PairMethod()
        {
            // isCrcChange picks the path. On the full path config files are read from the devices,
            // checked, merged and saved. On the short path the config already stored is reused.
            bool isCrcChange = false;
            ConfigFile config = null;

            // Only the first listed device's firmware revision is read and checked. The revision
            // it stores is later used to pick the config parser and the acoustic pairing variant.
            var status = await this.ValidateFirmwareVersion(this._hiList);
            if (EnumBlePairingStatus.FirmwareValidationSuccess != status)
            {
                return status;
            }

            // The failure value is preset, so a platform other than iOS or Android ends with
            // HiValidationFailed.
            status = EnumBlePairingStatus.HiValidationFailed;
            if (EnumPlatform.Ios == AppData.ApplicationPlatform)
            {
                // On iOS, only each device's ear side is read before the devices are assigned to
                // PairedHis slots.
                status = await this.ValidateConnectedHisIos(this._hiList);
            }
            else if (AppData.ApplicationPlatform == EnumPlatform.Android)
            {
                // On Android, unique and partner ids are read as well, so two instruments that do
                // not belong together can be rejected.
                status = await this.ValidateConnectedHisAndroid(this._hiList);
            }

            // A successful validation has filled PairedHis.LeftHi and RightHi, which every step
            // below reads instead of _hiList.
            if (EnumBlePairingStatus.HiValidationSuccess != status)
            {
                return status;
            }

            // RF addresses are stored as soon as the sides are known. A later
            // ValidateFirmwareVersion compares device ids against them to decide whether the
            // firmware revision must stay unchanged.
            this.SaveRfAddress();
            // CheckCrc returns true when there is no stored config, a stored CRC is zero, a live
            // CRC differs, or reading fails.
            isCrcChange = await this.CheckCrc();
            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            if (isCrcChange)
            {
                // Each CRC stays 0 when its side is absent or its read fails. A 0 is then compared
                // against the config file's CRC below.
                int crcLeft = 0, crcRight = 0;
                if (leftHiDevice != null)
                {
                    try
                    {
                        // The left device's CRC characteristic is read and parsed. BLE and parser
                        // errors are only logged, which leaves crcLeft at 0.
                        IService taltalinHiService = await this._bleAdapter.GetService(leftHiDevice, Services.TaltalinHi);
                        ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                        byte[] crcValue = await this._bleAdapter.Read(crcCharacteristic);
                        crcLeft = this._bleAnswerParser.Parse(CrcConfigFile, crcValue);
                    }
                    catch (BluetoothLeException bluetoothLeException)
                    {
                        Log.Exception(bluetoothLeException);
                    }
                    catch (AnswerParserException answerParserException)
                    {
                        Log.Exception(answerParserException);
                    }
                }

                if (rightHiDevice != null)
                {
                    try
                    {
                        // Same read for the right device, with the same logging-only error
                        // handling.
                        IService taltalinHiService = await this._bleAdapter.GetService(rightHiDevice, Services.TaltalinHi);
                        ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                        byte[] crcValue = await this._bleAdapter.Read(crcCharacteristic);
                        crcRight = this._bleAnswerParser.Parse(CrcConfigFile, crcValue);
                    }
                    catch (BluetoothLeException bluetoothLeException)
                    {
                        Log.Exception(bluetoothLeException);
                    }
                    catch (AnswerParserException answerParserException)
                    {
                        Log.Exception(answerParserException);
                    }
                }

                // Returns only the sides whose config file could be read. A side whose read threw
                // is simply missing from the dictionary.
                IDictionary<EnumEarSide, ConfigFile> configFiles = await this.GetConfigFiles();
                // Checks that the number of files matches the number of paired devices, and checks
                // the binaural and CROS fitting rules. Any status other than ConfigFileIsValid
                // ends pairing with that status.
                EnumBlePairingStatus configStatus = this.ValidateConfigFiles(configFiles);
                if (EnumBlePairingStatus.ConfigFileIsValid != configStatus)
                {
                    Log.Warning($"{LogTag}" + "Pairing failed : Please check BinuaralFitted flag and check the number of devices connected to smartphone");
                    return configStatus;
                }

                ConfigFile oldLeftConfig;
                ConfigFile oldRightConfig;
                // TryGetValue leaves the variable null for a missing side, and such a side skips
                // its CRC comparison below.
                configFiles.TryGetValue(EnumEarSide.Left, out oldLeftConfig);
                configFiles.TryGetValue(EnumEarSide.Right, out oldRightConfig);

                // A live CRC must equal the CRC inside the file just read from the same device.
                // For example, a left device reporting 4660 while the file holds CrcLeft 4661
                // fails the whole pairing before anything is merged or saved.
                if (leftHiDevice != null && oldLeftConfig != null && crcLeft != oldLeftConfig.CrcLeft)
                {
                    return EnumBlePairingStatus.CrcAuthenticationFailed;
                }

                if (rightHiDevice != null && oldRightConfig != null && crcRight != oldRightConfig.CrcRight)
                {
                    return EnumBlePairingStatus.CrcAuthenticationFailed;
                }

                // The parser is chosen by pairing type and by the firmware revision just stored by
                // ValidateFirmwareVersion. It merges the per-side files into the single config
                // returned through the out argument.
                EnumConfigFileMergeStatus mergeConfigStatus = this._configFileParserFactory.GetConfigFileParser(PairingType.Normal, this._deviceInformationManager.FirmwareRevision).MergeConfigFiles(configFiles, out config);
                Log.Message(string.Format("{0} Merged ConfigFile Data : {1}", LogTag, config));

                // A merge failure ends pairing before the brand check. The merged config is only
                // logged in that case.
                if (EnumConfigFileMergeStatus.ConfigFilesMergedSuccessfully != mergeConfigStatus)
                {
                    return EnumBlePairingStatus.ConfigMergeFailed;
                }

                // Only BrandAuthenticationSuccess lets pairing continue. Any other value returned
                // by AuthenticateBrand becomes the pairing result as is.
                EnumBlePairingStatus brandStatus = this.AuthenticateBrand(config);
                if (EnumBlePairingStatus.BrandAuthenticationSuccess != brandStatus)
                {
                    return brandStatus;
                }

                // Acoustic pairing runs on the merged config. Its status has to be
                // AcousticPairingSuccess for pairing to continue.
                EnumBlePairingStatus acousticAddressStatus = await this.PerformAcousticPairing(config);
                if (EnumBlePairingStatus.AcousticPairingSuccess != acousticAddressStatus)
                {
                    return acousticAddressStatus;
                }
            }
            else
            {
                // Short path: a stored binaural pairing needs at least two devices connected now.
                // For example, a binaural config with only one connected device returns
                // ConfigFileIsInValid.
                IList<IDevice> deviceList = this._bleAdapter.GetConnectedDevices();
                if (EnumEarSide.Binuaral == this._configurationManager.PairedHiSide && deviceList.Count < 2)
                {
                    return EnumBlePairingStatus.ConfigFileIsInValid;
                }

                // Acoustic pairing is repeated on the short path only when both stored acoustic
                // addresses are 254. It uses the config already stored in the database.
                if (this._configurationManager.AcousticAddressLeft == 254 && this._configurationManager.AcousticAddressRight == 254)
                {
                    config = this._configFileManager.GetConfigFile();
                    EnumBlePairingStatus acousticAddressStatus = await this.PerformAcousticPairing(config);

                    if (EnumBlePairingStatus.AcousticPairingSuccess != acousticAddressStatus)
                    {
                        return acousticAddressStatus;
                    }
                }
            }

            // From here both paths share the same steps. If notification registration throws
            // anything, pairing ends with NotificationRegistrationFailed. Any acoustic command
            // sent above has already gone out by then.
            try
            {
                await this._bleNotificationManager.RegisterNotifications();
            }
            catch (Exception)
            {
                return EnumBlePairingStatus.NotificationRegistrationFailed;
            }

            try
            {
                // Only a BluetoothLeException maps to ActiveProgramInfoReadFailed. Any other
                // exception reaches PairingTask and becomes PairingFailed.
                await this._activeProgramInfoManager.ReadActiveProgramInfo();
            }
            catch (BluetoothLeException)
            {
                return EnumBlePairingStatus.ActiveProgramInfoReadFailed;
            }

            // This method should be called in pairing manager only
            this._bondingService.StartBondedDeviceDiscovery();

            // Changing application mode to Start.
            this._configurationManager.AppMode = EnumAppMode.Start;

            // Config, programs, paired side and device information are saved only on the full
            // path. The short path keeps what is already stored. Saving happens after AppMode is
            // set to Start.
            if (isCrcChange)
            {
                this.SavePairingStatus(config);
                // Device information is read from the first listed device. Characteristic lookups
                // there are outside its try, so their exceptions reach PairingTask.
                await this.SaveDeviceInformation(this._hiList);
            }

            // The first registration uses the one-argument form. If Pair already registered while
            // Bluetooth was off, or an earlier pairing registered, the two-argument form with
            // false is used instead.
            if (!this._isConnectionChangeRegistered)
            {
                this._bleConnectionManager.RegisterConnectionChanges(this._hiList);
                this._isConnectionChangeRegistered = true;
            }
            else
            {
                this._bleConnectionManager.RegisterConnectionChanges(this._hiList, false);
            }

            // The battery status is read after connection changes are registered and before AAD is
            // started.
            await this._batteryStatusManager.ReadBatteryStatus();

            // Start Aad immediately.
            this._aadManager.StartAad();

            // Runs after SavePairingStatus, so on the full path the keep-alive decision reads the
            // config that was just saved.
            this.KeepRfAlive();

            // These log lines print the stored acoustic addresses and do not affect the result.
            if (this._configurationManager.PairedHiSide == EnumEarSide.Binuaral)
            {
                Log.Message(string.Format("{0} Acoustic address for side Right : {1}", LogTag, (int)this._configurationManager.AcousticAddressRight));
                Log.Message(string.Format("{0} Acoustic address for side Left : {1}", LogTag, (int)this._configurationManager.AcousticAddressLeft));
            }
            else
            {
                Log.Message(string.Format("{0} Acoustic address for side {1} : {2}", LogTag, this._configurationManager.PairedHiSide, (int)this._configurationManager.AcousticAddressLeft));
            }

            // Every earlier failure has already returned, so reaching this line means all steps
            // succeeded.
            return EnumBlePairingStatus.PairingSuccess;
        }

        /// <summary>
        /// Resolves the container objects.
        /// </summary>
        private void ResolveContainerObjects()
        {
            // The managers are resolved only while the connection manager is still null, and both
            // are set together. Every later call reuses the first pair of instances after the
            // scope is disposed.
            using (ILifetimeScope lifetimeScope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                if (this._bleConnectionManager == null)
                {
                    this._bleConnectionManager = lifetimeScope.Resolve<IBleConnectionManager>();
                    this._aadManager = lifetimeScope.Resolve<IAadManager>();
                }
            }
        }

        /// <summary>
        /// Updates the ModelNumberString for each HI
        /// </summary>
        /// <returns>Nothing</returns>
        private async Task UpdateModelNumberString()
        {
            // The right and left devices are taken from PairedHis, and only present sides are
            // updated.
            IDevice rightHi = this._pairedHis.GetHi(EnumEarSide.Right);
            IDevice leftHi = this._pairedHis.GetHi(EnumEarSide.Left);

            if (rightHi != null)
            {
                // A side whose read or parse fails gets an empty model number instead of an
                // exception.
                this._deviceInformationManager.ModelNumberRight = await this.ParseModelNumberStringFor(rightHi);
            }

            if (leftHi != null)
            {
                this._deviceInformationManager.ModelNumberLeft = await this.ParseModelNumberStringFor(leftHi);
            }
        }

        /// <summary>
        /// Parses the ModelNumberString of the given device
        /// </summary>
        /// <param name="hi">The given hi device</param>
        /// <returns>The ModelNumberString (or String.Empty if not successful)</returns>
        private async Task<string> ParseModelNumberStringFor(IDevice hi)
        {
            // The service and characteristic lookups sit outside the try. Their exceptions reach
            // the caller, where SaveDeviceInformation logs BLE and parser errors.
            IService deviceInfoService = await this._bleAdapter.GetService(hi, DeviceInformationService);
            ICharacteristic deviceInfoModelNumberChar = await this._bleAdapter.GetCharacteristic(deviceInfoService, ModelNumberString);
            try
            {
                byte[] modelNumberValue = await this._bleAdapter.Read(deviceInfoModelNumberChar);
                // The parsed model number string is returned as is. Read and parse errors below
                // return an empty string.
                return this._bleAnswerParser.Parse(ModelNumberString, modelNumberValue);
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
                return string.Empty;
            }
            catch (AnswerParserException answerParserException)
            {
                Log.Exception(answerParserException);
                return string.Empty;
            }
        }

        /// <summary>
        /// Discover the Hus that are bonded to smart phone.
        /// </summary>
        /// <returns>Returns the status of the operation.</returns>
        private async Task<EnumBlePairingStatus> DiscoverHis()
        {
            // Discover bonded Hus that are already connected to the smartphone.
            this._hiList = await this.DiscoverBondedHis();
            // A null list means the adapter read failed, and an empty list means no bonded device.
            // Both are reported as HiDiscoveyFailed.
            if (this._hiList == null || this._hiList.Count < 1)
            {
                // No Hr are discovered or connected to smart phone.
                return EnumBlePairingStatus.HiDiscoveyFailed;
            }

            // One or two devices count as success. Three or more bonded devices, for example an
            // old instrument plus a new pair, return HiDiscoveryCountExceded.
            if (this._hiList.Count <= 2)
            {
                // connected Hrs
                return EnumBlePairingStatus.HiDiscoveySuccess;
            }

            // Returning more number of Hrs connected Error.
            return EnumBlePairingStatus.HiDiscoveryCountExceded;
        }

        /// <summary>
        /// Discovers the bonded hearing devices.
        /// </summary>
        /// <returns>List of IDevices object will be returned.</returns>
        private async Task<IList<IDevice>> DiscoverBondedHis()
        {
            IList<IDevice> devices;
            try
            {
                // A BluetoothLeException is logged and turned into null, which DiscoverHis treats
                // as a discovery failure. Other exceptions propagate to Pair.
                devices = await this._bleAdapter.GetDevices();
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
                devices = null;
            }

            return devices;
        }

        /// <summary>
        /// Validates the connected hi for iOS platform.
        /// </summary>
        /// <param name="hiList">Hearing instrument list.</param>
        /// <returns>Returns the status of the operation.</returns>
        private async Task<EnumBlePairingStatus> ValidateConnectedHisIos(IList<IDevice> hiList)
        {
            // The ear values start at 0 and are set from each device's ear-side characteristic
            // below.
            int firstEar = 0;
            int secondEar = 0;

            // Check the ear side of Hr.
            try
            {
                // Devices are read in list order. Index 0 sets firstEar and every later index sets
                // secondEar, which covers the two devices that discovery allows.
                for (int hiIndex = 0; hiIndex < hiList.Count; hiIndex++)
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(hiList[hiIndex], Services.TaltalinHi);
                    ICharacteristic earCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, EarSideConfigFile);
                    byte[] earValue = await this._bleAdapter.Read(earCharacteristic);

                    if (hiIndex == 0)
                    {
                        firstEar = this._bleAnswerParser.Parse(EarSideConfigFile, earValue);
                    }
                    else
                    {
                        secondEar = this._bleAnswerParser.Parse(EarSideConfigFile, earValue);
                    }
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                // Any read or parse error fails validation before any PairedHis slot is assigned.
                Log.Exception(bluetoothLeException);
                return EnumBlePairingStatus.HiValidationFailed;
            }
            catch (AnswerParserException answerParserException)
            {
                Log.Exception(answerParserException);
                return EnumBlePairingStatus.HiValidationFailed;
            }

            // Setting the class members.
            if (hiList.Count == 1)
            {
                // The parsed ear-side integer is cast to EnumEarSide. SetHi then stores the device
                // in that side's slot.
                this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
            }
            else if (hiList.Count == 2)
            {
                // Two devices reporting the same side leave only the first device stored, and the
                // method returns SameEarSideConnected, which ends pairing.
                if (firstEar == secondEar)
                {
                    this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                    return EnumBlePairingStatus.SameEarSideConnected;
                }

                // With distinct sides, each device goes into the slot named by its own ear value,
                // whatever its position in the list.
                this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                this._pairedHis.SetHi((EnumEarSide)secondEar, hiList[1]);
            }

            return EnumBlePairingStatus.HiValidationSuccess;
        }

        /// <summary>
        /// Validates the connected his for android platform.
        /// </summary>
        /// <param name="hiList">Hearing instrument list.</param>
        /// <returns>Returns the status of the operation.</returns>
        private async Task<EnumBlePairingStatus> ValidateConnectedHisAndroid(IList<IDevice> hiList)
        {
            // The ids start empty and are filled from each device's unique-id and partner-id
            // characteristics below.
            int firstEar = 0;
            int secondEar = 0;
            string firstHiId = string.Empty;
            string secondHiId = string.Empty;
            string firstPartnerHiId = string.Empty;
            string secondPartnerHiId = string.Empty;

            // Check the ear side of Hr.
            try
            {
                // For each device, the ear side, its own unique id and the unique id of its paired
                // partner are read in that order.
                for (int hiIndex = 0; hiIndex < hiList.Count; hiIndex++)
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(hiList[hiIndex], Services.TaltalinHi);
                    ICharacteristic earCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, EarSideConfigFile);
                    ICharacteristic hiIdCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, HiUniqueIdConfigFile);
                    ICharacteristic partnerHiIdCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, PairedPartnerIdConfigFile);

                    byte[] earValue = await this._bleAdapter.Read(earCharacteristic);
                    byte[] hiIdValue = await this._bleAdapter.Read(hiIdCharacteristic);
                    byte[] partnerHiIdValue = await this._bleAdapter.Read(partnerHiIdCharacteristic);

                    if (hiIndex == 0)
                    {
                        // The first device's values are kept separately from the second's so the
                        // two can be cross-checked after the loop.
                        firstEar = this._bleAnswerParser.Parse(EarSideConfigFile, earValue);
                        firstHiId = this._bleAnswerParser.Parse(HiUniqueIdConfigFile, hiIdValue);
                        firstPartnerHiId = this._bleAnswerParser.Parse(PairedPartnerIdConfigFile, partnerHiIdValue);
                    }
                    else
                    {
                        secondEar = this._bleAnswerParser.Parse(EarSideConfigFile, earValue);
                        secondHiId = this._bleAnswerParser.Parse(HiUniqueIdConfigFile, hiIdValue);
                        secondPartnerHiId = this._bleAnswerParser.Parse(PairedPartnerIdConfigFile, partnerHiIdValue);
                    }
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                // Any read or parse error fails validation before any PairedHis slot is assigned.
                Log.Exception(bluetoothLeException);
                return EnumBlePairingStatus.HiValidationFailed;
            }
            catch (AnswerParserException answerParserException)
            {
                Log.Exception(answerParserException);
                return EnumBlePairingStatus.HiValidationFailed;
            }

            // Setting the class members.
            if (hiList.Count == 1)
            {
                this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
            }
            else if (hiList.Count == 2)
            {
                // Two devices on the same side store only the first device and return
                // SameEarSideConnected.
                if (firstEar == secondEar)
                {
                    this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                    return EnumBlePairingStatus.SameEarSideConnected;
                }

                // The pair is rejected only when neither device names the other as partner. For
                // example, first id A with partner B and second id B with partner C passes,
                // because the second id matches the first device's partner.
                if (!firstHiId.Equals(secondPartnerHiId) && !secondHiId.Equals(firstPartnerHiId))
                {
                    return EnumBlePairingStatus.InvalidHiPairConnected;
                }

                // Both devices go into the slots named by their ear values.
                this._pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                this._pairedHis.SetHi((EnumEarSide)secondEar, hiList[1]);
            }

            return EnumBlePairingStatus.HiValidationSuccess;
        }

        /// <summary>
        /// Checks whether CRC has got changed or not.
        /// </summary>
        /// <returns>Returns change status.</returns>
        private async Task<bool> CheckCrc()
        {
            // The result starts as unchanged and is switched to true below when a live CRC differs
            // from the stored one.
            bool crcChangeStatus = false;
            ConfigFile configFile = this._configFileManager.GetConfigFile();
            if (configFile == null)
            {
                // Without a stored config there is nothing to compare, so the full path is forced.
                return true;
            }

            int oldCrcLeft = configFile.CrcLeft;
            int oldCrcRight = configFile.CrcRight;
            // A stored CRC of zero on either side also forces the full path. For example, stored
            // CrcLeft 0 with CrcRight 77 returns true without reading the devices.
            if (oldCrcLeft == 0 || oldCrcRight == 0)
            {
                return true;
            }

            // Crc value
            int crcLeft = 0, crcRight = 0;
            // The devices come from the PairedHis slots filled by validation. A side without a
            // device is neither read nor compared.
            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            try
            {
                if (leftHiDevice != null)
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(leftHiDevice, Services.TaltalinHi);
                    ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                    byte[] sieCrcLeft = await this._bleAdapter.Read(crcCharacteristic);
                    // The left device's CRC is read and parsed. Any failure jumps to the catches,
                    // which report a change.
                    crcLeft = this._bleAnswerParser.Parse(CrcConfigFile, sieCrcLeft);
                }

                if (rightHiDevice != null)
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(rightHiDevice, Services.TaltalinHi);
                    ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                    byte[] sieCrcRight = await this._bleAdapter.Read(crcCharacteristic);
                    crcRight = this._bleAnswerParser.Parse(CrcConfigFile, sieCrcRight);
                }

                // checking crc
                if (leftHiDevice != null && oldCrcLeft != crcLeft)
                {
                    // Only present sides count. A single left device whose CRC matches returns
                    // false even when the stored right CRC could no longer be checked.
                    crcChangeStatus = true;
                }

                if (rightHiDevice != null && oldCrcRight != crcRight)
                {
                    crcChangeStatus = true;
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                // A read or parse failure counts as a change. That sends pairing down the full
                // path, where CRCs and files are read again.
                Log.Exception(bluetoothLeException);
                return true;
            }
            catch (AnswerParserException answerParserException)
            {
                Log.Exception(answerParserException);
                return true;
            }

            // False means every present side matched its stored CRC, and the short path is taken.
            return crcChangeStatus;
        }

        /// <summary>
        /// Gets the config files.
        /// </summary>
        /// <returns>Config file objects.</returns>
        private async Task<IDictionary<EnumEarSide, ConfigFile>> GetConfigFiles()
        {
            // A new dictionary is built on each call and holds at most one config per ear side.
            IDictionary<EnumEarSide, ConfigFile> configFilesDictionary = new Dictionary<EnumEarSide, ConfigFile>();
            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            if (leftHiDevice != null)
            {
                try
                {
                    // Any exception from reading a side's config is only logged, and that side is
                    // left out. ValidateConfigFiles then sees the count mismatch and reports
                    // ConfigFileIsInValid.
                    ConfigFile configFileLeft = await this._dataFetchingService.ReadConfigFile(leftHiDevice);
                    configFilesDictionary.Add(EnumEarSide.Left, configFileLeft);
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                }
            }

            if (rightHiDevice != null)
            {
                try
                {
                    // Same read for the right side, and a failure is handled the same way.
                    ConfigFile configFileRight = await this._dataFetchingService.ReadConfigFile(rightHiDevice);
                    configFilesDictionary.Add(EnumEarSide.Right, configFileRight);
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                }
            }

            return configFilesDictionary;
        }

        /// <summary>
        /// Validate whether brand is correct or not.
        /// </summary>
        /// <param name="configFile">Config file object.</param>
        /// <returns>Returns authentication status.</returns>
        private EnumBlePairingStatus AuthenticateBrand(ConfigFile configFile)
        {
            EnumBlePairingStatus brandStatus;

            // A Neutral app brand accepts any config with NeutralBrandFlag set. It returns its own
            // neutral success or failure status instead of BrandAuthenticationSuccess.
            if (this._configurationManager.AppBrand == EnumBrand.Neutral)
            {
                brandStatus = configFile.NeutralBrandFlag
                                  ? EnumBlePairingStatus.NeutralBrandAuthenticationSucess
                                  : EnumBlePairingStatus.NeutralBrandAuthenticationFailed;
            }
            else
            {
                // Otherwise the integer value of the app brand must equal the config's BrandCode.
                // For example, an app brand with value 3 needs BrandCode 3.
                if ((int)this._configurationManager.AppBrand == configFile.BrandCode)
                {
                    brandStatus = EnumBlePairingStatus.BrandAuthenticationSuccess;
                }
                else
                {
                    brandStatus = EnumBlePairingStatus.BrandAuthenticationFailed;
                }
            }

            return brandStatus;
        }

        /// <summary>
        /// Gets the acoustic address.
        /// </summary>
        /// <param name="hi">The hi.</param>
        /// <returns>Returns acoustic address</returns>
        private async Task<int> GetAcousticAddress(IDevice hi)
        {
            // Returns 0 for a null device or a BLE read error. The Fw6 path treats 0 as "no usable
            // address".
            try
            {
                if (hi != null)
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(hi, Services.TaltalinHi);
                    ICharacteristic activeProgramInfoCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, TaltalinHiService.ActiveProgramInfo);
                    byte[] avticeProgramInfoValue = await this._bleAdapter.Read(activeProgramInfoCharacteristic);
                    ActiveProgramInfo activeProgramInfo = this._bleAnswerParser.Parse(TaltalinHiService.ActiveProgramInfo, avticeProgramInfoValue);
                    // The address comes from the ARC part of the parsed active program info. A
                    // parser error is not caught here and reaches the Fw6 catch-all, which reports
                    // AcousticPairingFailed.
                    return activeProgramInfo.Arc.ArcAddress;
                }
            }
            catch (BluetoothLeException bluetoothLeException)
            {
                Log.Exception(bluetoothLeException);
            }

            return 0;
        }

        /// <summary>
        /// Performs the acoustic pairing.
        /// </summary>
        /// <param name="configFile">The configuration file.</param>
        /// <returns>Returns acoustic pairing status.</returns>
        private async Task<EnumBlePairingStatus> PerformAcousticPairing(ConfigFile configFile)
        {
            // A config with ARC disabled fails acoustic pairing at once. PairMethod then returns
            // that status as the pairing result.
            if (!configFile.ArcEnabled)
            {
                return EnumBlePairingStatus.AcousticPairingFailed;
            }

            // Abstracted based on firmware here
            string firmwareVersion = this._firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.SoftwareVersion, this._deviceInformationManager.FirmwareRevision);

            // Only a software version string equal to "5" takes the synchronous Fw5 path. Any
            // other value, null included, takes the Fw6 path.
            if (firmwareVersion == HiFirmwareVersion5)
            {
                return this.PerformAcousticPairingD10Fw5(configFile);
            }
            else
            {
                return await this.PerformAcousticPairingD10Fw6(configFile);
            }
        }

        /// <summary>
        /// Performs the acoustic pairing for Fw6
        /// </summary>
        /// <param name="configFile">The configuration file</param>
        /// <returns> boolean indicating if the pairing was successful or not</returns>
        private async Task<EnumBlePairingStatus> PerformAcousticPairingD10Fw6(ConfigFile configFile)
        {
            // Any exception in the Fw6 path, including a failed address read or send, becomes
            // AcousticPairingFailed.
            try
            {
                // Getting Active program info.
                EnumBlePairingStatus acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;
                byte leftHiAcousticAddress = 0;
                byte rightHiAcousticAddress = 0;
                byte leftArcAddress = 0;
                byte rightArcAddress = 0;
                int tempAddress = 0;

                // Finding both side acoustic address
                tempAddress = await this.GetAcousticAddress(this._pairedHis.LeftHi);
                // The int address is cast to byte, which keeps only its low 8 bits. For example,
                // 300 becomes 44.
                leftHiAcousticAddress = (byte)tempAddress;

                tempAddress = await this.GetAcousticAddress(this._pairedHis.RightHi);
                rightHiAcousticAddress = (byte)tempAddress;

                // With both sides present, an address of 0 on either side or two equal addresses
                // resets both to 0, so both sides get fresh addresses. For example, left 17 and
                // right 17 both become 0.
                if (this._pairedHis.LeftHi != null && this._pairedHis.RightHi != null)
                {
                    if (leftHiAcousticAddress == 0 || rightHiAcousticAddress == 0 || leftHiAcousticAddress == rightHiAcousticAddress)
                    {
                        leftHiAcousticAddress = 0;
                        rightHiAcousticAddress = 0;
                    }
                }

                // The left side either keeps the address it already reports or receives a newly
                // drawn one.
                if (this._pairedHis.LeftHi != null)
                {
                    if (leftHiAcousticAddress == 0)
                    {
                        // Getting left side Acoustic pairing address by random.
                        do
                        {
                            // Draws until the address is non-zero and differs from
                            // rightArcAddress. The right address is still 0 at this point, so in
                            // practice only zero is rejected.
                            leftArcAddress = this._acousticPairingManager.GetPairingAddress();
                        }
                        while (leftArcAddress == 0 || leftArcAddress == rightArcAddress);

                        // When ArcPairingOverRfDisabled is set, nothing is sent or saved for this
                        // side, and the status stays unchanged.
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            this._bleDeviceAccess.SendAcousticPairingCommand(leftArcAddress, EnumEarSide.Left);

                            // Save the branded acoustic address for Left.
                            this.SaveAcousticAddressForEarSide(leftArcAddress, EnumEarSide.Left);

                            // Setting the Acoustic pairing flag.
                            this._configurationManager.IsAcousticPairingDone = true;
                            // The new address is sent to the device, branded and saved, and the
                            // done flag is set, so this side counts as success.
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        // Save the branded acoustic address for Left.
                        this.SaveAcousticAddressForEarSide(leftHiAcousticAddress, EnumEarSide.Left);

                        // Setting the Acoustic pairing flag.
                        this._configurationManager.IsAcousticPairingDone = true;
                        // An existing device address is branded and saved without sending a
                        // command to the device.
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                    }
                }

                // The right side is handled the same way as the left, after it.
                if (this._pairedHis.RightHi != null)
                {
                    if (rightHiAcousticAddress == 0)
                    {
                        // Getting right side Acoustic pairing address by random.
                        do
                        {
                            // Also rejects the left address drawn above. For example, if left drew
                            // 9 and the draw returns 9 again, it draws once more.
                            rightArcAddress = this._acousticPairingManager.GetPairingAddress();
                        }
                        while (rightArcAddress == 0 || leftArcAddress == rightArcAddress);

                        // The same disabled-over-RF check applies to the right side.
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            this._bleDeviceAccess.SendAcousticPairingCommand(rightArcAddress, EnumEarSide.Right);

                            // Save the branded acoustic address for Right.
                            this.SaveAcousticAddressForEarSide(rightArcAddress, EnumEarSide.Right);

                            // Setting the Acoustic pairing flag.
                            this._configurationManager.IsAcousticPairingDone = true;
                            // The new right address is sent, branded and saved, and the done flag
                            // is set, so this side counts as success.
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        // Save the branded acoustic address for Right.
                        this.SaveAcousticAddressForEarSide(rightHiAcousticAddress, EnumEarSide.Right);

                        // Setting the Acoustic pairing flag.
                        this._configurationManager.IsAcousticPairingDone = true;
                        // An existing right address is branded and saved without sending a
                        // command.
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                    }
                }

                // Success if any present side succeeded. For example, a left side that kept its
                // address still makes the result success when the right send was skipped because
                // of the disabled flag.
                return acousticPairingStatus;
            }
            catch (Exception)
            {
                return EnumBlePairingStatus.AcousticPairingFailed;
            }
        }

        /// <summary>
        /// Save the Acoustic address for given ear
        /// </summary>
        /// <param name="address">acoustic address that needs branding and saving</param>
        /// <param name="earSide">ear side</param>
        private void SaveAcousticAddressForEarSide(byte address, EnumEarSide earSide)
        {
            // The raw address is branded first. The branded value is what is saved to the shared
            // pairing channel and to configuration.
            byte brandedAcousticAddress = this._bleUtilities.GetBrandedPairingAddress(address);
            this._sharedPairingChannel.SavePairingId(brandedAcousticAddress, earSide);
            // Left and Right update only their own stored address and return early. A Binuaral
            // side writes the same branded value to both.
            if (earSide == EnumEarSide.Left)
            {
                this._configurationManager.AcousticAddressLeft = brandedAcousticAddress;
                return;
            }

            if (EnumEarSide.Right == earSide)
            {
                this._configurationManager.AcousticAddressRight = brandedAcousticAddress;
                return;
            }

            if (EnumEarSide.Binuaral == earSide)
            {
                this._configurationManager.AcousticAddressLeft = brandedAcousticAddress;
                this._configurationManager.AcousticAddressRight = brandedAcousticAddress;
            }
        }

        /// <summary>
        /// Performs the acoustic pairing for Fw5
        /// </summary>
        /// <param name="configFile">The configuration file</param>
        /// <returns> boolean indicating if the pairing was successful or not</returns>
        private EnumBlePairingStatus PerformAcousticPairingD10Fw5(ConfigFile configFile)
        {
            // The status starts as failed and is overwritten by each present side.
            EnumBlePairingStatus acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;
            IDevice device = this._pairedHis.GetHi(EnumEarSide.Left);

            if (device != null)
            {
                // The out argument is the _leftAcousticAddress field itself. A left failure
                // returns at once without touching configuration.
                acousticPairingStatus = this.UpdateHiAcousticAddress(configFile, device, EnumEarSide.Left, out this._leftAcousticAddress);
                if (EnumBlePairingStatus.AcousticPairingFailed == acousticPairingStatus)
                {
                    return acousticPairingStatus;
                }
            }

            device = this._pairedHis.GetHi(EnumEarSide.Right);
            if (device != null)
            {
                // The right result overwrites the status, so a right failure fails the whole Fw5
                // pairing even when the left side succeeded.
                acousticPairingStatus = this.UpdateHiAcousticAddress(configFile, device, EnumEarSide.Right, out this._rightAcousticAddress);
            }

            // Both instance fields are written to configuration and the done flag is set only when
            // the final status is not failed.
            if (EnumBlePairingStatus.AcousticPairingFailed != acousticPairingStatus)
            {
                this._configurationManager.AcousticAddressLeft = this._leftAcousticAddress;
                this._configurationManager.AcousticAddressRight = this._rightAcousticAddress;
                this._configurationManager.IsAcousticPairingDone = true;
            }

            return acousticPairingStatus;
        }

        /// <summary>
        /// Updated the hearing device acoustic address
        /// </summary>
        /// <param name="configFile">The config file</param>
        /// <param name="device">The device</param>
        /// <param name="earside">the ear side information</param>
        /// <param name="acousticAddressSet">The acoustic address set</param>
        /// <returns>Indicates whether the acoustic address for the device is set or not</returns>
        private EnumBlePairingStatus UpdateHiAcousticAddress(ConfigFile configFile, IDevice device, EnumEarSide earside,
            out byte acousticAddressSet)
        {
            // The status starts as failed, and only the branches that send a command set it to
            // success.
            EnumBlePairingStatus acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;
            byte tempAddress = 0;

            if (device != null)
            {
                // A pairing id already held by the shared channel for this side is used before a
                // new address is drawn.
                if (this._sharedPairingChannel.IsPairingIdExists(earside))
                {
                    byte channelPairingId = this._sharedPairingChannel.GetPairingId(earside);
                    if (channelPairingId == tempAddress)
                    {
                        // Success
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;

                        // update HI's random address with cached one (via ShareChannel)
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            // send the ARC address to the device
                            this._bleDeviceAccess.SendAcousticPairingCommand(tempAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        if (channelPairingId != tempAddress)
                        {
                            // If the acoustic address have to be overriden by new fresh arc address
                            if (tempAddress != 0)
                            {
                                this._sharedPairingChannel.SavePairingId(tempAddress, earside);

                                // update HI's random address with cached one (via ShareChannel)
                                if (!configFile.ArcPairingOverRfDisabled)
                                {
                                    // send the ARC address to the device
                                    this._bleDeviceAccess.SendAcousticPairingCommand(tempAddress, earside);
                                    acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                                }
                            }
                            else
                            {
                                // The cached channel id becomes the address to send and report
                                // back through the out argument.
                                tempAddress = channelPairingId;

                                // update HI's random address with cached one (via ShareChannel)
                                if (!configFile.ArcPairingOverRfDisabled)
                                {
                                    // send the ARC address to the device
                                    this._bleDeviceAccess.SendAcousticPairingCommand(tempAddress, earside);
                                    acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                                }
                            }
                        }
                    }
                }
                else 
                {
                    // If the acoustic address have to be overriden by new fresh arc address
                    if (tempAddress != 0)
                    {
                        this._sharedPairingChannel.SavePairingId(tempAddress, earside);
                        // When sending over RF is disabled, the status stays failed for this side.
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            // send the ARC address to the device
                            this._bleDeviceAccess.SendAcousticPairingCommand(tempAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        // generating random acoustic address for the left and right HI
                        do
                        {
                            // Each draw is also stored in this side's instance field. The loop
                            // repeats until the left and right fields differ. For example, with
                            // the right field already 12, a left draw of 12 is drawn again.
                            tempAddress = this._acousticPairingManager.GetPairingAddress();

                            if (earside == EnumEarSide.Left)
                            {
                                this._leftAcousticAddress = tempAddress;
                            }
                            else if (earside == EnumEarSide.Right)
                            {
                                this._rightAcousticAddress = tempAddress;
                            }
                        }
                        while (this._rightAcousticAddress == this._leftAcousticAddress);

                        // The new id is saved to the shared channel before sending, so later
                        // pairings find it through IsPairingIdExists.
                        this._sharedPairingChannel.SavePairingId(tempAddress, earside);
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            // send the ARC address to the device
                            this._bleDeviceAccess.SendAcousticPairingCommand(tempAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                }
            }

            // Reports the final address through the out argument. The Fw5 caller passes its
            // instance field there, which overwrites what the loop stored.
            acousticAddressSet = tempAddress;
            return acousticPairingStatus;
        }

        /// <summary>
        /// Validate pair device Config Files
        /// </summary>
        private EnumBlePairingStatus ValidateConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFile)
        {
            // Valid is the default, which is returned for device counts other than one or two when
            // the counts match.
            EnumBlePairingStatus returnStatus = EnumBlePairingStatus.ConfigFileIsValid;

            // Rule 1: if no. of devices that are connected and the no.of config files read don't match return false
            if (this._pairedHis.GetList().Count != configFile.Count)
            {
                // The number of files must equal the number of paired devices. For example, two
                // devices with a failed right read give one file and return ConfigFileIsInValid.
                return EnumBlePairingStatus.ConfigFileIsInValid;
            }

            // Rule 2: if 1 device connected and no. of config files got read is 1 then read config file of that device and fetch the binuaralfitted value
            // and based on that return result
            // Rule 3: if 2 devices connected and no. of config files got read is also 2 then read config files of both the devices and fetch the binuaralfitted
            // value of both the files and return false if either of them is false.
            ConfigFile leftConfig, rightConfig;
            // TryGetValue leaves the variable null for a side with no file.
            configFile.TryGetValue(EnumEarSide.Left, out leftConfig);
            configFile.TryGetValue(EnumEarSide.Right, out rightConfig);

            if (this._pairedHis.GetList().Count == 1)
            {
                // If Config file is having CROS details return Valid config file status
                if (leftConfig != null)
                {
                    // A single CROS receiver device is accepted even though its config may be
                    // marked binaural fitted.
                    if (this.IsCrosReceiverDevice(leftConfig, EnumEarSide.Left))
                    {
                        return EnumBlePairingStatus.ConfigFileIsValid;
                    }
                    else if (leftConfig.BinuaralFitted)
                    {
                        // A single device whose config is binaural fitted is rejected, because its
                        // partner instrument is not connected.
                        return EnumBlePairingStatus.ConfigFileIsInValid;
                    }
                    else if (leftConfig.BinuaralFitted == false)
                    {
                        return EnumBlePairingStatus.ConfigFileIsValid;
                    }
                }
                else if (rightConfig != null)
                {
                    // The right-side single-device case follows the same rules as the left.
                    if (this.IsCrosReceiverDevice(rightConfig, EnumEarSide.Right))
                    {
                        return EnumBlePairingStatus.ConfigFileIsValid;
                    }
                    else if (rightConfig.BinuaralFitted)
                    {
                        return EnumBlePairingStatus.ConfigFileIsInValid;
                    }
                    else if (rightConfig.BinuaralFitted == false)
                    {
                        return EnumBlePairingStatus.ConfigFileIsValid;
                    }
                }
            }
            else if (this._pairedHis.GetList().Count == 2)
            {
                // Two devices are accepted only if both configs are binaural fitted. For example,
                // left true and right false gives ConfigFileIsInValid.
                if (leftConfig != null && rightConfig != null)
                {
                    if (!leftConfig.BinuaralFitted || !rightConfig.BinuaralFitted)
                    {
                        returnStatus = EnumBlePairingStatus.ConfigFileIsInValid;
                    }
                }
            }

            return returnStatus;
        }

        /// <summary>
        /// Validate the config file for CROS HA
        /// </summary>
        /// <param name="configFile">The configuration file</param>
        /// <param name="selectedSide">The selected side</param>
        /// <returns>CROS Enabled flag</returns>
        private bool IsCrosReceiverDevice(ConfigFile configFile, EnumEarSide selectedSide)
        {
            // Returns true as soon as any program enables CROS for the given side. Any side other
            // than Left checks the right-side flag, and an empty program list returns false.
            foreach (Program program in configFile.ProgramList)
            {
                if (selectedSide == EnumEarSide.Left)
                {
                    if (program.CrosEnabledLeft)
                    {
                        return true;
                    }
                }
                else
                {
                    if (program.CrosEnabledRight)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Authenticates the configuration files.
        /// </summary>
        /// <param name="configFile">The configuration file object.</param>
        /// <returns>Authentication status</returns>
        private async Task<EnumBlePairingStatus> AuthenticateConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFile)
        {
            // Starts as success, so a side with no device or no config does not affect the result.
            EnumBlePairingStatus crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationSuccess;
            ConfigFile leftConfig, rightConfig;
            configFile.TryGetValue(EnumEarSide.Left, out leftConfig);
            configFile.TryGetValue(EnumEarSide.Right, out rightConfig);

            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            // Authenticating CRC.
            if (leftHiDevice != null && leftConfig != null)
            {
                try
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(leftHiDevice, Services.TaltalinHi);
                    ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                    byte[] sieCrcLeft = await this._bleAdapter.Read(crcCharacteristic);
                    // Compares the live left CRC with the file's CrcLeft. A mismatch or a read or
                    // parse error marks failure.
                    if (this._bleAnswerParser.Parse(CrcConfigFile, sieCrcLeft) != leftConfig.CrcLeft)
                    {
                        crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    }
                }
                catch (BluetoothLeException bluetoothLeException)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(bluetoothLeException);
                }
                catch (AnswerParserException answerParserException)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(answerParserException);
                }
            }

            if (rightHiDevice != null && rightConfig != null)
            {
                try
                {
                    IService taltalinHiService = await this._bleAdapter.GetService(rightHiDevice, Services.TaltalinHi);
                    ICharacteristic crcCharacteristic = await this._bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
                    byte[] sieCrcRight = await this._bleAdapter.Read(crcCharacteristic);
                    // The right side is compared against CrcRight. It can only change the status
                    // to failed.
                    if (this._bleAnswerParser.Parse(CrcConfigFile, sieCrcRight) != rightConfig.CrcRight)
                    {
                        crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    }
                }
                catch (BluetoothLeException bluetoothLeException)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(bluetoothLeException);
                }
                catch (AnswerParserException answerParserException)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(answerParserException);
                }
            }

            return crcChangeStatus;
        }

        /// <summary>
        /// Validate firmware revision and return the result
        /// </summary>
        /// <returns>Validation status</returns>
        private async Task<EnumBlePairingStatus> ValidateFirmwareVersion(IList<IDevice> hiList)
        {
            // Only the first list entry is checked. An empty list makes this indexer throw
            // ArgumentOutOfRangeException, which PairingTask turns into PairingFailed.
            IDevice hi = hiList[0];
            if (hi != null)
            {
                try
                {
                    IService deviceInfoService = await this._bleAdapter.GetService(hi, DeviceInformationService);
                    ICharacteristic deviceInfoFirmwareRevCharacteristic = await this._bleAdapter.GetCharacteristic(deviceInfoService, FirmwareRevision);

                    byte[] firmwareRevisionValue = await this._bleAdapter.Read(deviceInfoFirmwareRevCharacteristic);

                    string firmwareRevision = this._bleAnswerParser.Parse(FirmwareRevision, firmwareRevisionValue);

                    // An empty or null revision string is reported as HiValidationFailed rather
                    // than as a firmware failure.
                    if (!string.IsNullOrEmpty(firmwareRevision))
                    {
                        // A device whose id matches a stored RF address from an earlier pairing
                        // must report the same firmware revision as stored. Otherwise pairing
                        // fails with FirmwareValidationFailed.
                        if (hi.Id.ToString().Equals(this._configurationManager.RfAddressLeft) ||
                            hi.Id.ToString().Equals(this._configurationManager.RfAddressRight))
                        {
                            if (!firmwareRevision.Equals(this._deviceInformationManager.FirmwareRevision))
                            {
                                return EnumBlePairingStatus.FirmwareValidationFailed;
                            }
                        }

                        // The revision is stored both in HiInformation and in the device
                        // information manager. The parser factory and the firmware version check
                        // read it later in pairing.
                        HiInformation.FirmwareVersion = this._deviceInformationManager.FirmwareRevision = firmwareRevision;
                        return EnumBlePairingStatus.FirmwareValidationSuccess;
                    }

                    return EnumBlePairingStatus.HiValidationFailed;
                }
                catch (BluetoothLeException bluetoothLeException)
                {
                    // BLE errors become FirmwareValidationFailed.
                    Log.Exception(bluetoothLeException);
                    return EnumBlePairingStatus.FirmwareValidationFailed;
                }
                catch (AnswerParserException answerParserException)
                {
                    Log.Exception(answerParserException);
                    return EnumBlePairingStatus.FirmwareValidationFailed;
                }
            }

            return EnumBlePairingStatus.FirmwareValidationFailed;
        }

        /// <summary>
        /// Save device information.
        /// </summary>
        /// <param name="hiList">Hearing instrument list.</param>
        private async Task SaveDeviceInformation(IList<IDevice> hiList)
        {
            // Read all device information, except firmware revision which is already read.
            IDevice hi = hiList[0];
            // Reads from the first listed device only. The characteristic lookups below sit
            // outside the try, so their exceptions propagate to the caller.
            if (hi != null)
            {
                IService devInfoService = await this._bleAdapter.GetService(hi, DeviceInformationService);
                ICharacteristic charManufacturerName =
                    await this._bleAdapter.GetCharacteristic(devInfoService, ManufacturerName);
                ICharacteristic charHardwareRevision =
                    await this._bleAdapter.GetCharacteristic(devInfoService, HardwareRevision);

                ICharacteristic charSoftwarewareRevision =
                    await this._bleAdapter.GetCharacteristic(devInfoService, SoftwareRevision);
                ICharacteristic charSerialNumber =
                    await this._bleAdapter.GetCharacteristic(devInfoService, SerialNumber);

                try
                {
                    // The values are read and parsed in this order. The first failure skips the
                    // remaining reads, including the model numbers, and leaves those properties
                    // unchanged.
                    byte[] manuValue = await this._bleAdapter.Read(charManufacturerName);
                    this._deviceInformationManager.ManufacturerName = this._bleAnswerParser.Parse(ManufacturerName, manuValue);

                    byte[] hardwareValue = await this._bleAdapter.Read(charHardwareRevision);
                    this._deviceInformationManager.HardwareRevision = this._bleAnswerParser.Parse(HardwareRevision, hardwareValue);

                    byte[] softwreValue = await this._bleAdapter.Read(charSoftwarewareRevision);
                    this._deviceInformationManager.SoftwareRevision = this._bleAnswerParser.Parse(SoftwareRevision, softwreValue);

                    byte[] serialValue = await this._bleAdapter.Read(charSerialNumber);
                    this._deviceInformationManager.SerialNumber = this._bleAnswerParser.Parse(SerialNumber, serialValue);

                    // Model numbers are read per side from PairedHis, not only from the first
                    // device.
                    await this.UpdateModelNumberString();
                }
                catch (BluetoothLeException bluetoothLeException)
                {
                    Log.Exception(bluetoothLeException);
                }
                catch (AnswerParserException answerParserException)
                {
                    Log.Exception(answerParserException);
                }
            }
        }

        /// <summary>
        /// Saves the pairing status.
        /// </summary>
        /// <param name="configFile">The configuration file object.</param>
        private void SavePairingStatus(ConfigFile configFile)
        {
            // Update DB
            this._configFileManager.DeleteConfigFile();
            // Stored config and programs are deleted before saving, so the database holds only the
            // merged config and its program list.
            this._programManager.DeleteAllPrograms();
            this._configFileManager.SaveConfigFile(configFile);
            this._programManager.SavePrograms(configFile.ProgramList);

            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            // The paired side and the binaural flag are derived from which PairedHis slots are
            // filled. Both slots give Binuaral.
            if (leftHiDevice != null && rightHiDevice != null)
            {
                this._configurationManager.IsBinuaralPairing = true;
                this._configurationManager.PairedHiSide = EnumEarSide.Binuaral;
            }
            else if (leftHiDevice != null)
            {
                this._configurationManager.IsBinuaralPairing = false;
                this._configurationManager.PairedHiSide = EnumEarSide.Left;
            }
            else if (rightHiDevice != null)
            {
                this._configurationManager.IsBinuaralPairing = false;
                this._configurationManager.PairedHiSide = EnumEarSide.Right;
            }

            // The RF pairing done flag is set last, after the database and side settings are
            // written.
            this._configurationManager.IsRfPairingDone = true;
        }

        /// <summary>
        /// Saves the rf address.
        /// </summary>
        private void SaveRfAddress()
        {
            // Only present sides are written. A missing side keeps whatever RF address was stored
            // before.
            IDevice leftHiDevice = this._pairedHis.LeftHi;
            IDevice rightHiDevice = this._pairedHis.RightHi;

            if (leftHiDevice != null && rightHiDevice != null)
            {
                this._configurationManager.RfAddressLeft = leftHiDevice.Id.ToString();
                this._configurationManager.RfAddressRight = rightHiDevice.Id.ToString();
            }
            else if (leftHiDevice != null)
            {
                this._configurationManager.RfAddressLeft = leftHiDevice.Id.ToString();
            }
            else if (rightHiDevice != null)
            {
                this._configurationManager.RfAddressRight = rightHiDevice.Id.ToString();
            }
        }

        /// <summary>
        /// Keeps the rf alive.
        /// </summary>
        private void KeepRfAlive()
        {
            // The keep-alive is only considered when the software version is not "5". It reads the
            // config stored in the database, which on the full path was just saved.
            string firmwareVersion = this._firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.SoftwareVersion, this._deviceInformationManager.FirmwareRevision);
            if (firmwareVersion != HiFirmwareVersion5)
            {
                ConfigFile configFile = this._configFileManager.GetConfigFile();

                // A keep-alive is sent when the config supports a feature and the app has it
                // enabled, either Fb4H with FitBitZone or AAD with AAD enabled.
                if ((configFile.Fb4H && this._configurationManager.IsFitBitZoneEnabled) || (configFile.Aad && this._configurationManager.IsAadEnabled))
                {
                    // A single keep-alive command is requested, with its count passed as a byte.
                    int noOfKeepAliveCommands = 1;

                    // Command: Tinitus opp:Aad params
                    this._bleDeviceAccess.SendRfKeepAliveCommand((byte)noOfKeepAliveCommands);
                }
            }
        }
    }
}
