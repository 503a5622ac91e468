/*
 * Connects, disconnects and queries hearing aids and hearing systems by sitting on top of an
 * ExtendedBleAdapter and a BlePairingManager taken from the container. A connect runs under a
 * cancellation source kept in a field, so AbortConnection can cancel the attempt that is running.
 * Progress is reported by writing ConnectionProcessStatus on the process callback. Connects turn
 * adapter device states and exceptions into ConnectionResult values. The state queries build a
 * fresh list of connected systems and match the given aids against it, and the Register methods
 * pass handlers straight to the two callbacks.
 */
using System;
using System.Threading;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bluetooth.Pairing;
using Taltalin.Core.Devices;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Taltalin.Core.Bootstrapper;
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;

namespace Taltalin.Core.Bluetooth.Connection
{
    /// <summary>
    /// Public entry point for connecting, disconnecting and querying the connection state of
    /// hearing aids and hearing systems.
    /// </summary>
    public class ConnectionManager
    {
        /// <summary>
        /// Resolved once in the constructor; the adapter performs the connects, while the pairing
        /// manager performs the disconnects and lists the connected systems.
        /// </summary>
        private ExtendedBleAdapter _bleAdapter;
        private BlePairingManager _blePairingManager;
        /// <summary>
        /// Writes to this callback's ConnectionProcessStatus are how every method here reports
        /// progress; _connectionCallback is only used to forward ConnectionStatusChanged
        /// registrations.
        /// </summary>
        private IConnectionProcessCallback _connectionProcessCallback;
        private IConnectionCallback _connectionCallback;
        /// <summary>
        /// Holds the source of the most recent connect only while that connect is inside its using
        /// block; the finally blocks reset it to null, which AbortConnection reads as no connect
        /// running.
        /// </summary>
        private CancellationTokenSource _currentCancellationToken;
        /// <summary>
        /// The timeout for one connect attempt in milliseconds; the whole operation is allowed six
        /// times this, 6000 ms by default.
        /// </summary>
        private int _connectionTimeout = 1000;
        /// <summary>
        /// Takes no arguments because every dependency comes from TelririaAutofacContainer, so the
        /// container must be set up before a ConnectionManager is built.
        /// </summary>
        public ConnectionManager()
        {
            _bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
            _blePairingManager = TelririaAutofacContainer.Resolve<BlePairingManager>();
            _connectionProcessCallback = TelririaAutofacContainer.Resolve<IConnectionProcessCallback>();
            _connectionCallback = TelririaAutofacContainer.Resolve<IConnectionCallback>();
        }

        public void AbortConnection()
        {
            // A null source means no connect is running, so no Aborted status is reported.
            if (_currentCancellationToken == null)
            {
                return;
            }

            // Cancelling fires the token handed to Connect, so the awaited connect ends in one of
            // the cancellation catch blocks, which leave this Aborted status unchanged.
            _currentCancellationToken?.Cancel();
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Aborted;
        }

        public async Task<ConnectionResult> ConnectHearingAid(HearingAid hearingAid)
        {
            if (hearingAid == null)
            {
                return ConnectionResult.Failed;
            }
            
            try
            {
                var result = ConnectionResult.None;

                // The token is passed to Connect, so cancelling or the timeout running out stops
                // the connect that is awaited.
                using (var cancellationTokenSource = new CancellationTokenSource(_connectionTimeout*6))
                {
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    _currentCancellationToken = cancellationTokenSource;
                    _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Connecting;
                    result = await Connect(hearingAid, _connectionTimeout, cancellationTokenSource.Token);
                }

                // A failed result leaves the status at Connecting; only a success moves it on to
                // Connected.
                if (result == ConnectionResult.Connected)
                {
                    _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Connected;
                }

                return result;
            }
            catch (TaskCanceledException)
            {
                // TaskCanceledException derives from OperationCanceledException, so its catch has
                // to come first; which of the two arrives depends on what the adapter throws.
                // Neither cancellation path sets a status, so it stays Connecting, or Aborted when
                // AbortConnection ran.
                return ConnectionResult.TimedOut;
            }
            catch (OperationCanceledException)
            {
                return ConnectionResult.Canceled;
            }
            catch (Exception)
            {
                // Any other error, including an invalid timeout rejected by the
                // CancellationTokenSource constructor, resets the status to Disconnected.
                _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
                return ConnectionResult.Failed;
            }
            finally
            {
                // Runs on every exit, the early cancellation returns included, so a later
                // AbortConnection finds no source and reports nothing.
                _currentCancellationToken = null;
            }
        }

