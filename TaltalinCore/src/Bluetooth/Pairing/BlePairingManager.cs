/*
 * Pairs hearing aids over Bluetooth LE and reports progress through a shared pairing callback and
 * a connection-process callback. PairWithHearingSystem checks the RF and Bluetooth state and
 * resolves the left aid, then the right. When a bonding manager is registered, it also bonds each
 * aid. The pairing status moves from Pairing through PairedLeft and PairedRight to Paired, or to
 * Failed. A busy flag turns away overlapping pairing calls, and the disconnect methods wrap
 * adapter calls in Disconnecting and Disconnected statuses.
 */
using System;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bluetooth.Bonding;
using Taltalin.Core.Bluetooth.Scanning;
using Taltalin.Core.Devices;
using Taltalin.Core.Utils;
using Autofac;
using Foundation.Core.BusinessLayer.DBManager;
using System.Threading.Tasks;
using Taltalin.Core.Bootstrapper;
using Foundation.Core.BusinessLayer.Logger;
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Bluetooth.Connection;

namespace Taltalin.Core.Bluetooth.Pairing
{
    internal class BlePairingManager
    {
        /// <summary>
        /// Default for _pairingTimeOut. PairingManager's default of 30000 divided by 6 in
        /// SetPairingTimeout gives the same 5000.
        /// </summary>
        private const int ConnectionTimeout = 5000;
        private const string LogTag = "BlePairingManager";
        private int _pairingTimeOut;
        private readonly Lazy<ExtendedBleAdapter> _bleAdapterObj;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IPairingCallback _pairingCallback;
        private readonly IConnectionProcessCallback _connectionProcessCallback;
        private readonly IBondingManager _bondingManager;
        /// <summary>
        /// Set while PairWithHearingSystem runs. Every return and catch path in that method clears
        /// it again, so only a call that is still running blocks new ones.
        /// </summary>
        private bool _isPairingInProgress;

        public BlePairingManager(IFoundationConfigurationManager configManager, IPairingCallback pairingCallback,
            IConnectionProcessCallback connectionProcessCallback)
        {
            // The adapter is resolved lazily, so it is created on the first use of _bleAdapter
            // rather than here.
            _bleAdapterObj = TelririaAutofacContainer.Resolve<Lazy<ExtendedBleAdapter>>();
            _configurationManager = configManager;
            _pairingCallback = pairingCallback;
            _connectionProcessCallback = connectionProcessCallback;
            // Bonding is optional: without a registered IBondingManager, pairing succeeds once
            // each side's device has been resolved.
            if (TelririaAutofacContainer.IoCContainer.IsRegistered<IBondingManager>())
            {
                _bondingManager = TelririaAutofacContainer.Resolve<IBondingManager>();
            }
            _pairingTimeOut = ConnectionTimeout;
        }

