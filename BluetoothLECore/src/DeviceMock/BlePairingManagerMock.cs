/*
 * Simulates a two-device hearing instrument pairing for testing. It builds a left and a right
 * MockDevice from freshly loaded mock data, connects each through the BLE adapter, then runs the
 * pairing sequence in PairMethod on a long-running task raced against a 45-second delay.
 * PairMethod reads the firmware revision, validates ear sides, and uses a CRC comparison to choose
 * between fetching, validating, merging and authenticating new config files or reusing the stored
 * one. It then runs acoustic pairing, registers notifications, reads program info and battery
 * status, starts AAD and may enable RF keep-alive. _isPairingInProgress, _hiList, _pairedHis and
 * the configuration manager are shared by every step, and ResolveContainerObjects must run before
 * the connection and AAD managers are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acoustic.Core.BusinessLayer.AcousticInterface;
using BluetoothLE.Core.BusinessLayer;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.BondedDevices;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataFetchingService;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using BluetoothLE.Core.DeviceMock.Device;
using BluetoothLE.Core.DeviceMock.Manager;
using Foundation.Core.BusinessLayer;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Abstractions.Contracts;
using Autofac;
using BleUuids = BluetoothLE.Core.BusinessLayer.Configuration.Services;
using TaltalinHiService = BluetoothLE.Core.BusinessLayer.Configuration.TaltalinHiService;

namespace BluetoothLE.Core.DeviceMock
{
    /// <summary>
    /// this methods will be executed when both left and right side hearing aid connected
    /// with phone and maintain the required
    /// state to perform the operation on hearing aid
    /// </summary>
    public class BlePairingManagerMock : IBlePairingManager 
    {
        #region Members
        /// <summary>
        /// Compared with the string that GetFirmwareVersion returns. An exact match sends acoustic
        /// pairing down the Fw5 path and makes KeepRfAlive send nothing; any other string takes the
        /// Fw6 path.
        /// </summary>
        private const string HiFirmwareVersion5 = "5";
        private readonly IAcousticPairingManager _acousticPairingManager;
        private readonly IActiveProgramInfoManager _activeProgramInfoManager;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;
        /// <summary>
        /// Not readonly because it is filled lazily by ResolveContainerObjects instead of the
        /// constructor; it stays null until Pair or Unpair has run once.
        /// </summary>
        private IAadManager _aadManager;
        private readonly IBleAdapter _bleAdapter;
        private readonly IBleAnswerParser _bleAnswerParser;
        /// <summary>
        /// Resolved lazily together with _aadManager. ResolveContainerObjects uses this field's
        /// null check to decide whether either of them still needs resolving.
        /// </summary>
        private IBleConnectionManager _bleConnectionManager;
        private readonly IBleDeviceAccess _bleDeviceAccess;
        private readonly IBleNotificationManager _bleNotificationManager;
        private readonly IBondingService _bondingService;
        private readonly IConfigFileManager _configFileManager;
        private readonly ConfigFileParserFactory _configFileParserFactory;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IDataFetchingService _dataFetchingService;
        private readonly IDeviceInformationManager _deviceInformationManager;
        private readonly PairedHis _pairedHis;
        private readonly IProgramManager _programManager;
        private readonly ISharedPairingChannel _sharedPairingChannel;
        private readonly IBatteryStatusManager _batteryStatusManager;
        private readonly BleUtilities _bleUtilities;
        /// <summary>
        /// Copy of the token from _cancellationTokenSource, taken right after the source is
        /// created. It is passed both to the pairing task and to the timeout delay.
        /// </summary>
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Created anew for each pairing run inside Pair. It is cancelled and disposed only when
        /// the pairing task finishes before the timeout.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Device list the pairing steps work on. MockDevices rebuilds it as [left, right] on each
        /// run, and SaveFirmwareVersion and SaveDeviceInformation read only index 0. DiscoverHis
        /// replaces the whole list with the adapter's devices.
        /// </summary>
        private IList<IDevice> _hiList;
        /// <summary>
        /// Keeps PairMethod from registering connection changes twice across repeated pairings.
        /// Unpair clears it after unregistering, so the next successful pairing registers again.
        /// </summary>
        private bool _isConnectionChangeRegistered;
        /// <summary>
        /// Re-entrancy guard for Pair. It is set before the first await and cleared on every exit
        /// path of Pair, and also by PairingTask when the background work ends.
        /// </summary>
        private bool _isPairingInProgress;
        /// <summary>
        /// Scratch acoustic address for the left side, used only by the Fw5 path.
        /// UpdateHiAcousticAddress writes it and PerformAcousticPairingD10Fw5 copies it into the
        /// configuration manager.
        /// </summary>
        private byte _leftAcousticAddress;
        /// <summary>
        /// Right-side counterpart of _leftAcousticAddress. The Fw5 loop that draws a new address
        /// compares the two fields to keep them from being equal.
        /// </summary>
        private byte _rightAcousticAddress;
        /// <summary>
        /// Supplies the MockData each MockDevice is built with. LoadMockData must run before the
        /// devices are created so that they see current data.
        /// </summary>
        private IMockDataManager _mockDataManager;
        #endregion

        #region Constants
        /// <summary>
        /// Milliseconds allowed per device in ConnectWithTimeout; devices are connected one after
        /// another, so two devices can take up to twice this.
        /// </summary>
        private const int ConnectionTimeout = 5000;
        private const string LogTag = "BlePairingManager";
        /// <summary>
        /// Seconds, not milliseconds: Pair builds the delay as new TimeSpan(0, 0, PairingTimeOut),
        /// which here is 45 s for the whole PairMethod run.
        /// </summary>
        private const int PairingTimeOut = 45;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BlePairingManagerMock"/> class.
        /// </summary>
        /// <param name="bleAdapter">The ble adapter.</param>
        /// <param name="configManager">The configuration manager.</param>
        /// <param name="answerParser">The answer parser.</param>
        /// <param name="acousticPairingManager">The acoustic pairing manager.</param>
        /// <param name="devInfoManager">The development information manager.</param>
        /// <param name="dataFetchingService">The data fetching service.</param>
        /// <param name="configFileManager">The configuration file manager.</param>
        /// <param name="programManager">The program manager.</param>
        /// <param name="pairedHis">The paired his.</param>
        /// <param name="notificationManager">The notification manager.</param>
        /// <param name="activeProgramInfoManager">The active program information manager.</param>
        /// <param name="bondingService">The bonding service.</param>
        /// <param name="sharedPairingChannel">The shared pairing channel.</param>
        /// <param name="deviceAccess">The device access.</param>
        /// <param name="configFileParserFactory">The configuration file parser factory.</param>
        /// <param name="batteryStatusManager">The battery status manager.</param>
        /// <param name="bleUtilities">The ble utilities.</param>
        /// <param name="mockDataManager">The mock data manager.</param>
        /// <param name="firmwareVersionCheck">The firmware version check.</param>
        public BlePairingManagerMock(
            IBleAdapter bleAdapter,
            IFoundationConfigurationManager configManager,
            IBleAnswerParser answerParser,
            IAcousticPairingManager acousticPairingManager,
            IDeviceInformationManager devInfoManager,
            IDataFetchingService dataFetchingService,
            IConfigFileManager configFileManager,
            IProgramManager programManager,
            PairedHis pairedHis,
            IBleNotificationManager notificationManager,
            IActiveProgramInfoManager activeProgramInfoManager,
            IBondingService bondingService,
            ISharedPairingChannel sharedPairingChannel,
            IBleDeviceAccess deviceAccess,
            ConfigFileParserFactory configFileParserFactory,
            IBatteryStatusManager batteryStatusManager,
            BleUtilities bleUtilities,
            IMockDataManager mockDataManager,
            IFirmwareVersionCheck firmwareVersionCheck)
        {
            // Stores each injected dependency unchanged. The connection manager and AAD manager
            // are not among them and are resolved later from the container.
            _bleAdapter = bleAdapter;
            _configurationManager = configManager;
            _bleAnswerParser = answerParser;
            _acousticPairingManager = acousticPairingManager;
            _deviceInformationManager = devInfoManager;
            _dataFetchingService = dataFetchingService;
            _configFileManager = configFileManager;
            _programManager = programManager;
            _pairedHis = pairedHis;
            _bleNotificationManager = notificationManager;
            _activeProgramInfoManager = activeProgramInfoManager;
            _bondingService = bondingService;
            _sharedPairingChannel = sharedPairingChannel;
            _bleDeviceAccess = deviceAccess;
            _configFileParserFactory = configFileParserFactory;
            _batteryStatusManager = batteryStatusManager;
            _bleUtilities = bleUtilities;
            _mockDataManager = mockDataManager;
            _firmwareVersionCheck = firmwareVersionCheck;
            // Starts empty so that MockDevices can clear and refill it on the first pairing.
            _hiList = new List<IDevice>();
        }

        /// <summary>
        /// Order matters: clearing first and then adding left before right leaves index 0 as the
        /// left device and index 1 as the right. SaveFirmwareVersion and SaveDeviceInformation read
        /// index 0, and the validators assign firstEar from index 0.
        /// </summary>
        private void MockDevices()
        {
            _hiList.Clear();
            MockLeftDevice();
            MockRightDevice();
        }

        private void MockRightDevice()
        {
            // Right device: a fixed Guid and the value 1, built from the mock data loaded just
            // before. Each call creates a new MockDevice object.
            MockDevice rightDevice = new MockDevice(Guid.Parse("01234567-89AB-CDEF-0123-AAAAAAAAAAAA"), 1, _mockDataManager.MockData);
            _hiList.Add(rightDevice);
        }

        private void MockLeftDevice()
        {
            // Left device: a fixed Guid and the value 0. It is added first so it sits at index 0
            // of _hiList.
            MockDevice leftDevice = new MockDevice(Guid.Parse("01234567-89AB-CDEF-0123-BBBBBBBBBBBB"), 0, _mockDataManager.MockData);
            _hiList.Add(leftDevice);
        }


        #region Public Methods

        /// <summary>
        /// Pair
        /// </summary>
        /// <param name="hiList">The hi list (optional parameter)</param>
        /// <returns>
        /// status of pairing
        /// </returns>
        public async Task<EnumBlePairingStatus> Pair(IList<IDevice> hiList = null)
        {
            // Must run before PairMethod, which calls
            // _bleConnectionManager.RegisterConnectionChanges and _aadManager.StartAad; both
            // fields are null until this has resolved them.
            ResolveContainerObjects();

            try
            {
                // Only one pairing may run at a time. A second call returns PairingInProgress
                // without reloading mock data or rebuilding _hiList.
                if (!_isPairingInProgress)
                {
                    // Set before any await, so a call arriving while this one waits on connection
                    // or pairing sees the flag and returns PairingInProgress.
                    _isPairingInProgress = true;

                    // Loaded before MockDevices because each MockDevice constructor receives
                    // _mockDataManager.MockData; building the devices first would hand them the
                    // previous data.
                    _mockDataManager.LoadMockData();
                    MockDevices();

                    // Every simulated device must connect within ConnectionTimeout milliseconds.
                    // The first failure returns HiConnectFailed, leaves any device already
                    // connected as it is, and clears _isPairingInProgress.
                    foreach (var hi in _hiList)
                    {
                        try
                        {                                                        
                            // Awaiting inside the loop connects devices one at a time, left first.
                            // A throw from the right device returns before the pairing task is
                            // started.
                            await _bleAdapter.ConnectWithTimeout(hi, ConnectionTimeout, true);
                        }
                        catch (TaskCanceledException exception)
                        {
                            _isPairingInProgress = false;
                            Log.Exception(exception);
                            return EnumBlePairingStatus.HiConnectFailed;
                        }
                        catch (Exception exception)
                        {
                            _isPairingInProgress = false;
                            Log.Exception(exception);
                            return EnumBlePairingStatus.HiConnectFailed;
                        }
                    }

                    // A fresh source per run, because the previous one is disposed when a run
                    // finishes normally.
                    _cancellationTokenSource = new CancellationTokenSource();
                    _cancellationToken = _cancellationTokenSource.Token;
                    // StartNew with a function that returns a status yields a Task of that status,
                    // so no unwrapping is needed. LongRunning asks for a dedicated thread, which
                    // suits PairingTask because it blocks on PairMethod's Result. If the token
                    // were already cancelled the task would start cancelled.
                    Task<EnumBlePairingStatus> pairingManagerTask = Task.Factory.StartNew(PairingTask, _cancellationToken,
                        TaskCreationOptions.LongRunning, TaskScheduler.Current);

                    // WhenAny returns whichever task finishes first. If PairMethod finishes in,
                    // say, 12 s, the pairing task is returned and compared equal. If the 45 s
                    // delay finishes first, the comparison fails and execution reaches the
                    // TimeoutException below.
                    if (pairingManagerTask == await Task.WhenAny(
                        pairingManagerTask, Task.Delay(new TimeSpan(0, 0, PairingTimeOut), _cancellationToken)))
                    {
                        // Reading Result here does not block because WhenAny has already reported
                        // this task as completed.
                        Log.Message(string.Format("{0} Pairing task is completed with Result : {1}", LogTag, pairingManagerTask.Result));
                        // Cancelling the shared token ends the still-pending 45 s delay early, so
                        // it does not linger after a completed pairing; Dispose then releases the
                        // source.
                        _cancellationTokenSource.Cancel();
                        _cancellationTokenSource.Dispose();
                        _isPairingInProgress = false;
                        Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, _isPairingInProgress));
                        // Awaiting an already completed task returns its status at once;
                        // PairingTask maps its own failures to statuses, so this normally does not
                        // throw.
                        return await pairingManagerTask;
                    }
                    // Reached only when the delay won the race; the catch below turns it into
                    // PairingTimeOut and clears the guard flag.
                    throw new TimeoutException("The operation has timed out.");
                }
                // Only reached when _isPairingInProgress was already true on entry; nothing is
                // reloaded, reconnected or reset.
                Log.Message(string.Format("{0} Pairing is already going on", LogTag));
                return EnumBlePairingStatus.PairingInProgress;
            }
            catch (TimeoutException error)
            {
                // Clearing the flag lets the caller try again right after a timeout.
                _isPairingInProgress = false;
                Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, _isPairingInProgress));
                Log.Exception(error);
                return EnumBlePairingStatus.PairingTimeOut;
            }
            catch (Exception exception)
            {
                // Catches anything else thrown outside the per-device connect loop, for example
                // while starting the task, and reports a generic failure with the flag cleared.
                _isPairingInProgress = false;
                Log.Message(string.Format("{0}  _isPairingInProgress flag : {1}", LogTag, _isPairingInProgress));
                Log.Exception(exception);
                return EnumBlePairingStatus.PairingFailed;
            }
        }

        /// <summary>
        /// Pairing task
        /// </summary>
        /// <returns>
        /// enumBlePairingStatus
        /// </returns>
        private EnumBlePairingStatus PairingTask()
        {
            // Runs on the task's own thread and turns PairMethod's asynchronous result into a
            // synchronous one by blocking on Result. Any exception from PairMethod arrives wrapped
            // in an AggregateException and is reported as PairingFailed.
            try
            {
                Task<EnumBlePairingStatus> task = PairMethod();
                // The flag is cleared only after Result has been read, once PairMethod has finished.
                var result = task.Result;
                _isPairingInProgress = false;
                return result;
            }
            catch (Exception error)
            {
                _isPairingInProgress = false;
                Log.Exception(error);
                return EnumBlePairingStatus.PairingFailed;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pairs this instance.
        /// </summary>
        /// <returns>
        /// Pairing procedure status
        /// </returns>
        private async Task<EnumBlePairingStatus> PairMethod()
        {
            // Done first because the firmware revision it stores decides the config parser, the
            // acoustic pairing path and whether KeepRfAlive sends anything. A read or parse
            // failure is only logged, and pairing goes on with whatever revision was stored
            // before.
            await SaveFirmwareVersion(_hiList);

            // Starts as a failure so that a platform that is neither iOS nor Android ends the
            // pairing here with HiValidationFailed.
            var result = EnumBlePairingStatus.HiValidationFailed;
            if (EnumPlatform.Ios == AppData.ApplicationPlatform)
            {
                result = await ValidateConnectedHisIos(_hiList);
            }
            else if (EnumPlatform.Android == AppData.ApplicationPlatform)
            {
                result = await ValidateConnectedHisAndroid(_hiList);
            }
            
            // Any other validation status is passed straight to the caller, for example
            // SameEarSideConnected or InvalidHiPairConnected, and no later step runs.
            if (result != EnumBlePairingStatus.HiValidationSuccess)
            {
                return result;
            }

            // Runs after validation because it reads the sides that validation stored in
            // _pairedHis.
            SaveRfAddress();

            // True means the config files must be read from the devices again: there is no stored
            // config, a stored CRC is 0, a read failed, or a connected side reports a different
            // CRC.
            var isCrcChanged = await CheckCrc();
            ConfigFile configFileMerged = null;
            if (isCrcChanged)
            {
                // Sides whose read threw are missing from the dictionary; ValidateConfigFiles then
                // sees fewer files than paired devices and rejects them.
                var configFilesDic = await GetConfigFiles();
                var configFileValidationResult = ValidateConfigFiles(configFilesDic);

                if (EnumBlePairingStatus.ConfigFileIsValid != configFileValidationResult)
                {
                    Log.Warning($"{string.Format("{0}", LogTag)}" + "Pairing failed : Please check BinuaralFitted flag and check the number of devices connected to smartphone");
                    return configFileValidationResult;
                }

                // Checks that each fetched file's own CRC matches what the device reports now, so
                // a file that changed during the read is not merged.
                var configFileValidationResult2 = await AuthenticateConfigFiles(configFilesDic);
                if (EnumBlePairingStatus.CrcAuthenticationSuccess != configFileValidationResult2)
                {
                    return configFileValidationResult2;
                }

                // Parser choice depends on the firmware revision read by SaveFirmwareVersion at
                // the start of PairMethod.
                var configFileParser = _configFileParserFactory.GetConfigFileParser(PairingType.TrueWirelessStereo, _deviceInformationManager.FirmwareRevision);
                // configFileMerged is filled through out and stays null when the merge fails. The
                // log line above still prints it.
                var mergeConfigFileStatus = configFileParser.MergeConfigFiles(configFilesDic, out configFileMerged);
                Log.Message(string.Format("{0} Merged ConfigFile Data : {1}", LogTag, configFileMerged));
                if (EnumConfigFileMergeStatus.MergeSucessful != mergeConfigFileStatus)
                {
                    return EnumBlePairingStatus.ConfigMergeFailed;
                }

                // Checked on the merged file, so both sides' data has passed CRC checks before the
                // brand is compared.
                var brandAuthenticationStatus = AuthenticateBrand(configFileMerged);
                if (EnumBlePairingStatus.BrandAuthenticationSuccess != brandAuthenticationStatus)
                {
                    return brandAuthenticationStatus;
                }

                // Acoustic pairing uses the merged file's ArcEnabled and ArcPairingOverRfDisabled
                // flags.
                var acousticPairingStatus = await PerformAcousticPairing(configFileMerged);
                if (EnumBlePairingStatus.AcousticPairingSuccess != acousticPairingStatus)
                {
                    return acousticPairingStatus;
                }

                configFilesDic = null; // We don't need this dictionary object anymore
            }
            else
            {
                // CRC unchanged: the stored config is reused and nothing is fetched or merged.
                var connectedHis = _hiList;
                // Example: the stored configuration says BothEar but only one device is in
                // _hiList, so the pair no longer matches and pairing stops with
                // ConfigFileIsInValid.
                if (EnumEarSide.BothEar == _configurationManager.PairedHiSide && connectedHis.Count < 2)
                {
                    return EnumBlePairingStatus.ConfigFileIsInValid;
                }

                // Acoustic pairing is repeated on this path only when both stored acoustic
                // addresses equal 254; otherwise the stored addresses stay as they are.
                if (254 == _configurationManager.AcousticAddressLeft && 254 == _configurationManager.AcousticAddressRight)
                {
                    // configFileMerged here holds the stored file. SavePairingStatus is skipped
                    // for it later because isCrcChanged is false.
                    configFileMerged = _configFileManager.GetConfigFile();
                    var acousticPairingStatus = await PerformAcousticPairing(configFileMerged);
                    if (EnumBlePairingStatus.AcousticPairingSuccess != acousticPairingStatus)
                    {
                        return acousticPairingStatus;
                    }
                }
            }

            try
            {
                // Any exception during registration ends pairing with
                // NotificationRegistrationFailed; acoustic pairing and config work already done
                // are not undone.
                await _bleNotificationManager.RegisterNotifications();
            }
            catch (Exception)
            {
                return EnumBlePairingStatus.NotificationRegistrationFailed;
            }


            try
            {
                // Only BluetoothLeException is mapped to a status; other exceptions escape
                // PairMethod and PairingTask reports them as PairingFailed.
                await _activeProgramInfoManager.ReadActiveProgramInfo();
            }
            catch (BluetoothLeException)
            {
                return EnumBlePairingStatus.ActiveProgramInfoReadFailed;
            }

            //
            // Start to look for potential new HiPair for each HiDevice in background.
            // Required for Zone Program adaptation.
            //
            _bondingService.StartBondedDeviceDiscovery();

            // Set only after notifications and program info succeed; Unpair sets BleOff.
            _configurationManager.AppMode = EnumAppMode.Default;

            if (isCrcChanged)
            {
                // Replaces the stored config and programs with the merged file and records which
                // sides are paired. This runs only when a new file was fetched.
                SavePairingStatus(configFileMerged);
                // Reads manufacturer, revisions, serial and model numbers, starting with the first
                // device in _hiList.
                await SaveDeviceInformation(_hiList);
            }

            // Registration happens once per pairing lifetime; repeated successful pairings skip it
            // until Unpair clears the flag.
            if (!_isConnectionChangeRegistered)
            {
                _bleConnectionManager.RegisterConnectionChanges();
                _isConnectionChangeRegistered = true;
            }

            // Read before AAD starts and keep-alive is sent; a throw here escapes PairMethod and
            // ends as PairingFailed.
            await _batteryStatusManager.ReadBatteryStatus();

            // Start AAD
            _aadManager.StartAad();

            //
            // Keep hearing instrument running for long wireless range
            // This is required for usability, otherwise it may happen that the HI
            // switches into standby and will not be reachable when in range afterwards.
            //
            KeepRfAlive();

            //
            // Output acoustic address for testing
            //
            if (_configurationManager.PairedHiSide == EnumEarSide.BothEar)
            {
                Log.Message(string.Format("{0} Acoustic address for side Right : {1}", LogTag, (int)_configurationManager.AcousticAddressRight));
                Log.Message(string.Format("{0} Acoustic address for side Left : {1}", LogTag, (int)_configurationManager.AcousticAddressLeft));
            }
            else
            {
                Log.Message(string.Format("{0} Acoustic address for side {1} : {2}", LogTag, _configurationManager.PairedHiSide, (int)_configurationManager.AcousticAddressLeft));
            }

            return EnumBlePairingStatus.PairingSuccess;
        }
        #endregion

        #region Unpair
        /// <summary>
        /// Unpairs this instance.
        /// </summary>
        /// <returns>Unpairing procedure status</returns>
        public async Task Unpair()
        {
            // Resolves the managers too, so Unpair works even if Pair was never called.
            ResolveContainerObjects();

            // The app mode is switched off before listeners and notifications are torn down, and
            // the devices are disconnected last.
            _configurationManager.AppMode = EnumAppMode.BleOff;
            _bleConnectionManager.UnRegisterConnectionChanges();
            _isConnectionChangeRegistered = false;
            _aadManager.StopAad();
            await _bleNotificationManager.UnRegisterNotifications();

            // Each side is disconnected only if one is stored. Setting it to null afterwards means
            // later CRC, config and acoustic steps skip that side until validation stores a device
            // again.
            if (null != _pairedHis.LeftHi)
            {
                await _bleAdapter.Disconnect(_pairedHis.LeftHi);
                _pairedHis.LeftHi = null;
            }

            if (null != _pairedHis.RightHi)
            {
                await _bleAdapter.Disconnect(_pairedHis.RightHi);
                _pairedHis.RightHi = null;
            }
        }
        #endregion

        #region ResolveContainerObjects

        /// <summary>
        /// Resolves both managers only while _bleConnectionManager is null, so the first call fixes
        /// the instances for this object's lifetime. Later calls open and close an empty scope.
        /// </summary>
        private void ResolveContainerObjects()
        {
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                if (null == _bleConnectionManager)
                {
                    _bleConnectionManager = scope.Resolve<IBleConnectionManager>();
                    _aadManager = scope.Resolve<IAadManager>();
                }
            }
        }

        #endregion

        #region Update DeviceInfo

        /// <summary>
        /// Fills the model number for each side that has a device; a side with no device keeps its
        /// previous model number.
        /// </summary>
        private async Task UpdateModelNumberString()
        {
            var rightHi = _pairedHis.GetHi(EnumEarSide.RightEar);
            var leftHi = _pairedHis.GetHi(EnumEarSide.LeftEar);

            if (null != rightHi)
            {
                _deviceInformationManager.ModelNumberRight = await ParseModelNumberStringFor(rightHi);
            }

            if (null != leftHi)
            {
                _deviceInformationManager.ModelNumberLeft = await ParseModelNumberStringFor(leftHi);
            }
        }

        /// <summary>
        /// Getting the service and characteristic is outside the try, so their exceptions reach the
        /// caller. Only read and parse failures give string.Empty.
        /// </summary>
        private async Task<string> ParseModelNumberStringFor(IDevice hi)
        {
            var service = await _bleAdapter.GetService(hi, "0000180A-0000-1000-8000-00805F9B34FB");
            var characteristic = await _bleAdapter.GetCharacteristic(service, "00002A24-0000-1000-8000-00805F9B34FB");
            try
            {
                var answer = await _bleAdapter.Read(characteristic);
                return _bleAnswerParser.Parse("00002A24-0000-1000-8000-00805F9B34FB", answer);
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
                return string.Empty;
            }
            catch (AnswerParserException error)
            {
                Log.Exception(error);
                return string.Empty;
            }
        }

        #endregion

        #region Discovery of HIs

        /// <summary>
        /// Replaces _hiList with the adapter's device list. Example: null or 0 devices gives
        /// HiDiscoveyFailed, 3 devices gives HiDiscoveryCountExceded, and 1 or 2 devices gives
        /// HiDiscoveySuccess.
        /// </summary>
        private async Task<EnumBlePairingStatus> DiscoverHis()
        {
            _hiList = await DiscoverBondedHis();
            if (null == _hiList || _hiList.Count < 1)
            {
                return EnumBlePairingStatus.HiDiscoveyFailed;
            }
            if (_hiList.Count > 2)
            {
                return EnumBlePairingStatus.HiDiscoveryCountExceded;
            }

            return EnumBlePairingStatus.HiDiscoveySuccess;
        }

        /// <summary>
        /// Discovers the bonded hi.
        /// </summary>
        /// <returns></returns>
        private async Task<IList<IDevice>> DiscoverBondedHis()
        {
            try
            {
                return await _bleAdapter.GetDevices();
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
                return null;
            }
        }

        #endregion

        #region Validation of HIs

        /// <summary>
        /// Reads one ear-side value per device. Index 0 goes to firstEar and every later index
        /// overwrites secondEar, so with three devices only the last one counts. The parsed
        /// integers are cast to EnumEarSide as they are.
        /// </summary>
        private async Task<EnumBlePairingStatus> ValidateConnectedHisIos(IList<IDevice> hiList)
        {
            var firstEar = 0;
            var secondEar = 0;

            try
            {
                for (var i = 0; i < hiList.Count; i++)
                {
                    var taltalinHiService = await _bleAdapter.GetService(hiList[i], BleUuids.TaltalinHi);
                    var earCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B8246C8-0F0C-40BB-B422-3770FA72A864");

                    var earValue = await _bleAdapter.Read(earCharacteristic);

                    if (i == 0)
                    {
                        firstEar = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                    }
                    else
                    {
                        secondEar = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                    }
                }
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
                // Any single read or parse failure ends validation before anything is stored in
                // _pairedHis.
                return EnumBlePairingStatus.HiValidationFailed;
            }
            catch (AnswerParserException error)
            {
                Log.Exception(error);
                return EnumBlePairingStatus.HiValidationFailed;
            }

            //
            // Store Hi devices in pairedHis object
            //
            if (hiList.Count == 1)
            {
                _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
            }
            else if (hiList.Count == 2)
            {
                // Example: both devices report the same side. The first is stored, the second is
                // dropped, and the status tells PairMethod to stop.
                if (firstEar == secondEar)
                {
                    _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                    return EnumBlePairingStatus.SameEarSideConnected;
                }

                _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                _pairedHis.SetHi((EnumEarSide)secondEar, hiList[1]);
            }

            return EnumBlePairingStatus.HiValidationSuccess;
        }

        /// <summary>
        /// Like the iOS check, but each device also reports its own id and its partner's id, so two
        /// devices from different pairs can be told apart.
        /// </summary>
        private async Task<EnumBlePairingStatus> ValidateConnectedHisAndroid(IList<IDevice> hiList)
        {
            var firstEar = 0;
            var secondEar = 0;
            var firstHiId = string.Empty;
            var secondHiId = string.Empty;
            var firstPartnerHiId = string.Empty;
            var secondPartnerHiId = string.Empty;

            try
            {
                for (var i = 0; i < hiList.Count; i++)
                {
                    var taltalinHiService = await _bleAdapter.GetService(hiList[i], BleUuids.TaltalinHi);
                    var earCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B8246C8-0F0C-40BB-B422-3770FA72A864");
                    var hiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B82F55D-0F0C-40BB-B422-3770FA72A864");
                    var partnerHiIdCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B820369-0F0C-40BB-B422-3770FA72A864");

                    // The three reads happen in order for each device; a failure in any of them
                    // aborts the whole loop.
                    var earValue = await _bleAdapter.Read(earCharacteristic);
                    var hiIdValue = await _bleAdapter.Read(hiIdCharacteristic);
                    var partnerHiIdValue = await _bleAdapter.Read(partnerHiIdCharacteristic);

                    if (i == 0)
                    {
                        firstEar = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                        firstHiId = _bleAnswerParser.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864", hiIdValue);
                        firstPartnerHiId = _bleAnswerParser.Parse("8B820369-0F0C-40BB-B422-3770FA72A864", partnerHiIdValue);
                    }
                    else
                    {
                        secondEar = _bleAnswerParser.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864", earValue);
                        secondHiId = _bleAnswerParser.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864", hiIdValue);
                        secondPartnerHiId = _bleAnswerParser.Parse("8B820369-0F0C-40BB-B422-3770FA72A864", partnerHiIdValue);
                    }
                }
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
                return EnumBlePairingStatus.HiValidationFailed;
            }
            catch (AnswerParserException error)
            {
                Log.Exception(error);
                return EnumBlePairingStatus.HiValidationFailed;
            }

            //
            // Store Hi devices in pairedHis object
            //
            if (hiList.Count == 1)
            {
                _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
            }
            else if (hiList.Count == 2)
            {
                if (firstEar == secondEar)
                {
                    _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                    return EnumBlePairingStatus.SameEarSideConnected;
                }

                // Rejected only when neither cross-reference matches. Example: first id A with
                // partner B, second id B with partner C; first id A is not C, but second id B
                // equals first partner B, so the pair is accepted.
                if (!firstHiId.Equals(secondPartnerHiId) && !secondHiId.Equals(firstPartnerHiId))
                {
                    return EnumBlePairingStatus.InvalidHiPairConnected;
                }

                // Each device is stored under the side it reported itself, not by its position in
                // the list.
                _pairedHis.SetHi((EnumEarSide)firstEar, hiList[0]);
                _pairedHis.SetHi((EnumEarSide)secondEar, hiList[1]);
            }

            return EnumBlePairingStatus.HiValidationSuccess;
        }

        #endregion

        #region CRC

        /// <summary>
        /// Checks the CRC.
        /// </summary>
        /// <returns> return true if CRC has changed</returns>
        private async Task<bool> CheckCrc()
        {
            // Example: the stored file has CrcLeft 10 and CrcRight 20, only the left device is
            // paired and it reports 10, so the result is false. If it reports 11, or the stored
            // file has CrcRight 0, the result is true.
            bool crcChangeStatus = false;

            var configFile = _configFileManager.GetConfigFile();
            if (null == configFile)
            {
                return true; // Config File has to be read if it doesn't exist
            }

            int oldCrcLeft = configFile.CrcLeft;
            int oldCrcRight = configFile.CrcRight;

            if (oldCrcLeft == 0 || oldCrcRight == 0)
            {
                return true; // Config File has to be read if CRC is not initialized yet
            }

            int crcLeft = 0;
            int crcRight = 0;

            // Sides come from _pairedHis, so a side that validation did not store is never read or
            // compared.
            var leftHi = _pairedHis.LeftHi;
            var rightHi = _pairedHis.RightHi;

            try
            {
                if (null != leftHi)
                {
                    var taltalinHiService = await _bleAdapter.GetService(leftHi, BleUuids.TaltalinHi);
                    var crcCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B823656-0F0C-40BB-B422-3770FA72A864");

                    var answer = await _bleAdapter.Read(crcCharacteristic);
                    crcLeft = _bleAnswerParser.Parse("8B823656-0F0C-40BB-B422-3770FA72A864", answer);
                }

                if (null != rightHi)
                {
                    var taltalinHiService = await _bleAdapter.GetService(rightHi, BleUuids.TaltalinHi);
                    var crcCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B823656-0F0C-40BB-B422-3770FA72A864");
    
                    var answer = await _bleAdapter.Read(crcCharacteristic);
                    crcRight = _bleAnswerParser.Parse("8B823656-0F0C-40BB-B422-3770FA72A864", answer);
                }

                // A side with no device keeps crcLeft or crcRight at 0 and is skipped here, so its
                // stored CRC does not matter.
                if (null != leftHi && oldCrcLeft != crcLeft)
                {
                    //CRC has changed !!!!
                    crcChangeStatus = true;
                }

                if (null != rightHi && oldCrcRight != crcRight)
                {
                    //CRC has changed !!!!
                    crcChangeStatus = true;
                }
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
                // Treating a read failure as changed makes PairMethod fetch the files again
                // instead of trusting the stored one.
                return true; // Config file has to be read if not yet stored
            }
            catch (AnswerParserException error)
            {
                Log.Exception(error);
                return true; // Config file has to be read if not yet stored
            }

            return crcChangeStatus;
        }

        #endregion

        #region ConfigFile

        /// <summary>
        /// Reads the config file from each paired side. A failing side is logged and left out, so
        /// the dictionary may hold 0, 1 or 2 entries.
        /// </summary>
        private async Task<IDictionary<EnumEarSide, ConfigFile>> GetConfigFiles()
        {
            var configFilesDictionary = new Dictionary<EnumEarSide, ConfigFile>();
            var leftHi = _pairedHis.LeftHi;
            var rightHi = _pairedHis.RightHi;

            if (null != leftHi)
            {
                try
                {
                    var leftConfigFile = await _dataFetchingService.ReadConfigFile(leftHi);
                    configFilesDictionary.Add(EnumEarSide.LeftEar, leftConfigFile);
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                }
            }

            if (null != rightHi)
            {
                try
                {
                    var rightConfigFile = await _dataFetchingService.ReadConfigFile(rightHi);
                    configFilesDictionary.Add(EnumEarSide.RightEar, rightConfigFile);
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                }
            }

            return configFilesDictionary;
        }

        #endregion

        #region Brand Authentication

        /// <summary>
        /// AuthenticateBrand
        /// called when pairing nd configfile has changed
        /// </summary>     
        /// <param name="configFile">configFile</param>      
        /// <returns> return true if config file is authenticated else false</returns>
        private EnumBlePairingStatus AuthenticateBrand(ConfigFile configFile)
        {
            EnumBlePairingStatus brandAuthenticationStatus;
            //handelling HU 1.0 case 
            if (EnumBrand.Siemens == _configurationManager.AppBrand)
            {
                brandAuthenticationStatus = configFile.NeutralBrandFlag
                    ? EnumBlePairingStatus.NeutralHi
                    : EnumBlePairingStatus.QuanotixFlashHi;
            }
            else if (_configurationManager.AppBrand == (EnumBrand)configFile.BrandCode)
            {
                // if brand sept matched wit the HearingInstrument brand
                brandAuthenticationStatus = EnumBlePairingStatus.BrandAuthenticationSuccess;

            }
            else // if Hearing Instrument configfile and App band does not match
            {
                brandAuthenticationStatus = EnumBlePairingStatus.BrandAuthenticationFailed;
            }

            return brandAuthenticationStatus;
        }

        #endregion

        #region Acoustic pairing

        /// <summary>
        /// Returns the ARC address from the device's active program info, as an int that the caller
        /// casts to byte. A null device or a BluetoothLeException gives 0. Parse errors are not
        /// caught here and reach the caller's catch.
        /// </summary>
        private async Task<int> GetAcousticAddress(IDevice hi)
        {
            try
            {
                if (null != hi)
                {
                    var hiService = await _bleAdapter.GetService(hi, BleUuids.TaltalinHi);
                    var charActiveProgramInfo = await _bleAdapter.GetCharacteristic(hiService, TaltalinHiService.ActiveProgramInfo);
                    var answerHiActiveProgInfo = await _bleAdapter.Read(charActiveProgramInfo);
                    ActiveProgramInfo activeProgramInfo = _bleAnswerParser.Parse(TaltalinHiService.ActiveProgramInfo, answerHiActiveProgInfo);
                    return activeProgramInfo.Arc.ArcAddress;
                }
            }
            catch (BluetoothLeException error)
            {
                Log.Exception(error);
            }

            return 0;
        }

        /// <summary>
        /// Without ARC enabled in the file, pairing fails before any address is read or sent.
        /// </summary>
        private async Task<EnumBlePairingStatus> PerformAcousticPairing(ConfigFile configFile)
        {
            if (!configFile.ArcEnabled)
            {
                return EnumBlePairingStatus.AcousticPairingFailed;
            }

            // Using Development Information Manager for Firmware revision to check if the FW version is 5.x.x.x 
            string version = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Triton, _deviceInformationManager.FirmwareRevision);
            // Only an exact "5" selects the Fw5 path; any other string, including an empty one,
            // goes to Fw6.
            if (version == HiFirmwareVersion5)
            {
                return PerformAcousticPairingD10Fw5(configFile);
            }

            return await PerformAcousticPairingD10Fw6(configFile);
        }

        /// <summary>
        /// Performs the acoustic pairing fw6.
        /// </summary>
        /// <param name="configFile">The configuration file.</param>
        /// <returns></returns>
        private async Task<EnumBlePairingStatus> PerformAcousticPairingD10Fw6(ConfigFile configFile)
        {
            // Reads each side's current address from the device and reuses it when usable;
            // otherwise draws a new one. The status becomes success as soon as any side saves an
            // address, and any exception yields AcousticPairingFailed.
            try
            {
                EnumBlePairingStatus acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;

                byte leftHiAcousticAddress = 0;
                byte rightHiAcousticAddress = 0;
                byte leftArcAddress = 0;
                byte rightArcAddress = 0;

                // HI values get addresses from Hi side
                leftHiAcousticAddress = (byte)await GetAcousticAddress(_pairedHis.LeftHi);
                rightHiAcousticAddress = (byte)await GetAcousticAddress(_pairedHis.RightHi);

                // Check „equality“ of addresses, if true consider as not initialized address  
                if (null != _pairedHis.LeftHi && null != _pairedHis.RightHi)
                {
                    // Example: left reports 7 and right reports 7. Equal addresses count as
                    // uninitialized, so both are set to 0 and new, distinct ones are drawn below.
                    // A single device is never reset by this check.
                    if (leftHiAcousticAddress == 0 || rightHiAcousticAddress == 0 ||
                                        leftHiAcousticAddress == rightHiAcousticAddress)
                    {
                        // Not Initialized acoustic address
                        leftHiAcousticAddress = 0;
                        rightHiAcousticAddress = 0;
                    }
                }

                // For left hearing aid
                if (null != _pairedHis.LeftHi)
                {
                    if (leftHiAcousticAddress == 0)
                    {
                        // Redraws until the address is non-zero; rightArcAddress is still 0 at
                        // this point, so the inequality test adds nothing for the left side.
                        do
                        {
                            leftArcAddress = _acousticPairingManager.GetPairingAddress();
                        } while (leftArcAddress == 0 || leftArcAddress == rightArcAddress);

                        // When pairing over RF is disabled, the drawn address is neither sent nor
                        // saved and this side does not set the status to success.
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            _bleDeviceAccess.SendAcousticPairingCommand(leftArcAddress, EnumEarSide.LeftEar);
                            SaveAcousticAddressForEarSide(leftArcAddress, EnumEarSide.LeftEar);
                            _configurationManager.IsAcousticPairingDone = true;
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        // The device already holds a usable address, so it is only saved (in
                        // branded form) and no pairing command is sent.
                        SaveAcousticAddressForEarSide(leftHiAcousticAddress, EnumEarSide.LeftEar);
                        _configurationManager.IsAcousticPairingDone = true;
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                    }
                }

                //For Right hearing aid
                if (null != _pairedHis.RightHi)
                {
                    if (rightHiAcousticAddress == 0)
                    {
                        // Redraws until non-zero and different from the left address drawn above.
                        // If the left side reused its device address, leftArcAddress is still 0,
                        // so only 0 is rejected.
                        do
                        {
                            rightArcAddress = _acousticPairingManager.GetPairingAddress();
                        } while (rightArcAddress == 0 || leftArcAddress == rightArcAddress);

                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            _bleDeviceAccess.SendAcousticPairingCommand(rightArcAddress, EnumEarSide.RightEar);
                            SaveAcousticAddressForEarSide(rightArcAddress, EnumEarSide.RightEar);
                            _configurationManager.IsAcousticPairingDone = true;
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        SaveAcousticAddressForEarSide(rightHiAcousticAddress, EnumEarSide.RightEar);
                        _configurationManager.IsAcousticPairingDone = true;
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                    }
                }

                // Success if any side reached success; a right-side outcome never turns an earlier
                // left success back into failure.
                return acousticPairingStatus;
            }
            catch (Exception)
            {
                return EnumBlePairingStatus.AcousticPairingFailed;
            }
        }

        /// <summary>
        /// The raw address is converted by GetBrandedPairingAddress before storing, so the shared
        /// channel and configuration both hold the branded value. BothEar writes the same value to
        /// both sides; any other side value is saved only to the shared channel.
        /// </summary>
        private void SaveAcousticAddressForEarSide(byte address, EnumEarSide earSide)
        {
            var brandedAddress = _bleUtilities.GetBrandedPairingAddress(address);
            _sharedPairingChannel.SavePairingId(brandedAddress, earSide);
            if (earSide == EnumEarSide.LeftEar)
            {
                _configurationManager.AcousticAddressLeft = brandedAddress;
            }
            else if (EnumEarSide.RightEar == earSide)
            {
                _configurationManager.AcousticAddressRight = brandedAddress;
            }
            else if (EnumEarSide.BothEar == earSide)
            {
                _configurationManager.AcousticAddressLeft = brandedAddress;
                _configurationManager.AcousticAddressRight = brandedAddress;
            }
        }

        /// <summary>
        /// PerformAcousticPairingD10Fw5 code will be used only for the Victoria device (which will run on
        /// D10 project). Because of RAM constraints D10 runs only with firmware Revision 5.
        /// The implementation for Victoria is different as compared to D9 because D10 does not support ACO0G_
        /// </summary>
        private EnumBlePairingStatus PerformAcousticPairingD10Fw5(ConfigFile configFile)
        {
            // Handles left and then right through UpdateHiAcousticAddress. The configuration
            // manager is updated only when the last status is not a failure, so a left success
            // followed by a right failure leaves the stored addresses unchanged.
            var acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;

            // Take care of left ear
            var device = _pairedHis.GetHi(EnumEarSide.LeftEar);
            if (null != device)
            {
                acousticPairingStatus = UpdateHiAcousticAddress(configFile, device, EnumEarSide.LeftEar);
                if (EnumBlePairingStatus.AcousticPairingFailed == acousticPairingStatus)
                {
                    // Stops before the right side, so a failed left side never touches the right
                    // address field.
                    return acousticPairingStatus; // No reason to carry on ...
                }
            }

            // Take care of right ear
            device = _pairedHis.GetHi(EnumEarSide.RightEar);
            if (null != device)
            {
                acousticPairingStatus = UpdateHiAcousticAddress(configFile, device, EnumEarSide.RightEar);
            }

            // Update the Config Manager
            if (EnumBlePairingStatus.AcousticPairingFailed != acousticPairingStatus)
            {   
                // Copies both fields, including the one for a side without a device, which then
                // keeps whatever value the field last held.
                _configurationManager.AcousticAddressLeft = _leftAcousticAddress;
                _configurationManager.AcousticAddressRight = _rightAcousticAddress;
                _configurationManager.IsAcousticPairingDone = true;
            }

            return acousticPairingStatus;
        }

        /// <summary>
        /// Works out and sends one side's acoustic address, keeping the shared pairing channel and
        /// the _left/_rightAcousticAddress field in step. Success requires that the address is
        /// actually sent over RF; when ArcPairingOverRfDisabled is set, most paths return failure
        /// even after saving.
        /// </summary>
        private EnumBlePairingStatus UpdateHiAcousticAddress(ConfigFile configFile, IDevice device, EnumEarSide earside)
        {
            var acousticPairingStatus = EnumBlePairingStatus.AcousticPairingFailed;
            if (null != device)
            {
                if (earside == EnumEarSide.LeftEar)
                {
                    // Flush potentially stored left acoustic address
                    _leftAcousticAddress = 0;
                }
                else if (EnumEarSide.RightEar == earside)
                {
                    // Flush potentially stored right acoustic address    
                    _rightAcousticAddress = 0;
                }

                // Right after the reset above, this reads 0 for the side being updated.
                var acousticAddress = (earside == EnumEarSide.LeftEar) ? _leftAcousticAddress : _rightAcousticAddress;

                // With a stored id in the shared channel, the address is compared with it. Without
                // one, the address is saved to the channel, or a new one is drawn when it is 0.
                if (_sharedPairingChannel.IsPairingIdExists(earside))
                {
                    var acousticAddressShared = _sharedPairingChannel.GetPairingId(earside);
                    // Acoustic address already saved in SPM
                    if (acousticAddressShared == acousticAddress)
                    {
                        // Matching ids count as success even when RF sending is disabled, unlike
                        // the other paths.
                        acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            _bleDeviceAccess.SendAcousticPairingCommand(acousticAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else if (acousticAddressShared != acousticAddress)
                    {
                        if (acousticAddress != 0)
                        {
                            // The channel is overwritten with the local address before sending, so
                            // both hold the same value afterwards.
                            _sharedPairingChannel.SavePairingId(acousticAddress, earside);
                            if (!configFile.ArcPairingOverRfDisabled)
                            {
                                _bleDeviceAccess.SendAcousticPairingCommand(acousticAddress, earside);
                                acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                            }
                        }
                        else
                        {
                            // Adopts the stored id as the address to send and keeps it in the
                            // _left/_rightAcousticAddress field, so the configuration manager
                            // later receives it for this side.
                            acousticAddress = acousticAddressShared;
                            if (earside == EnumEarSide.LeftEar)
                            {
                                _leftAcousticAddress = acousticAddress;
                            }
                            else if (earside == EnumEarSide.RightEar)
                            {
                                _rightAcousticAddress = acousticAddress;
                            }
                            if (!configFile.ArcPairingOverRfDisabled)
                            {
                                _bleDeviceAccess.SendAcousticPairingCommand(acousticAddress, earside);
                                acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                            }
                        }
                    }
                }
                else // Acoustic address is not saved in SPM
                {
                    if (acousticAddress != 0)
                    {
                        _sharedPairingChannel.SavePairingId(acousticAddress, earside);
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            _bleDeviceAccess.SendAcousticPairingCommand(acousticAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                    else
                    {
                        // Draws until the left and right fields differ. Example: the right field
                        // holds 12 from an earlier pairing and the left draw returns 12, so it
                        // draws again. The loop compares the fields, so the other side's stale
                        // value also counts.
                        do
                        {
                            acousticAddress = _acousticPairingManager.GetPairingAddress();

                            if (earside == EnumEarSide.LeftEar)
                            {
                                _leftAcousticAddress = acousticAddress;
                            }
                            else if (earside == EnumEarSide.RightEar)
                            {
                                _rightAcousticAddress = acousticAddress;
                            }
                        } while (_rightAcousticAddress == _leftAcousticAddress);

                        // Update SPM here
                        _sharedPairingChannel.SavePairingId(acousticAddress, earside);
                        if (!configFile.ArcPairingOverRfDisabled)
                        {
                            _bleDeviceAccess.SendAcousticPairingCommand(acousticAddress, earside);
                            acousticPairingStatus = EnumBlePairingStatus.AcousticPairingSuccess;
                        }
                    }
                }
            }

            return acousticPairingStatus;
        }

        #endregion

        #region ValidateConfigFiles

        /// <summary>
        /// ValidateConfigFiles
        /// </summary>
        /// <param name="configFile"></param>
        /// <returns>true/false</returns>
        private EnumBlePairingStatus ValidateConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFile)
        {
            // Example: two paired devices with both files binaural gives valid, while two devices
            // with one monaural file gives invalid. One paired device with a binaural file gives
            // invalid, and a file count that differs from the paired count gives invalid at once.
            EnumBlePairingStatus configFileValidationResult = EnumBlePairingStatus.ConfigFileIsValid;

            if (configFile.Count != _pairedHis.GetList().Count)
            {
                return EnumBlePairingStatus.ConfigFileIsInValid;
            }

            configFile.TryGetValue(EnumEarSide.LeftEar, out ConfigFile leftConfigfile);
            configFile.TryGetValue(EnumEarSide.RightEar, out ConfigFile rightConfigfile);

            // With one device, the only file present must not be marked binaural, whichever side
            // it is.
            if (1 == _pairedHis.GetList().Count)
            {
                if (leftConfigfile != null && leftConfigfile.BinuaralFitted)
                {
                    configFileValidationResult = EnumBlePairingStatus.ConfigFileIsInValid;
                }

                if (rightConfigfile != null && rightConfigfile.BinuaralFitted)
                {
                    configFileValidationResult = EnumBlePairingStatus.ConfigFileIsInValid;
                }
            }
            else if (2 == _pairedHis.GetList().Count)
            {
                // Both files are present here, because the count check above already matched two
                // files to two devices.
                if (leftConfigfile != null && rightConfigfile != null)
                {
                    if (!leftConfigfile.BinuaralFitted || !rightConfigfile.BinuaralFitted)
                    {
                        configFileValidationResult = EnumBlePairingStatus.ConfigFileIsInValid;
                    }
                }
            }
            return configFileValidationResult;
        }

        #endregion

        #region AuthenticateConfigFiles

        /// <summary>
        /// AuthenticateConfigFiles
        /// </summary>
        /// <param name="configFile">dictionary</param>
        /// <returns>true/false</returns>
        private async Task<EnumBlePairingStatus> AuthenticateConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFile)
        {
            // Compares the CRC each device reports now with the CRC inside its own fetched file,
            // left with CrcLeft and right with CrcRight. Any mismatch or read error sets failure,
            // and the right side is still checked after a left failure.
            var crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationSuccess;

            configFile.TryGetValue(EnumEarSide.LeftEar, out ConfigFile leftConfig);
            configFile.TryGetValue(EnumEarSide.RightEar, out ConfigFile rightConfig);

            var leftHi = _pairedHis.LeftHi;
            var rightHi = _pairedHis.RightHi;

            // Skipped when the side has no device or its file is missing from the dictionary; a
            // skipped side cannot cause a failure.
            if (null != leftHi && null != leftConfig)
            {
                try
                {
                    var taltalinHiService = await _bleAdapter.GetService(leftHi, BleUuids.TaltalinHi);
                    var crcCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B823656-0F0C-40BB-B422-3770FA72A864");

                    var answer = await _bleAdapter.Read(crcCharacteristic);
                    int crcLeft = _bleAnswerParser.Parse("8B823656-0F0C-40BB-B422-3770FA72A864", answer);

                    var configFileCrcLeft = leftConfig.CrcLeft;

                    if (crcLeft != configFileCrcLeft)
                    {
                        crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    }
                }
                catch (BluetoothLeException error)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(error);
                }
                catch (AnswerParserException error)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(error);
                }
            }

            if (null != rightHi && null != rightConfig)
            {
                try
                {
                    var taltalinHiService = await _bleAdapter.GetService(rightHi, BleUuids.TaltalinHi);
                    var crcCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, "8B823656-0F0C-40BB-B422-3770FA72A864");

                    var answer = await _bleAdapter.Read(crcCharacteristic);
                    int crcRight = _bleAnswerParser.Parse("8B823656-0F0C-40BB-B422-3770FA72A864", answer);

                    var configFiletCrcRight = rightConfig.CrcRight;

                    if (crcRight != configFiletCrcRight)
                    {
                        crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    }
                }
                catch (BluetoothLeException error)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(error);
                }
                catch (AnswerParserException error)
                {
                    crcChangeStatus = EnumBlePairingStatus.CrcAuthenticationFailed;
                    Log.Exception(error);
                }
            }
            return crcChangeStatus;
        }

        #endregion

        #region Save pairing status

        /// <summary>
        /// Reads the firmware revision only from hiList[0] and also copies it to the static
        /// HiInformation.FirmwareVersion. An empty list throws on the index, and in PairMethod that
        /// ends as PairingFailed. Service and characteristic errors are outside the try.
        /// </summary>
        private async Task SaveFirmwareVersion(IList<IDevice> hiList)
        {
            var leftHi = hiList[0];
            if (null != leftHi)
            {
                var devInfoService = await _bleAdapter.GetService(leftHi, "0000180A-0000-1000-8000-00805F9B34FB");
                var charSoftRev = await _bleAdapter.GetCharacteristic(devInfoService, "00002A26-0000-1000-8000-00805F9B34FB");
                try
                {
                    var answer = await _bleAdapter.Read(charSoftRev);
                    _deviceInformationManager.FirmwareRevision = _bleAnswerParser.Parse("00002A26-0000-1000-8000-00805F9B34FB", answer);

                    // Written only after a successful parse, so on failure both places keep their
                    // previous value.
                    BluetoothLE.Core.BusinessLayer.Configuration.HiInformation.FirmwareVersion = _deviceInformationManager.FirmwareRevision;
                }
                catch (BluetoothLeException error)
                {
                    Log.Exception(error);
                }
                catch (AnswerParserException error)
                {
                    Log.Exception(error);
                }
            }
        }

        /// <summary>
        /// Saves the device information.
        /// </summary>
        /// <returns>asynchronous task</returns>
        private async Task SaveDeviceInformation(IList<IDevice> hiList)
        {
            // Reads device information only from hiList[0], then model numbers for each side in
            // _pairedHis. The reads run in order and the first failure skips the rest, keeping
            // values already written.
            var leftHi = hiList[0];
            if (null != leftHi)
            {
                var devInfoService = await _bleAdapter.GetService(leftHi, "0000180A-0000-1000-8000-00805F9B34FB");
                var charManufacturerName = await _bleAdapter.GetCharacteristic(devInfoService, "00002A29-0000-1000-8000-00805F9B34FB");
                var charHardwareRevision = await _bleAdapter.GetCharacteristic(devInfoService, "00002A27-0000-1000-8000-00805F9B34FB");
                var charSoftwarewareRevision = await _bleAdapter.GetCharacteristic(devInfoService, "00002A28-0000-1000-8000-00805F9B34FB");
                var charSerialNumber = await _bleAdapter.GetCharacteristic(devInfoService, "00002A25-0000-1000-8000-00805F9B34FB");

                try
                {
                    var anwserManu = await _bleAdapter.Read(charManufacturerName);
                    _deviceInformationManager.ManufacturerName = _bleAnswerParser.Parse("00002A29-0000-1000-8000-00805F9B34FB", anwserManu);

                    var anwserHardware = await _bleAdapter.Read(charHardwareRevision);
                    _deviceInformationManager.HardwareRevision = _bleAnswerParser.Parse("00002A27-0000-1000-8000-00805F9B34FB", anwserHardware);

                    var anwserSoftware = await _bleAdapter.Read(charSoftwarewareRevision);
                    _deviceInformationManager.SoftwareRevision = _bleAnswerParser.Parse("00002A28-0000-1000-8000-00805F9B34FB", anwserSoftware);

                    var anwserSerial = await _bleAdapter.Read(charSerialNumber);
                    _deviceInformationManager.SerialNumber = _bleAnswerParser.Parse("00002A25-0000-1000-8000-00805F9B34FB", anwserSerial);

                    await UpdateModelNumberString();
                }
                catch (BluetoothLeException error)
                {
                    Log.Exception(error);
                }
                catch (AnswerParserException error)
                {
                    Log.Exception(error);
                }
            }
        }

        /// <summary>
        /// Deleting before saving ensures the stored config and program list come only from the new
        /// file. IsBinuaralPairing and PairedHiSide follow which sides are present; with neither
        /// side both are left unchanged, yet IsRfPairingDone is still set.
        /// </summary>
        private void SavePairingStatus(ConfigFile configFile)
        {
            //delete existing entry
            _configFileManager.DeleteConfigFile();
            _programManager.DeleteAllPrograms();

            // save latest entry
            _configFileManager.SaveConfigFile(configFile);
            _programManager.SavePrograms(configFile.ProgramList);

            var leftHi = _pairedHis.LeftHi;
            var rightHi = _pairedHis.RightHi;

            if (null != leftHi && null != rightHi)
            {
                _configurationManager.IsBinuaralPairing = true;
                _configurationManager.PairedHiSide = EnumEarSide.BothEar;
            }
            else if (null != leftHi)
            {
                _configurationManager.IsBinuaralPairing = false;
                _configurationManager.PairedHiSide = EnumEarSide.LeftEar;
            }
            else if (null != rightHi)
            {
                _configurationManager.IsBinuaralPairing = false;
                _configurationManager.PairedHiSide = EnumEarSide.RightEar;
            }

            _configurationManager.IsRfPairingDone = true;
        }
        #endregion

        #region Save Rf Address

        /// <summary>
        /// Stores each present side's device Id as text; a side with no device keeps its previously
        /// stored RF address.
        /// </summary>
        private void SaveRfAddress()
        {
            var leftHi = _pairedHis.LeftHi;
            var rightHi = _pairedHis.RightHi;

            if (null != leftHi && null != rightHi)
            {
                _configurationManager.RfAddressLeft = leftHi.Id.ToString();
                _configurationManager.RfAddressRight = rightHi.Id.ToString();
            }
            else if (null != leftHi)
            {
                _configurationManager.RfAddressLeft = leftHi.Id.ToString();
            }
            else if (null != rightHi)
            {
                _configurationManager.RfAddressRight = rightHi.Id.ToString();
            }
        }

        #endregion

        #region Keep Rf alive

        /// <summary>
        /// Sends the keep-alive command only when firmware is not "5" and the stored config enables
        /// a feature that the user has also switched on. Example: Aad set in the file and
        /// IsAadEnabled true sends the command with a 1 s interval.
        /// </summary>
        private void KeepRfAlive()
        {
            // Using Development Information Manager for Firmware revision to check if the FW version is 5.x.x.x 
            string version = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Triton, _deviceInformationManager.FirmwareRevision);
            if (version != HiFirmwareVersion5)
            {
                // Reads the stored config rather than the merged one; after a fresh pairing
                // SavePairingStatus has already stored the merged file.
                var configFile = _configFileManager.GetConfigFile();

                if ((configFile.Fb4H && _configurationManager.IsFitBitZoneEnabled) ||
                    (configFile.Aad && _configurationManager.IsAadEnabled))
                {
                    var intervalSeconds = 1;
                    // The interval is sent as a single byte, so only values from 0 to 255 seconds
                    // fit.
                    _bleDeviceAccess.SendRfKeepAliveCommand((byte)intervalSeconds);
                }
            }
        }

        #endregion

    }
}