        public async Task<ConnectionResult> ConnectHearingSystem(HearingSystem hearingSystem)
        {
            if (hearingSystem == null)
            {
                return ConnectionResult.Failed;
            }
            
            try
            {
                var result = ConnectionResult.None;
                using (var cancellationTokenSource = new CancellationTokenSource(_connectionTimeout*6))
                {
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    _currentCancellationToken = cancellationTokenSource;
                    _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Connecting;
                    // The left side is connected first; result is Connected only when every side
                    // present connected.
                    if (hearingSystem?.LeftHearingAid != null)
                    {
                        result = await Connect(hearingSystem.LeftHearingAid, _connectionTimeout, cancellationTokenSource.Token);
                        if (result == ConnectionResult.Connected)
                        {
                            _connectionProcessCallback.ConnectionProcessStatus =
                                ConnectionProcessStatus.ConnectedLeft;
                        }
                    }
                    if (hearingSystem?.RightHearingAid != null)
                    {
                        // The right side is tried even when the left side failed, under the same
                        // token, so both attempts share the one six-fold budget.
                        var rightResult = await Connect(hearingSystem.RightHearingAid, _connectionTimeout, cancellationTokenSource.Token);
                        if (rightResult == ConnectionResult.Connected)
                        {
                            _connectionProcessCallback.ConnectionProcessStatus =
                                ConnectionProcessStatus.ConnectedRight;
                        }
                        // A left side that did not connect keeps its result.
                        if (hearingSystem.LeftHearingAid == null || result == ConnectionResult.Connected)
                        {
                            result = rightResult;
                        }
                    }
                    // Set Connected only when every side present connected; a failure leaves the
                    // status as it was.
                    if (result == ConnectionResult.Connected)
                    {
                        _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Connected;
                    }
                }
                // Worked cases: left Failed and right Connected give Failed with status
                // ConnectedRight; left Connected and right Failed give Failed with status
                // ConnectedLeft; both sides null give None with the status left at Connecting.
                return result;
            }
            catch (TaskCanceledException)
            {
                return ConnectionResult.TimedOut;
            }
            catch (OperationCanceledException)
            {
                return ConnectionResult.Canceled;
            }
            catch (Exception)
            {
                _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
                return ConnectionResult.Failed;
            }
            finally
            {
                _currentCancellationToken = null;
            }
        }

        /// <summary>
        /// Maps the device state to a result; a null device or any state other than those listed
        /// gives Failed or None.
        /// </summary>
        private async Task<ConnectionResult> Connect(HearingAid hearingAid, int timeOut, CancellationToken cancellationToken)
        {
            // Each attempt gets the single-attempt timeout, while the outer token bounds the whole
            // calling operation.
            var device = await _bleAdapter.ConnectToHearingAid(hearingAid, timeOut, cancellationToken: cancellationToken);
            if (device == null)
            {
                return ConnectionResult.Failed;
            }

            var connectionResult = ConnectionResult.None;
            // Limited is counted as a failure just like Disconnected; any other state leaves None,
            // which the callers never turn into a Connected status.
            switch (device.State)
            {
                case DeviceState.Connected:
                    connectionResult = ConnectionResult.Connected;
                    break;
                case DeviceState.Disconnected:
                case DeviceState.Limited:
                connectionResult = ConnectionResult.Failed;
                    break;
            }

            return connectionResult;
        }
        
        /// <summary>
        /// Nothing is checked here; a negative value makes the delay of six times the timeout fall
        /// below -1, for example -1 gives -6, so the next connect's CancellationTokenSource
        /// constructor throws and the connect returns Failed.
        /// </summary>
        public void SetConnectionTimeout(int time)
        {
            _connectionTimeout = time;
        }

        /// <summary>
        /// There is no try/catch, so an exception from the pairing manager propagates and leaves
        /// the status at Disconnecting; on success the result is always Disconnected, whether or
        /// not the aid was connected.
        /// </summary>
        public async Task<ConnectionResult> DisconnectHearingAid(HearingAid hearingAid)
        {
            // Subscribers receive the Disconnecting and Disconnected transitions from this method
            // and again from BlePairingManager.
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnecting;
            await _blePairingManager.DisconnectHearingAid(hearingAid);
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
            return ConnectionResult.Disconnected;
        }

        /// <summary>
        /// The pairing manager disconnects the left side and then the right side; as with a single
        /// aid, errors propagate and the returned value is always Disconnected.
        /// </summary>
        public async Task<ConnectionResult> DisconnectHearingSystem(HearingSystem hearingSystem)
        {
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnecting;
            await _blePairingManager.DisconnectHearingSystem(hearingSystem);
            _connectionProcessCallback.ConnectionProcessStatus = ConnectionProcessStatus.Disconnected;
            return ConnectionResult.Disconnected;
        }