        private ExtendedBleAdapter _bleAdapter
        {
            get
            {
                try
                {
                    // Any exception thrown while creating the adapter is logged, and the property
                    // returns null instead.
                    return _bleAdapterObj.Value;
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Stores the time value. PairingManager passes one sixth of its overall pairing timeout
        /// here.
        /// </summary>
        public void SetPairingTimeOut(int time)
        {
            _pairingTimeOut = time;
        }

        /// <summary>
        /// Turns the adapter's connected devices into hearing systems. Only devices that accept the
        /// test connection in CreateConnectableHearingInstruments are included.
        /// </summary>
        public async Task<IList<HearingSystem>> GetConnectedHearingSystem()
        {
            var devices = _bleAdapter.GetConnectedDevices();
            return await CreateConnectableHearingSystems(devices);
        }

        /// <summary>
        /// Works like GetConnectedHearingSystem, but starts from bonded devices and returns single
        /// instruments without grouping them into systems.
        /// </summary>
        internal async Task<IList<ConnectableHearingInstrument>> GetBondedHearingSystems()
        {
            var devices = _bleAdapter.GetBondedDevices();
            return await CreateConnectableHearingInstruments(devices);
        }

        private async Task<IList<HearingSystem>> CreateConnectableHearingSystems(IList<IDevice> devices)
        {
            return HiReader.CreateHearingSystems(await CreateConnectableHearingInstruments(devices));
        }

        private async Task<IList<ConnectableHearingInstrument>> CreateConnectableHearingInstruments(IList<IDevice> devices)
        {
            var connectableDevices = new List<ConnectableHearingInstrument>();
            for (var i = 0; i < devices.Count; i++)
            {
                var isConnectSuccess = false;
                try
                {
                   // Devices are tried one after another, each with a timeout value of 1000. A
                   // timeout or any other exception is logged and leaves isConnectSuccess false,
                   // so that device is skipped and the loop goes on.
                   isConnectSuccess = await _bleAdapter.ConnectWithTimeout(devices[i], 1000);
                }
                catch (TaskCanceledException tc)
                {
                    Log.Error($"Connection has been timed out for the initial connection try with {devices[i].Name}");
                    Log.Exception(tc);
                }
                catch (Exception ex)
                {
                    Log.Error($"Exception thrown at initial connection try with {devices[i].Name}");
                    Log.Exception(ex);
                }
                if (isConnectSuccess)
                {
                    // HiReader receives the index, the whole device list and the growing result
                    // list. It is only called for devices whose test connection succeeded.
                    await HiReader.ReadConnectedHi(i, devices, connectableDevices);
                }
            }
            return connectableDevices;
        }

        public async Task<PairingResult> PairWithHearingSystem(HearingSystem hearingSystem)
        {
            try
            {
                // A second call while one is running returns at once, without changing the pairing
                // status or the flag.
                if (_isPairingInProgress)
                {
                    return PairingResult.PairingInProgress;
                }
                // The status is raised before any check, so listeners see Pairing followed by
                // either Failed or a paired status.
                _pairingCallback.PairingStatus = PairingStatus.Pairing;
                _isPairingInProgress = true;

                // The RF state is checked before Bluetooth, so with flight mode on the result is
                // FlightModeOn even if Bluetooth is also off.
                if (!_configurationManager.ActualHiRfState)
                {
                    _pairingCallback.PairingStatus = PairingStatus.Failed;
                    _isPairingInProgress = false;
                    return PairingResult.FlightModeOn;
                }

                if (!_bleAdapter.GetBleState())
                {
                    _pairingCallback.PairingStatus = PairingStatus.Failed;
                    _isPairingInProgress = false;
                    return PairingResult.BluetoothOff;
                }
                if (hearingSystem.LeftHearingAid != null)
                {
                    // The aid's Guid must map to a device that DeviceResolver knows. If it does
                    // not, the result is ConnectionFailed and bonding is never tried.
                    var device = DeviceResolver.ResolvePairedIDeviceForId(hearingSystem.LeftHearingAid.Guid);
                    if (device == null)
                    {
                        _pairingCallback.PairingStatus = PairingStatus.Failed;
                        _isPairingInProgress = false;
                        return PairingResult.ConnectionFailed;
                    }
                    if (_bondingManager != null)
                    {
                        var resultLeft = await _bondingManager.Bond(device);
                        if (!resultLeft)
                        {
                            _pairingCallback.PairingStatus = PairingStatus.Failed;
                            _isPairingInProgress = false;
                            return PairingResult.BondingFailed;
                        }
                    }

                    // For a binaural system the sequence is Pairing, PairedLeft, PairedRight,
                    // Paired. A failure on the right side after a left success still ends in
                    // Failed.
                    _pairingCallback.PairingStatus = PairingStatus.PairedLeft;

                }
                if (hearingSystem.RightHearingAid != null)
                {
                    var device = DeviceResolver.ResolvePairedIDeviceForId(hearingSystem.RightHearingAid.Guid);
                    if (device == null)
                    {
                        _pairingCallback.PairingStatus = PairingStatus.Failed;
                        _isPairingInProgress = false;
                        return PairingResult.ConnectionFailed;
                    }
                    if (_bondingManager != null)
                    {
                        var resultRight = await _bondingManager.Bond(device);
                        if (!resultRight)
                        {
                            _pairingCallback.PairingStatus = PairingStatus.Failed;
                            _isPairingInProgress = false;
                            return PairingResult.BondingFailed;
                        }
                    }
                    _pairingCallback.PairingStatus = PairingStatus.PairedRight;
                }
                _pairingCallback.PairingStatus = PairingStatus.Paired;
                _isPairingInProgress = false;
                return PairingResult.PairingSuccess;
            }
            catch (TimeoutException e)
            {
                // A TimeoutException from resolving or bonding maps to PairingTimeOut, and any
                // other exception maps to PairingFailed. Both paths clear the flag first and end
                // with the status Failed.
                _isPairingInProgress = false;
                Log.Message("_isPairingInProgress flag : " + _isPairingInProgress);
                Log.Exception(e);
                _pairingCallback.PairingStatus = PairingStatus.Failed;
                return PairingResult.PairingTimeOut;
            }
            catch (Exception e)
            {
                _isPairingInProgress = false;
                Log.Message("_isPairingInProgress flag : " + _isPairingInProgress);
                Log.Exception(e);
                _pairingCallback.PairingStatus = PairingStatus.Failed;
                return PairingResult.PairingFailed;
            }
        }

        public async Task<PairingResult> PairWithHearingAid(HearingAid hearingAid)
        {
            // Wraps one aid in a single-sided system with MonoLeft or MonoRight coupling and runs
            // the full system pairing, so the same flag, checks and status sequence apply.
            var hearingSystem = new HearingSystem
            {
                Configuration = new HearingSystemConfiguration()
            };
            if (hearingAid.Side == EarSide.Left)
            {
                hearingSystem.LeftHearingAid = hearingAid;
                hearingSystem.Configuration.CoupledState = Coupled.MonoLeft;
            }

            if (hearingAid.Side == EarSide.Right)
            {
                hearingSystem.RightHearingAid = hearingAid;
                hearingSystem.Configuration.CoupledState = Coupled.MonoRight;
            }

            return await PairWithHearingSystem(hearingSystem);
        }
        
        public async Task DisconnectHearingAid(HearingAid hearingAid)
        {
            // If the adapter call throws, the status stays at Disconnecting and the exception
            // reaches the caller.
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnecting;
            await _bleAdapter.DisconnectHearingAid(hearingAid);
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
        }

        public async Task DisconnectHearingSystem(HearingSystem hearingSystem)
        {
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnecting;

            // Sides are disconnected one after the other, left first, and a missing side is
            // skipped. Disconnected is set once, after both.
            if (hearingSystem.LeftHearingAid != null)
            {
                await _bleAdapter.DisconnectHearingAid(hearingSystem.LeftHearingAid);
            }
            if (hearingSystem.RightHearingAid != null)
            {
                await _bleAdapter.DisconnectHearingAid(hearingSystem.RightHearingAid);
            }

            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
        }
    }

    /// <summary>
    /// Carries one BLE connection-state value for handlers.
    /// </summary>
    public class HearingAidLostArgs
    {
        public BluetoothLE.Core.BusinessLayer.Communication.EnumBleConnectionState ConnectionState { get; set; }
    }
}
