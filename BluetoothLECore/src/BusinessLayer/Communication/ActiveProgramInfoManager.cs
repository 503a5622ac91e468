/*
 * Reads each paired device's active program info over BLE, keeps the latest parsed value for the
 * left and right sides, and passes it to the UI through IBleNotificationManager. Data arrives in
 * two ways: ReadActiveProgramInfo reads the characteristic on demand, and
 * RegisterActiveProgramInfo subscribes to notifications that are handled by
 * ActiveProgramInfoNotificationReceived. When IsBinuaralPairing is set and Vc or tinnitus are
 * coupled, a notification from one side can be held until the other side arrives or the timer from
 * StartActiveProgramInfoTimer expires. The pair is then sent as one combined, averaged result.
 * Each notification also feeds Aad commands, Fb4H operations and acoustic address updates, and
 * SaveActiveProgramInfo copies program and mute state into the configuration manager and resets
 * every stored program.
 */
namespace BluetoothLE.Core.BusinessLayer.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Autofac;
    using BluetoothLE.Core.BusinessLayer.AnswerParser;
    using BluetoothLE.Core.BusinessLayer.Configuration;
    using BluetoothLE.Core.BusinessLayer.DBManager;
    using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
    using BluetoothLE.Core.BusinessLayer.Fb4H;
    using BluetoothLE.Core.BusinessLayer.Manager;
    using BluetoothLE.Core.BusinessLayer.Utilities;
    using Foundation.Core.BusinessLayer.AnswerParser;
    using Foundation.Core.BusinessLayer.Configuration;
    using Foundation.Core.BusinessLayer.DataStructures;
    using Foundation.Core.BusinessLayer.DBManager;
    using Foundation.Core.BusinessLayer.Logger;
    using Foundation.Core.BusinessLayer.Manager;
    using Foundation.Core.BusinessLayer.Utilities;
    using Plugin.BLE.Abstractions.Contracts;

    /// <summary>
    /// Class to get and update active program info
    /// </summary>
    public class ActiveProgramInfoManager : IActiveProgramInfoManager
    {
        /// <summary>
        /// Compared with the Hi firmware version in UpdateAcousticAddressD10Fw6; when the two are
        /// equal, the acoustic address is not refreshed from notifications.
        /// </summary>
        private const string HiFirmwareVersion5 = "5";
        private const string LogTag = "ActiveProgramInfoManager";
        /// <summary>
        /// Interval passed to ITimer by StartActiveProgramInfoTimer; its unit is whatever ITimer
        /// uses.
        /// </summary>
        private const int ActiveProgramInfoTimer = 2000;
        /// <summary>
        /// The same dictionary instance is returned by every GetLatestActiveProgramInfo call and is
        /// refilled each time, so a caller that keeps it sees later overwrites.
        /// </summary>
        private readonly Dictionary<EnumEarSide, ActiveProgramInfo> _activeProgramInfoDictionary;
        /// <summary>
        /// Lazy, so the adapter is created only on first use through the _bleAdapter property,
        /// which also absorbs creation failures.
        /// </summary>
        private readonly Lazy<IBleAdapter> _bleAdapterObj;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IBleNotificationManager _bleNotificationManager;
        private readonly IConfigFileManager _configFileManager;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IDeviceInformationManager _deviceInformationManager;
        private readonly IFb4HManager _fb4HManager;
        /// <summary>
        /// Serializes ActiveProgramInfoNotificationReceived, which is the shared handler for
        /// notifications from both devices.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Single-entry dictionary sent to the UI when only the left side is reported; its entry is
        /// overwritten by each left notification.
        /// </summary>
        private readonly Dictionary<EnumEarSide, ActiveProgramInfo> _leftActiveProgramInfoDictionary;
        private readonly IAppCenterTracker _appCenterTracker;
        private readonly PairedHis _pairedHis;
        private readonly IProgramManager _programManager;
        /// <summary>
        /// Right-side counterpart of _leftActiveProgramInfoDictionary, sent when only the right
        /// side is reported.
        /// </summary>
        private readonly Dictionary<EnumEarSide, ActiveProgramInfo> _rightActiveProgramInfoDictionary;
        private readonly ITimer _timer;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;
        private ConfigFile _configFile;
        private EnumEarSide _earSide;
        /// <summary>
        /// Side whose notification arrived while the timer was running and is now waiting for the
        /// other side; Error means nothing is pending. It is reset when the timer expires and when
        /// the other side arrives.
        /// </summary>
        private EnumEarSide _receivedSide = EnumEarSide.Error;
        /// <summary>
        /// Latest parsed info per side. It stays null until a read or notification succeeds, and
        /// the public ReadActiveProgramInfo sets it back to null before reading.
        /// </summary>
        private ActiveProgramInfo _leftActiveProgramInfo;
        private ActiveProgramInfo _rightActiveProgramInfo;
        private readonly ISharedPairingChannel _sharedPairingChannel;
        private readonly BleUtilities _bleUtilities;
        /// <summary>
        /// Resolved on demand from the Autofac container by ResolveContainerObjects; it stays null
        /// while IAadManager is not registered.
        /// </summary>
        private IAadManager _aadManager;
        private FirmwareVolumeTuning _firmwareVolumeTuning;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveProgramInfoManager" /> class
        /// </summary>
        /// <param name="configurationManager">Instance of FoundationConfigurationManager</param>
        /// <param name="pairedHis">Instance of PairedHis class</param>
        /// <param name="bleAdapter">Instance of BleAdapter</param>
        /// <param name="bleAnswerParser">Instance of BleAnswerParser</param>
        /// <param name="fb4HManager">Instance of FB4HManager</param>
        /// <param name="programManager">Instance of ProgramManager</param>
        /// <param name="bleNotificationManager">Instance of BleNotificationManager</param>
        /// <param name="timer">Instance of Timer class</param>
        /// <param name="configFileManager">Instance of ConfigFileManager to manage ConfigFile</param>
        /// <param name="devInfoManager">Instance of DeviceInformationManager class</param>
        /// <param name="appCenterTracker">Instance of AppCenterTracker class</param>
        /// <param name="sharedPairingChannel">Instance of SharedPairingChannel</param>
        /// <param name="bleUtilities">Instance of BleUtilities class</param>
        /// <param name="firmwareVolumeTuning">Instance of FirmwareVolumeTuning class</param>
        /// <param name="firmwareVersionCheck">Instance of FirmwareVersionCheck</param>
        public ActiveProgramInfoManager(
            IFoundationConfigurationManager configurationManager,
            PairedHis pairedHis,
            Lazy<IBleAdapter> bleAdapter,
            IBleAnswerParser bleAnswerParser,
            IFb4HManager fb4HManager,
            IProgramManager programManager,
            IBleNotificationManager bleNotificationManager,
            ITimer timer,
            IConfigFileManager configFileManager,
            IDeviceInformationManager devInfoManager,
            IAppCenterTracker appCenterTracker,
            ISharedPairingChannel sharedPairingChannel,
            BleUtilities bleUtilities,
            FirmwareVolumeTuning firmwareVolumeTuning,
            IFirmwareVersionCheck firmwareVersionCheck)
        {
            _configurationManager = configurationManager;
            _pairedHis = pairedHis;
            _bleAdapterObj = bleAdapter;
            _bleAnswerParser = bleAnswerParser;
            _programManager = programManager;
            _configFileManager = configFileManager;
            _fb4HManager = fb4HManager;
            _bleNotificationManager = bleNotificationManager;
            _timer = timer;
            _deviceInformationManager = devInfoManager;
            _sharedPairingChannel = sharedPairingChannel;
            _bleUtilities = bleUtilities;
            _firmwareVolumeTuning = firmwareVolumeTuning;
            _appCenterTracker = appCenterTracker;
            _firmwareVersionCheck = firmwareVersionCheck;
            // Initial config snapshot. ReadActiveProgramInfo and SaveActiveProgramInfo fetch it
            // again, while the notification and timer paths use whichever snapshot was loaded
            // last.
            _configFile = _configFileManager.GetConfigFile();
            _leftActiveProgramInfoDictionary = new Dictionary<EnumEarSide, ActiveProgramInfo>();
            _rightActiveProgramInfoDictionary = new Dictionary<EnumEarSide, ActiveProgramInfo>();
            _activeProgramInfoDictionary = new Dictionary<EnumEarSide, ActiveProgramInfo>();
            // Both per-side fields are still null here, so every dictionary starts with its keys
            // present but holding null values, and a lookup by side finds null before any data
            // arrives.
            _leftActiveProgramInfoDictionary.Add(EnumEarSide.Left, _leftActiveProgramInfo);
            _rightActiveProgramInfoDictionary.Add(EnumEarSide.Right, _rightActiveProgramInfo);
            _activeProgramInfoDictionary.Add(EnumEarSide.Left, _leftActiveProgramInfo);
            _activeProgramInfoDictionary.Add(EnumEarSide.Right, _rightActiveProgramInfo);
        }

        /// <summary>
        /// Wraps Lazy.Value so that an exception during adapter creation is logged and yields null
        /// instead of propagating to the caller.
        /// </summary>
        private IBleAdapter _bleAdapter
        {
            get
            {
                try
                {
                    return _bleAdapterObj.Value;
                }
                catch (Exception exception)
                {
                    Log.Exception(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets latest active program information
        /// </summary>
        /// <returns>Object of dictionary with the enum as a key and ActiveProgramInfo object value</returns>
        public Dictionary<EnumEarSide, ActiveProgramInfo> GetLatestActiveProgramInfo()
        {
            // Copies the current per-side fields into the shared dictionary before returning it; a
            // side without data is returned as null.
            _activeProgramInfoDictionary[EnumEarSide.Left] = _leftActiveProgramInfo;
            _activeProgramInfoDictionary[EnumEarSide.Right] = _rightActiveProgramInfo;
            return _activeProgramInfoDictionary;
        }

        /// <summary>
        /// Reads active program Info
        /// </summary>
        /// <returns>Task with object of dictionary with enum as a key and ActiveProgramInfo object as value</returns>
        public async Task<Dictionary<EnumEarSide, ActiveProgramInfo>> ReadActiveProgramInfo()
        {
            try
            {
                // Reloads the config file so that later notification and timer handling see the
                // current WlsMasterDeviceLeft, VcDecoupled and TinnitusDecoupled flags.
                _configFile = _configFileManager.GetConfigFile();
                // Clearing both sides first means a side that is not paired, or whose read fails,
                // comes back as null rather than as an older value.
                _leftActiveProgramInfo = null;
                _rightActiveProgramInfo = null;
                if (_pairedHis.LeftHi != null)
                {
                    // The sides are read one after the other, left first; the private overload
                    // catches BluetoothLeException and returns null for that side.
                    _leftActiveProgramInfo = await ReadActiveProgramInfo(_pairedHis.LeftHi);
                }

                if (_pairedHis.RightHi != null)
                {
                    _rightActiveProgramInfo = await ReadActiveProgramInfo(_pairedHis.RightHi);
                }

                return GetLatestActiveProgramInfo();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it. Both are logged, tracked and rethrown wrapped in BluetoothLeException.
                Log.Exception(argumentNullException);
                _appCenterTracker.TrackEvents(argumentNullException);
                throw new BluetoothLeException("ArgumentNullException occured in ReadActiveProgramInfo", argumentNullException);
            }
            catch (ArgumentException argumentException)
            {
                Log.Exception(argumentException);
                _appCenterTracker.TrackEvents(argumentException);
                throw new BluetoothLeException("ArgumentException occured in ReadActiveProgramInfo", argumentException);
            }
        }

        /// <summary>
        /// Starts Active Program Info Timer
        /// </summary>
        public void StartActiveProgramInfoTimer()
        {
            // If the timer is already running, it is restarted with the same interval instead of
            // being started anew; otherwise it is started with ActiveProgramInfoTimerExpired as
            // its callback.
            if (_timer.IsTimerRunning())
            {
                _timer.RestartTimer(ActiveProgramInfoTimer);
            }
            else
            {
                _timer.StartTimer(ActiveProgramInfoTimer, ActiveProgramInfoTimerExpired);
            }
        }

        /// <summary>
        /// Registers notification for ActiveProgramInfo
        /// </summary>
        /// <param name="hi">Instance of IDevice</param>
        /// <returns>Task with bool. Returns true if notification register successfully and false if device is null</returns>
        public async Task<bool> RegisterActiveProgramInfo(IDevice hi)
        {
            if (hi != null)
            {
                // The characteristic is looked up through PairedHis here, unlike the read path,
                // which discovers the service and then the characteristic through the adapter.
                ICharacteristic characteristic = _pairedHis.GetCharacteristic(hi, TaltalinHiService.ActiveProgramInfo);
                // Every device uses ActiveProgramInfoNotificationReceived as its handler, which
                // tells the sides apart by the hiId it is given.
                return await _bleAdapter.StartNotify(characteristic, ActiveProgramInfoNotificationReceived);
            }

            // Returned only for a null device; otherwise the result comes from StartNotify.
            return false;
        }

        /// <summary>
        /// Unregister notification for ActiveProgramInfo
        /// </summary>
        /// <param name="hi">Instance of IDevice</param>
        /// <returns>Task for this call</returns>
        public async Task UnRegisterActiveProgramInfo(IDevice hi)
        {
            if (hi != null)
            {
                ICharacteristic characteristic = _pairedHis.GetCharacteristic(hi, TaltalinHiService.ActiveProgramInfo);
                // A null device is ignored; otherwise notifications are stopped on the same
                // characteristic that RegisterActiveProgramInfo subscribes to.
                _bleAdapter.StopNotify(characteristic);
            }
        }

        /// <summary>
        /// Method to save Active Program Info into respective Programs
        /// </summary>
        /// <param name="activeProgramInfos">Object of Dictionary with enum as a key and ActiveProgramInfo as value</param>
        public void SaveActiveProgramInfo(Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfos)
        {
            // Reloaded so that the WlsMasterDeviceLeft choice below reflects the current config.
            _configFile = _configFileManager.GetConfigFile();
            IList<Program> programs;
            // In binaural mode both entries must be present and non-null. If either is missing,
            // the configuration manager values are left unchanged, but the program reset further
            // down still runs.
            if (_configurationManager.IsBinuaralPairing)
            {
                if (activeProgramInfos != null)
                {
                    ActiveProgramInfo leftActiveProgramInfo;
                    activeProgramInfos.TryGetValue(EnumEarSide.Left, out leftActiveProgramInfo);
                    ActiveProgramInfo rightActiveProgramInfo;
                    activeProgramInfos.TryGetValue(EnumEarSide.Right, out rightActiveProgramInfo);
                    if (leftActiveProgramInfo != null && rightActiveProgramInfo != null)
                    {
                        // CurrentProgram is taken from the stored left-side info when
                        // WlsMasterDeviceLeft is set, and from the stored right-side info
                        // otherwise.
                        if (_configFile.WlsMasterDeviceLeft)
                        {
                            _configurationManager.CurrentProgram = _leftActiveProgramInfo.UserControl.CurrentProgram;
                        }
                        else
                        {
                            _configurationManager.CurrentProgram = _rightActiveProgramInfo.UserControl.CurrentProgram;
                        }

                        // Resets a program number above the program count to 0. With 4 programs, 4
                        // is kept and 5 becomes 0, because the check is greater-than, not
                        // greater-or-equal.
                        if (_configurationManager.CurrentProgram > _programManager.GetPrograms().Count)
                        {
                            _configurationManager.CurrentProgram = 0;
                        }

                        // Either side being muted makes the pair muted: true | false gives true.
                        // The non-short-circuit | evaluates both sides.
                        _configurationManager.IsMicMuted = leftActiveProgramInfo.UserControl.MicMuted |
                                                           rightActiveProgramInfo.UserControl.MicMuted;
                        _configurationManager.IsReceiverMuted = leftActiveProgramInfo.UserControl.ReceiverMuted |
                                                                rightActiveProgramInfo.UserControl.ReceiverMuted;
                        // LowBatteryInterval is merged from both sides with the same | operator.
                        _configurationManager.LowBatteryInterval =
                            leftActiveProgramInfo.PowerManagement.LowBatteryInterval |
                            rightActiveProgramInfo.PowerManagement.LowBatteryInterval;
                    }
                }
            }
            else if (activeProgramInfos != null)
            {
                ActiveProgramInfo activeProgramInfo;
                // In monaural mode only the entry for PairedHiSide is used; if that key is
                // missing, activeProgramInfo stays null and nothing is copied.
                activeProgramInfos.TryGetValue(_configurationManager.PairedHiSide, out activeProgramInfo);
                if (activeProgramInfo != null)
                {
                    _configurationManager.CurrentProgram = activeProgramInfo.UserControl.CurrentProgram;
                    // Same out-of-range reset as in the binaural branch.
                    if (_configurationManager.CurrentProgram > _programManager.GetPrograms().Count)
                    {
                        _configurationManager.CurrentProgram = 0;
                    }

                    _configurationManager.IsMicMuted = activeProgramInfo.UserControl.MicMuted;
                    _configurationManager.IsReceiverMuted = activeProgramInfo.UserControl.ReceiverMuted;
                    _configurationManager.LowBatteryInterval = activeProgramInfo.PowerManagement.LowBatteryInterval;
                }
            }

            // Runs on every call, whatever the pairing mode and whether or not any info was found
            // above.
            programs = _programManager.GetPrograms();
            if (programs != null)
            {
                for (int index = 0;
                    index < programs.Count;
                    index++)
                {
                    Program program = programs[index];
                    if (program != null)
                    {
                        // Each program is reset before it is persisted through SaveProgram: both
                        // Vc values go to the medial level from FirmwareVolumeTuning, ScValue and
                        // CrossVcValue to 0, and both tinnitus values to 7.
                        program.VcValueLeft = _firmwareVolumeTuning.GetMedialVolumeLevel();
                        program.VcValueRight = _firmwareVolumeTuning.GetMedialVolumeLevel();
                        program.ScValue = 0;
                        program.TinnitusValueLeft = 7;
                        program.TinnitusValueRight = 7;
                        program.CrossVcValue = 0;
                        _programManager.SaveProgram(program);
                    }
                }
            }
        }

        /// <summary>
        /// Method to read Active Program Info
        /// </summary>
        /// <param name="hi">Interface that represents the Hi device</param>
        /// <returns>Active Program Info instance</returns>
        private async Task<ActiveProgramInfo> ReadActiveProgramInfo(IDevice hi)
        {
            try
            {
                if (hi != null)
                {
                    // Discovers the service and then the characteristic through the adapter before
                    // reading the raw bytes.
                    IService fittingService = await _bleAdapter.GetService(hi, Services.TaltalinHi);
                    ICharacteristic activeProgramInfoChar =
                        await _bleAdapter.GetCharacteristic(fittingService, TaltalinHiService.ActiveProgramInfo);
                    byte[] activeProgramInfoData = await _bleAdapter.Read(activeProgramInfoChar);
                    // The parser chooses the format from the characteristic identifier passed with
                    // the bytes.
                    return _bleAnswerParser.Parse(
                        TaltalinHiService.ActiveProgramInfo,
                        activeProgramInfoData);
                }
            }
            catch (BluetoothLeException bleException)
            {
                // Only BluetoothLeException is turned into null here; other exceptions reach the
                // public overload, which wraps the argument exceptions.
                Log.Exception(bleException);
            }

            // Also reached when hi is null.
            return null;
        }

        private void StopActiveProgramInfoTimer()
        {
            _timer.StopTimer();
        }

        private void ActiveProgramInfoTimerExpired()
        {
            // Expiry ends any wait for the other side: the pending side is cleared, so the next
            // notification starts a fresh pairing.
            _receivedSide = EnumEarSide.Error;
            if (_configurationManager.IsBinuaralPairing)
            {
                // With both Vc and tinnitus decoupled, the raw values of both sides are sent.
                // Otherwise the averaged pair is sent, which happens only if both sides already
                // have data.
                if (_configFile.VcDecoupled && _configFile.TinnitusDecoupled)
                {
                    _bleNotificationManager.NotifyUi(TaltalinHiService.ActiveProgramInfo, GetLatestActiveProgramInfo());
                }
                else
                {
                    SendCoupledNotification(TaltalinHiService.ActiveProgramInfo);
                }

                return;
            }

            // Monaural: sends the left single-entry dictionary when a left device is paired, and
            // the right one otherwise.
            _bleNotificationManager.NotifyUi(
                TaltalinHiService.ActiveProgramInfo,
                _pairedHis.LeftHi != null ? _leftActiveProgramInfoDictionary : _rightActiveProgramInfoDictionary);
        }

        private void ActiveProgramInfoNotificationReceived(string characteristicUuid, string hiId, byte[] data)
        {
            lock (_lockObject)
            {
                try
                {
                    // An unknown hiId gives Error. That notification still goes through the Aad,
                    // Fb4H and acoustic-address steps but is stored for neither side.
                    _earSide = GetEarSide(hiId);
                    ActiveProgramInfo activeProgramInfo =
                        _bleAnswerParser.Parse(characteristicUuid, data);
                    // BitConverter.ToString writes the bytes as hyphen-separated hex pairs, for
                    // example bytes 0x0A and 0xFF become "0A-FF".
                    Log.Message($"{LogTag} ActiveProgramInfo Data (Hex) : {BitConverter.ToString(data)}");
                    Log.Instance?.Output?.Write($"{LogTag} ActiveProgramInfo : {activeProgramInfo}");

                    // Resolves AadManager object
                    ResolveContainerObjects();

                    // Aad commands are sent only when a manager could be resolved and it reports
                    // that Aad is allowed.
                    if (_aadManager != null && _aadManager.IsAadAllowed())
                    {
                        _aadManager.SendAadCommandPeriodically(_earSide, activeProgramInfo);
                    }

                    if (_configurationManager.IsFitBitZoneEnabled)
                    {
                        InitiateFb4HOperations(_earSide, activeProgramInfo);
                    }

                    // Runs for every notification, whatever the pairing mode.
                    UpdateAcousticAddressD10Fw6(_earSide, activeProgramInfo);

                    if (_configurationManager.IsBinuaralPairing)
                    {
                        // Nothing is pending. If both settings are decoupled, the timer is stopped
                        // and this side is sent alone. If coupled and the timer is not running,
                        // the averaged pair is sent at once. If coupled and the timer is running,
                        // this side is stored and remembered in _receivedSide until the other side
                        // arrives.
                        if (EnumEarSide.Error == _receivedSide)
                        {
                            if (_earSide == EnumEarSide.Left)
                            {
                                _leftActiveProgramInfo = activeProgramInfo;
                                _leftActiveProgramInfoDictionary[_earSide] = _leftActiveProgramInfo;
                                if (_configFile.VcDecoupled && _configFile.TinnitusDecoupled)
                                {
                                    StopActiveProgramInfoTimer();
                                    _bleNotificationManager.NotifyUi(
                                        characteristicUuid,
                                        _leftActiveProgramInfoDictionary);
                                }
                                else if (!_timer.IsTimerRunning())
                                {
                                    SendCoupledNotification(characteristicUuid);
                                }
                                else
                                {
                                    _receivedSide = _earSide;
                                }
                            }
                            else if (EnumEarSide.Right == _earSide)
                            {
                                _rightActiveProgramInfo = activeProgramInfo;
                                _rightActiveProgramInfoDictionary[_earSide] = _rightActiveProgramInfo;
                                if (_configFile.VcDecoupled && _configFile.TinnitusDecoupled)
                                {
                                    StopActiveProgramInfoTimer();
                                    _bleNotificationManager.NotifyUi(
                                        characteristicUuid,
                                        _rightActiveProgramInfoDictionary);
                                }
                                else if (!_timer.IsTimerRunning())
                                {
                                    SendCoupledNotification(characteristicUuid);
                                }
                                else
                                {
                                    _receivedSide = _earSide;
                                }
                            }
                        }
                        else if (_receivedSide != _earSide)
                        {
                            // The other side has arrived while one was pending, so the wait ends,
                            // the timer is stopped, this side is stored and the averaged pair is
                            // sent. A repeat from the pending side matches neither branch and is
                            // dropped without being stored.
                            _receivedSide = EnumEarSide.Error;
                            StopActiveProgramInfoTimer();
                            if (_earSide == EnumEarSide.Left)
                            {
                                _leftActiveProgramInfo = activeProgramInfo;
                                _leftActiveProgramInfoDictionary[_earSide] = _leftActiveProgramInfo;
                                SendCoupledNotification(characteristicUuid);
                            }
                            else if (EnumEarSide.Right == _earSide)
                            {
                                _rightActiveProgramInfo = activeProgramInfo;
                                _rightActiveProgramInfoDictionary[_earSide] = _rightActiveProgramInfo;
                                SendCoupledNotification(characteristicUuid);
                            }
                        }
                    }
                    else
                    {
                        // Monaural: every notification stops the timer and is sent at once as a
                        // single-entry dictionary for its own side.
                        StopActiveProgramInfoTimer();
                        if (_earSide == EnumEarSide.Left)
                        {
                            _leftActiveProgramInfo = activeProgramInfo;
                            _leftActiveProgramInfoDictionary[_earSide] = _leftActiveProgramInfo;
                            _bleNotificationManager.NotifyUi(characteristicUuid, _leftActiveProgramInfoDictionary);
                        }
                        else if (EnumEarSide.Right == _earSide)
                        {
                            _rightActiveProgramInfo = activeProgramInfo;
                            _rightActiveProgramInfoDictionary[_earSide] = _rightActiveProgramInfo;
                            _bleNotificationManager.NotifyUi(
                                characteristicUuid,
                                _rightActiveProgramInfoDictionary);
                        }
                    }
                }
                catch (AnswerParserException answerParserException)
                {
                    // Parser, argument and null-reference failures are logged and tracked but not
                    // rethrown from the notification callback.
                    Log.Exception(answerParserException);
                    _appCenterTracker.TrackEvents(answerParserException);
                }
                catch (ArgumentNullException argumentNullException)
                {
                    Log.Exception(argumentNullException);
                    _appCenterTracker.TrackEvents(argumentNullException);
                }
                catch (ArgumentException argumentException)
                {
                    Log.Exception(argumentException);
                    _appCenterTracker.TrackEvents(argumentException);
                }
                catch (NullReferenceException nullReferenceException)
                {
                    Log.Exception(nullReferenceException);
                    _appCenterTracker.TrackEvents(nullReferenceException);
                }
            }
        }

        private void UpdateAcousticAddressD10Fw6(
            EnumEarSide earSide,
            ActiveProgramInfo activeProgramInfo)
        {
            // Runs only after acoustic pairing, and is skipped when the Hi firmware version equals
            // HiFirmwareVersion5.
            if (_configurationManager.IsAcousticPairingDone)
            {
                // The version comes from the device information manager's FirmwareRevision rather
                // than from this notification, so the same version applies to both sides.
                string firmwareVersion =
                    _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Hi, _deviceInformationManager.FirmwareRevision);
                if (firmwareVersion != HiFirmwareVersion5)
                {
                    // ArcAddress from the notification is cast to byte and mapped through
                    // BleUtilities.GetBrandedPairingAddress before it is compared.
                    byte acousticAddress = _bleUtilities.GetBrandedPairingAddress((byte)activeProgramInfo.Arc.ArcAddress);
                    if (EnumEarSide.Right == earSide)
                    {
                        // Saved only when the address differs from the stored one, so repeated
                        // notifications do not rewrite the shared pairing id.
                        if (_configurationManager.AcousticAddressRight != acousticAddress)
                        {
                            _configurationManager.AcousticAddressRight = acousticAddress;
                            _sharedPairingChannel.SavePairingId(acousticAddress, EnumEarSide.Right);
                        }
                    }
                    else if (earSide == EnumEarSide.Left)
                    {
                        if (_configurationManager.AcousticAddressLeft != acousticAddress)
                        {
                            _configurationManager.AcousticAddressLeft = acousticAddress;
                            _sharedPairingChannel.SavePairingId(acousticAddress, EnumEarSide.Left);
                        }
                    }
                }
            }
        }

        private void InitiateFb4HOperations(EnumEarSide earSide, ActiveProgramInfo activeProgramInfo)
        {
            // In binaural mode only the right side's Fb4HNewData starts Fb4H operations, so a pair
            // that both report new data triggers them once. In monaural mode any reporting side
            // does.
            if (_configurationManager.IsBinuaralPairing)
            {
                if (earSide == EnumEarSide.Right && activeProgramInfo.Classifier.Fb4HNewData)
                {
                    Log.Message($"{LogTag} Fb4HNewData is true from right HI");
                    _fb4HManager.StartFb4HOperations();
                }
            }
            else
            {
                if (activeProgramInfo.Classifier.Fb4HNewData)
                {
                    Log.Message($"{LogTag} Fb4HNewData is true from connected HI");
                    _fb4HManager.StartFb4HOperations();
                }
            }
        }

        private EnumEarSide GetEarSide(string hiId)
        {
            // A null hiId throws NullReferenceException, which the notification handler catches
            // and logs.
            if (hiId.Equals(_configurationManager.RfAddressLeft))
            {
                return EnumEarSide.Left;
            }

            if (hiId.Equals(_configurationManager.RfAddressRight))
            {
                return EnumEarSide.Right;
            }

            // Returned for an address that matches neither stored RF address.
            return EnumEarSide.Error;
        }

        private void SendCoupledNotification(string characteristicUuid)
        {
            // Both sides are required; while only one has reported since ReadActiveProgramInfo
            // last cleared them, nothing is sent.
            if (_leftActiveProgramInfo != null && _rightActiveProgramInfo != null)
            {
                // Averaged values are written into the DeepCopy results, while the averages
                // themselves are computed from the stored per-side fields.
                ActiveProgramInfo updatedLeftActiveProgramInfo = _leftActiveProgramInfo.DeepCopy();
                ActiveProgramInfo updatedRightActiveProgramInfo = _rightActiveProgramInfo.DeepCopy();
                if (!_configFile.VcDecoupled)
                {
                    // The coupled Vc is the mean, truncated toward zero by the int cast: 5 and 8
                    // give (int)6.5, which is 6, and -3 and 0 give (int)-1.5, which is -1.
                    updatedLeftActiveProgramInfo.UserControl.CurrentVcPosition =
                        updatedRightActiveProgramInfo.UserControl.CurrentVcPosition =
                            (int)(0.5 * (_leftActiveProgramInfo.UserControl.CurrentVcPosition +
                                         _rightActiveProgramInfo.UserControl.CurrentVcPosition));
                }

                if (!_configFile.TinnitusDecoupled)
                {
                    // Coupled tinnitus uses the same truncated mean, for example 7 and 10 give 8.
                    updatedLeftActiveProgramInfo.UserControl.TinnitusVc = updatedRightActiveProgramInfo.UserControl.TinnitusVc =
                        (int)(0.5 * (_leftActiveProgramInfo.UserControl.TinnitusVc + _rightActiveProgramInfo.UserControl.TinnitusVc));
                }

                // Mute flags are joined with a logical OR, so if either side is muted, both copies
                // report muted.
                updatedLeftActiveProgramInfo.UserControl.MicMuted = updatedRightActiveProgramInfo.UserControl.MicMuted =
                    _leftActiveProgramInfo.UserControl.MicMuted || _rightActiveProgramInfo.UserControl.MicMuted;
                updatedLeftActiveProgramInfo.UserControl.ReceiverMuted =
                    updatedRightActiveProgramInfo.UserControl.ReceiverMuted =
                        _leftActiveProgramInfo.UserControl.ReceiverMuted ||
                        _rightActiveProgramInfo.UserControl.ReceiverMuted;
                // The pair muted reports the mute level, as a muted aid's own info does (0), not
                // the mean of a muted and an unmuted side while a mute or unmute reaches them.
                if (!_configFile.VcDecoupled && updatedLeftActiveProgramInfo.UserControl.ReceiverMuted)
                    updatedLeftActiveProgramInfo.UserControl.CurrentVcPosition = updatedRightActiveProgramInfo.UserControl.CurrentVcPosition = 0;
                // SoundBalance is averaged whatever the decoupling flags are; 2 and 3 give 2.
                updatedLeftActiveProgramInfo.UserControl.SoundBalance = updatedRightActiveProgramInfo.UserControl.SoundBalance =
                    (int)(0.5 * (_leftActiveProgramInfo.UserControl.SoundBalance + _rightActiveProgramInfo.UserControl.SoundBalance));

                // A new dictionary is built for each send, so the UI receives neither the shared
                // dictionary nor a per-side one.
                Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfo =
                    new Dictionary<EnumEarSide, ActiveProgramInfo>();
                activeProgramInfo[EnumEarSide.Left] = updatedLeftActiveProgramInfo;
                activeProgramInfo[EnumEarSide.Right] = updatedRightActiveProgramInfo;
                _bleNotificationManager.NotifyUi(characteristicUuid, activeProgramInfo);
            }
        }

        /// <summary>
        /// Method to resolve objects using AutofacContainer. Currently this method use to resolve IAadManager only
        /// </summary>
        private void ResolveContainerObjects()
        {
            // Resolves only while no manager is held, so after one successful resolve later calls
            // do nothing. While IAadManager is unregistered, every notification tries again.
            if (_aadManager == null)
            {
                // A short-lived lifetime scope is opened just to resolve the manager, and the
                // resolved instance is kept after the scope is disposed.
                using (ILifetimeScope scope =
                    AutofacContainer.IoCContainer.BeginLifetimeScope())
                {
                    if (scope.IsRegistered<IAadManager>())
                    {
                        _aadManager = scope.Resolve<IAadManager>();
                    }
                }
            }
        }
    }
}