        /// <summary>
        /// Not a cheap lookup: the pairing manager tries a short connect to every device the
        /// adapter reports as connected and keeps only those that answer.
        /// </summary>
        public async Task<IList<HearingSystem>> GetConnectedHearingSystems()
        {
            return await _blePairingManager.GetConnectedHearingSystem();
        }
        
        /// <summary>
        /// Both hearingSystem and its Configuration must be non-null, or this throws
        /// NullReferenceException. Example: a Binaural system whose left aid appears in a connected
        /// system while its right aid appears in none returns ConnectedLeft.
        /// </summary>
        public async Task<ConnectionProcessStatus> GetCurrentConnectionStateOfHearingSystem(HearingSystem hearingSystem)
        {
            // Stays Disconnected when nothing matches, or when the coupled state is none of the
            // three handled below.
            var returnValue = ConnectionProcessStatus.Disconnected;
            bool hasRight = false;
            bool hasLeft = false;
            var connectedHearingSystems = await GetConnectedHearingSystems();
            foreach (var connectedHearingSystem in connectedHearingSystems)
            {
                // A match only counts when the same side appears in the same connected system.
                if (hearingSystem.RightHearingAid != null && hearingSystem.RightHearingAid.Equals(connectedHearingSystem.RightHearingAid))
                {
                    hasRight = true;
                }
                if (hearingSystem.LeftHearingAid != null && hearingSystem.LeftHearingAid.Equals(connectedHearingSystem.LeftHearingAid))
                {
                    hasLeft = true;
                }        
            }
            // For a mono system only the configured side counts, so a MonoLeft system whose right
            // aid is found but whose left aid is not still gives Disconnected.
            switch (hearingSystem.Configuration.CoupledState)
            {
                case Coupled.MonoLeft:
                    if (hasLeft)
                    {
                        returnValue = ConnectionProcessStatus.Connected;
                    }
                    break;
                case Coupled.MonoRight:
                    if (hasRight)
                    {
                        returnValue = ConnectionProcessStatus.Connected;
                    }
                    break;
                case Coupled.Binaural:
                    if (hasRight && hasLeft)
                    {
                        returnValue = ConnectionProcessStatus.Connected;
                    }
                    else if (hasLeft)
                    {
                        returnValue = ConnectionProcessStatus.ConnectedLeft;
                    }else if (hasRight)
                    {
                        returnValue = ConnectionProcessStatus.ConnectedRight;
                    }
                    break;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Connected if any connected system contains the aid; this triggers a fresh connect probe
        /// of every device.
        /// </summary>
        public async Task<ConnectionProcessStatus> GetCurrentConnectionStateOfHearingAid(HearingAid hearingAid)
        {
            var connectedHearingSystems = await GetConnectedHearingSystems();
            // Comparing FirstOrDefault with null works like Any; HasHearingAid alone decides
            // whether an aid matches.
            return connectedHearingSystems.FirstOrDefault(x => x.HasHearingAid(hearingAid)) != null
                ? ConnectionProcessStatus.Connected
                : ConnectionProcessStatus.Disconnected;
        }

        /// <summary>
        /// The handler is passed unchanged to the process callback, which stores it and invokes it;
        /// this class only writes the status.
        /// </summary>
        public void RegisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action)
        {
            _connectionProcessCallback.RegisterConnectionProcessStatusChanged(action);
        }

        public void UnregisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action)
        {
            _connectionProcessCallback.UnregisterConnectionProcessStatusChanged(action);
        }

        public void UnregisterAllConnectionProcessStatusChanged()
        {
            _connectionProcessCallback.UnregisterAllConnectionProcessStatusChanged();
        }

        /// <summary>
        /// These handlers belong to IConnectionCallback; no method in this class raises
        /// ConnectionStatusChanged itself.
        /// </summary>
        public void RegisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action)
        {
            _connectionCallback.RegisterConnectionStatusChanged(action);
        }

        public void UnregisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action)
        {
            _connectionCallback.UnregisterConnectionStatusChanged(action);
        }

        public void UnregisterAllConnectionStatusChanged()
        {
            _connectionCallback.UnregisterAllConnectionStatusChanged();
        }
    }

    /// <summary>
    /// Handed to ConnectionProcessStatusChanged handlers, carrying the status before and after a
    /// change.
    /// </summary>
    public class ConnectionProcessStatusChangedArgs
    {
        public ConnectionProcessStatus OldProcessStatus { get; set; }
        public ConnectionProcessStatus NewProcessStatus { get; set; }
    }

    /// <summary>
    /// Handed to ConnectionStatusChanged handlers, pairing one hearing aid with its
    /// ConnectionStatus.
    /// </summary>
    public class ConnectionStatusChangedArgs
    {
        public HearingAid HearingAid { get; set; }
        public ConnectionStatus ConnectionStatus { get; set; }
    }
}
