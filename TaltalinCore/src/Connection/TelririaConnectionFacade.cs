/*
 * Connects the app to a hearing system by chaining the pairing, connection and information-reading
 * managers, and folds their outcomes into one ConnectionState that subscribers see through a
 * change event. ConnectAsync pairs, connects and reads in that order, stopping at the first
 * failure, and on success stores the system and subscribes to hearing-aid-lost and BLE link
 * events; ConnectionChanged drops those subscriptions when the link goes down.
 * GetAllAvailableHearingSystemsAsync merges already paired systems with, on Android only, a fresh
 * scan. The manager status handlers registered in the constructor turn only a few statuses into
 * Connecting or failure states.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Bluetooth;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bluetooth.Connection;
using Taltalin.Core.Bluetooth.Pairing;
using Taltalin.Core.Bluetooth.Scanning;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Configuration;
using Taltalin.Core.Data;
using Taltalin.Core.Devices;
using Taltalin.Core.Utils;
using HearingAid = Taltalin.Core.Devices.HearingAid;

namespace Taltalin.Core.Connection
{
    public class TelririaConnectionFacade : ITelririaConnectionFacade
    {
        /// <summary>
        /// Set while a search runs so an overlapping call returns Busy instead of starting a second
        /// one; each return path of the search clears it again.
        /// </summary>
        private bool _getAvailableOngoing;
        private ScanManager _scanManager;
        private ConnectionManager _connectionManager;
        private PairingManager _pairingManager;
        private HearingSystemInformationManager _informationManager;
        private ExtendedBleAdapter _bleAdapter;
        /// <summary>
        /// Assigned at the start of ConnectAsync, before any check, so even failure events carry
        /// the requested system; Disconnect sets it to null.
        /// </summary>
        private HearingSystem _lastConnectedHearingSystem;
        private ConnectionState _currentConnectionState;

        private event Action<ConnectionStateChangedArgs> FacadeConnectionStatusChanged;

        /// <summary>
        /// The setter raises FacadeConnectionStatusChanged only when the value differs, so
        /// assigning FailedWhilePairing twice in a row notifies subscribers once.
        /// </summary>
        private ConnectionState CurrentConnectionState
        {
            get { return _currentConnectionState; }
            set
            {
                if (_currentConnectionState == value) return;
                _currentConnectionState = value;
                ConnectionStateChangedArgs args = new ConnectionStateChangedArgs();
                // Disconnect publishes Disconnected before nulling this field, so that event still
                // names the system; later loss events may carry null.
                args.HearingSystem = _lastConnectedHearingSystem;
                args.State = value;
                FacadeConnectionStatusChanged?.Invoke(args);
            }
        }

        /// <summary>
        /// The BLE adapter comes from the container rather than a parameter; the four manager
        /// subscriptions made here last for the facade's lifetime.
        /// </summary>
        public TelririaConnectionFacade(ScanManager scanManager, ConnectionManager connectionManager,
            PairingManager pairingManager, HearingSystemInformationManager informationManager)
        {
            _scanManager = scanManager;
            _connectionManager = connectionManager;
            _pairingManager = pairingManager;
            _informationManager = informationManager;
            _bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
            _scanManager.RegisterScanStatusChanged(ScanStatusChanged);
            _connectionManager.RegisterConnectionProcessStatusChanged(ConnectionProcessStatusChanged);
            _pairingManager.RegisterPairingStatusChanged(PairingStatusChanged);
            _informationManager.RegisterReadingStatusChanged(ReadingStatusChanged);
        }

        /// <summary>
        /// Only Cancelled and Failed change the state, both to FailedWhilePairing; when
        /// ConnectAsync then sets the same state for the failed pairing, the setter's equality
        /// check leaves one event. Values outside the listed cases throw to whoever raised the
        /// notification.
        /// </summary>
        private void PairingStatusChanged(PairingStatusChangedArgs obj)
        {
            switch (obj.NewStatus)
            {
                case PairingStatus.None:
                    break;
                case PairingStatus.NotPaired:
                    break;
                case PairingStatus.Pairing:
                    break;
                case PairingStatus.PairedLeft:
                    break;
                case PairingStatus.PairedRight:
                    break;
                case PairingStatus.Paired:
                    break;
                case PairingStatus.Cancelled:
                case PairingStatus.Failed:
                    CurrentConnectionState = ConnectionState.FailedWhilePairing;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only ReadingTimeOut changes the state, to FailedUnknown; any other value outside the
        /// listed cases throws.
        /// </summary>
        private void ReadingStatusChanged(ReadingStatusChangedArgs obj)
        {
            switch (obj.NewStatus)
            {
                case ReadingStatus.None:
                    break;
                case ReadingStatus.Starting:
                    break;
                case ReadingStatus.Reading:
                    break;
                case ReadingStatus.ReadingTimeOut:
                    CurrentConnectionState = ConnectionState.FailedUnknown;
                    break;
                case ReadingStatus.Completed:
                    break;
                case ReadingStatus.ValidatingHearingSystem:
                    break;
                case ReadingStatus.ReadingHearingSystemConfiguration:
                    break;
                case ReadingStatus.ReadingSelectedProgram:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ConnectionProcessStatusChanged(ConnectionProcessStatusChangedArgs obj)
        {
            // Only Connecting is reported from here; None and Aborted are ignored and unknown
            // values throw.
            switch (obj.NewProcessStatus)
            {
                case ConnectionProcessStatus.None:
                    break;
                case ConnectionProcessStatus.Aborted:
                    break;
                case ConnectionProcessStatus.Connecting:
                    CurrentConnectionState = ConnectionState.Connecting;
                    break;
                case ConnectionProcessStatus.ConnectedLeft:
                    break;
                case ConnectionProcessStatus.ConnectedRight:
                    break;
                case ConnectionProcessStatus.Connected:
                    break;
                case ConnectionProcessStatus.Disconnecting:
                    break;
                case ConnectionProcessStatus.Disconnected:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ScanStatusChanged(ScanStatusChangedArgs obj)
        {
        }



        /// <summary>
        /// Returns Busy at once if a search is running, and FailedBluetoothOff if the adapter
        /// reports BLE off. Otherwise it sets the scan timeout, gathers paired systems and, on
        /// Android, scanned ones into one list, and groups them into hearing systems.
        /// </summary>
        public async Task<AvailableHearingSystemsResult> GetAllAvailableHearingSystemsAsync(GetAvailableHearingSystemsArgs args)
        {

            AvailableHearingSystemsResult result = new AvailableHearingSystemsResult();

            if (_getAvailableOngoing)
            {
                result.State = GetAvailableHearingSystemsState.Busy;
                return result;
            }

            _getAvailableOngoing = true;

            //If bluetooth is off, we can't do this
            if (!_bleAdapter.GetBleState())
            {
                result.State = GetAvailableHearingSystemsState.FailedBluetoothOff;
                _getAvailableOngoing = false;
                return result;
            }

            try
            {
                int timeout = args.ScanTimeoutInMs;
                _scanManager.SetScanTimeOut(timeout);

                //create a unified list so there are no duplicates.
                var unifiedList = new List<ConnectableHearingInstrument>();

                try
                {
                    //start with the already paired as there would usually be less of them
                    var connectedAndPairedHearingAids = await _pairingManager.GetConnectedAndPairedHearingSystems();

                    foreach (var device in connectedAndPairedHearingAids)
                    {
                        // Contains relies on ConnectableHearingInstrument's Equals, so duplicates
                        // are caught only as far as that Equals recognises them.
                        if (!unifiedList.Contains(device))
                        {
                            unifiedList.Add(device);
                        }
                    }
                }
                catch (Exception)
                {
                    // Only a failure while querying paired systems is reported as
                    // FailedWhileConnecting; a failing scan or grouping step reaches the outer
                    // catch instead.
                    result.State = GetAvailableHearingSystemsState.FailedWhileConnecting;
                    _getAvailableOngoing = false;
                    return result;
                }

                //only do this if Android.
                if (AppData.ApplicationPlatform == EnumPlatform.Android)
                {
                    //now do a normal scan
                    var fullyScanedHIs = await _scanManager.StartScan();

                    // Scan results are appended after the paired ones, so on a duplicate the
                    // paired entry is the one kept.
                    foreach (var hi in fullyScanedHIs)
                    {
                        if (!unifiedList.Contains(hi))
                        {
                            unifiedList.Add(hi);
                        }
                    }
                }

                //now convert the list into devices and calculate available and used sides
                result.AvailableHearingSystems = HiReader.CreateHearingSystems(unifiedList);

                result.State = GetAvailableHearingSystemsState.Success;
            }
            catch (Exception)
            {
                // Any other exception gives FailedUnknown with no partial list;
                // AvailableHearingSystems then yields an empty list.
                result.State = GetAvailableHearingSystemsState.FailedUnknown;
            }

            _getAvailableOngoing = false;
            return result;
        }

        /// <summary>
        /// Each stage must succeed before the next: pairing, connection, then reading the full
        /// system information. Pairing's ConnectionFailed becomes FailedWhileConnecting and any
        /// other non-success FailedWhilePairing; a non-Connected connection gives
        /// FailedWhileConnecting; FirmwareNotSupported gives FailedFirmwareUnsupported and any
        /// other failed read FailedUnknown. Every outcome goes through SetState, so the returned
        /// State matches the published one.
        /// </summary>
        public async Task<ConnectToHearingSystemResult> ConnectAsync(HearingSystem hearingSystem)
        {
            ConnectToHearingSystemResult result = new ConnectToHearingSystemResult();
            result.HearingSystemConnectedTo = hearingSystem;
            _lastConnectedHearingSystem = hearingSystem;

            //If bluetooth is off, we can't do this
            if (!_bleAdapter.GetBleState())
            {
                SetState(result, ConnectionState.FailedBluetoothOff);
                return result;
            }

            try
            {
                PairingResult pairingResult = await _pairingManager.PairWithHearingSystem(hearingSystem);

                // Tested before the general non-success check, otherwise ConnectionFailed would be
                // reported as a pairing failure.
                if (pairingResult == PairingResult.ConnectionFailed)
                {
                    SetState(result, ConnectionState.FailedWhileConnecting);
                    return result;
                }

                if (pairingResult != PairingResult.PairingSuccess)
                {
                    SetState(result, ConnectionState.FailedWhilePairing);
                    return result;
                }

                ConnectionResult connectionResult = await _connectionManager.ConnectHearingSystem(hearingSystem);
                
                if (connectionResult != ConnectionResult.Connected)
                {
                    SetState(result, ConnectionState.FailedWhileConnecting);
                    return result;
                }

                ReadingResult readingResult = await _informationManager.ReadFullHearingSystemInformation(hearingSystem);

                // Tested before the general read check so unsupported firmware is told apart from
                // other read failures.
                if (readingResult == ReadingResult.FirmwareNotSupported)
                {
                    SetState(result, result.State = ConnectionState.FailedFirmwareUnsupported);
                    return result;
                }

                if (readingResult != ReadingResult.ReadingSuccess)
                {
                    SetState(result, result.State = ConnectionState.FailedUnknown);
                    return result;
                }

                //Set Connected Left and Right
                if (hearingSystem.LeftHearingAid != null)
                {
                    // For a two-sided system the state goes ConnectedLeft, ConnectedRight,
                    // Connected, raising three events; a right-only system skips ConnectedLeft.
                    SetState(result, ConnectionState.ConnectedLeft);
                }

                if (hearingSystem.RightHearingAid != null)
                {
                    SetState(result, ConnectionState.ConnectedRight);
                }

                // Storing and registering loss callbacks happen only after every stage succeeded,
                // just before Connected is published.
                HearingSystemRepository.StoreHearingSystem(hearingSystem);
                RegisterCallback();
                SetState(result, ConnectionState.Connected);

            }
            catch (Exception)
            {
                // An exception anywhere in the chain ends as FailedUnknown, including one thrown
                // by a subscriber invoked synchronously through SetState.
                SetState(result, ConnectionState.FailedUnknown);
            }

            return result;
        }

        private void SetState(ConnectToHearingSystemResult result, ConnectionState state)
        {
            CurrentConnectionState = result.State =  state;
        }

        /// <summary>
        /// Does nothing unless the information manager accepts the system as valid. Otherwise it
        /// publishes Disconnecting, unpairs through the resolved BLE pairing manager, publishes
        /// Disconnected, and then forgets the last read system and the remembered one.
        /// </summary>
        public void Disconnect(HearingSystem hearingSystem)
        {
            //check if HS is already stored and is the same as requested
            if (!_informationManager.ValidateHearingSystem(hearingSystem)) return;

            CurrentConnectionState = ConnectionState.Disconnecting;

            //unpair
            var bleUnpair = TelririaAutofacContainer.Resolve<IBlePairingManager>();

            bleUnpair.Unpair();

            CurrentConnectionState = ConnectionState.Disconnected;

            _informationManager.ForgetLastReadHearingSystem();
            _lastConnectedHearingSystem = null;
        }

        /// <summary>
        /// Routes both hearing-aid-lost events and adapter link-state changes to ConnectionChanged,
        /// so either path can set Disconnected.
        /// </summary>
        private void RegisterCallback()
        {
            //Registerd for any BLE events
            var lost = TelririaAutofacContainer.Resolve<IHearingAidLostCallback>();
            lost.RegisterHearingAidLost(ConnectionChanged);
            _bleAdapter.RegisterConnectionState(BleStateChanged);
        }

        public ConnectionState GetCurrentConnectionState()
        {
            return _currentConnectionState;
        }

        /// <summary>
        /// Removing before adding keeps one subscription per delegate, so registering the same
        /// handler twice still calls it once per change.
        /// </summary>
        public void RegisterForConnectionStatusChanged(Action<ConnectionStateChangedArgs> action)
        {
            FacadeConnectionStatusChanged -= action;
            FacadeConnectionStatusChanged += action;
        }

        public void UnregisterFromConnectionStatusChanged(Action<ConnectionStateChangedArgs> action)
        {
            FacadeConnectionStatusChanged -= action;
        }

        /// <summary>
        /// Works on a copy of the invocation list while removing each delegate; only reachable
        /// through the class, since the interface does not declare it.
        /// </summary>
        public void UnregisterAllConnectionStatusChanged()
        {
            Delegate[] invokationList = FacadeConnectionStatusChanged?.GetInvocationList();
            if (invokationList == null) return;

            foreach (var del in invokationList)
            {
                FacadeConnectionStatusChanged -= (Action<ConnectionStateChangedArgs>)del;
            }
        }

        /// <summary>
        /// Wraps the adapter's link state in HearingAidLostArgs so both sources share one handler;
        /// the device argument is not used.
        /// </summary>
        private void BleStateChanged(IDevice device, BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState state)
        {
            HearingAidLostArgs args = new HearingAidLostArgs();
            args.ConnectionState = state;
            ConnectionChanged(args);
        }

        /// <summary>
        /// BleOff, BleDisconnected, Unknown, BleUnauthorized and BleUnsupported count as a lost
        /// link; every other state leaves the state and subscriptions unchanged.
        /// </summary>
        public void ConnectionChanged(HearingAidLostArgs args)
        {
            if (args.ConnectionState == BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState.BleOff ||
                args.ConnectionState == BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState.BleDisconnected ||
               args.ConnectionState == BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState.Unknown ||
               args.ConnectionState == BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState.BleUnauthorized ||
               args.ConnectionState == BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState.BleUnsupported
               )
            {
                CurrentConnectionState = ConnectionState.Disconnected;
                // The lost link's characteristics are let go, as the Bluetooth LE layer's own loss
                // handling does, so the next connection subscribes on the new link's.
                TelririaAutofacContainer.Resolve<BluetoothLE.Core.BusinessLayer.Communication.IBleNotificationManager>().UnRegisterNotifications();
                // After this, link events reach the facade again only once a later ConnectAsync
                // succeeds and registers anew.
                UnregisterCallback();
            }
        }

        private void UnregisterCallback()
        {
            var lost = TelririaAutofacContainer.Resolve<IHearingAidLostCallback>();
            lost.UnregisterHearingAidLost(ConnectionChanged);
            _bleAdapter.UnRegisterConnectionState();
        }
    }
}
