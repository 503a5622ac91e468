/*
 * Public entry point for pairing. It runs BlePairingManager's pairing under an overall timeout and
 * a cancellation source that StopPairing can trigger, and turns timeout, cancellation and other
 * exceptions into PairingResult values. Only the wait is bounded: WaitAsync stops awaiting, but
 * the inner pairing keeps running and still owns its busy flag and its status updates. Status
 * registration calls pass straight through to the shared pairing callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Bluetooth.Scanning;
using Taltalin.Core.Devices;
using System.Threading.Tasks;

namespace Taltalin.Core.Bluetooth.Pairing
{
    public class PairingManager
    {
        private BlePairingManager _blePairingManager;
        private IPairingCallback _pairingCallback;
        private CancellationTokenSource _currentCancellationTokenSource;
        /// <summary>
        /// Overall limit in milliseconds for one pairing wait. SetPairingTimeout changes it.
        /// </summary>
        private int _pairingTimeout = 30000;

        public PairingManager()
        {
            ResolveContainerObjects();
        }

        private void ResolveContainerObjects()
        {
            _blePairingManager = TelririaAutofacContainer.Resolve<BlePairingManager>();
            _pairingCallback = TelririaAutofacContainer.Resolve<IPairingCallback>();
        }

        public void StopPairing()
        {
            // When no pairing has been started yet, nothing is cancelled and no status is set.
            if (_currentCancellationTokenSource == null)
            {
                return;
            }

            try
            {
                _currentCancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // The field is cleared only after a successful wait, so after a timeout or a stop
                // it still holds a disposed source. Cancel then throws, and the method returns
                // without setting Cancelled.
                return;
            }
            // Cancelled is set here, but the inner pairing may still finish later and write Failed
            // or Paired over it.
            _pairingCallback.PairingStatus = PairingStatus.Cancelled;
        }

        public async Task<PairingResult> PairWithHearingSystem(HearingSystem hearingSystem)
        {
            // A null system is rejected before any source is created or stored.
            if (hearingSystem == null)
            {
                return PairingResult.PairingFailed;
            }
            
            try
            {
                PairingResult result;
                // The source is stored so that StopPairing can cancel it; the wait ends after
                // _pairingTimeout ms.
                using (var cancellationTokenSource = new CancellationTokenSource())
                {
                    // The token is new here, so this check does not throw.
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    _currentCancellationTokenSource = cancellationTokenSource;
                    // Cancelling the source or the timeout running out ends the wait for the
                    // pairing awaited here.
                    result = await _blePairingManager.PairWithHearingSystem(hearingSystem)
                        .WaitAsync(TimeSpan.FromMilliseconds(_pairingTimeout), cancellationTokenSource.Token);
                }

                _currentCancellationTokenSource = null;
                return result;
            }
            catch (TimeoutException)
            {
                // WaitAsync throws TimeoutException when _pairingTimeout passes before the inner
                // task completes. The inner task's own TimeoutException is already mapped inside
                // BlePairingManager.
                return PairingResult.PairingTimeOut;
            }
            catch (OperationCanceledException)
            {
                // Cancelling through StopPairing surfaces here as an OperationCanceledException.
                return PairingResult.Stopped;
            }
            catch (Exception)
            {
                return PairingResult.UnknownError;
            }
        }

        public async Task<PairingResult> PairWithHearingAid(HearingAid hearingAid)
        {
            if (hearingAid == null)
            {
                return PairingResult.PairingFailed;
            }

            try
            {
                PairingResult result;
                // Uses the same wrapping as PairWithHearingSystem. The stored source replaces any
                // earlier one, so StopPairing only cancels the latest call.
                using (var cancellationTokenSource = new CancellationTokenSource())
                {
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    _currentCancellationTokenSource = cancellationTokenSource;
                    result = await _blePairingManager.PairWithHearingAid(hearingAid)
                        .WaitAsync(TimeSpan.FromMilliseconds(_pairingTimeout), cancellationTokenSource.Token);
                }

                _currentCancellationTokenSource = null;
                return result;
            }
            catch (TimeoutException)
            {
                return PairingResult.PairingTimeOut;
            }
            catch (OperationCanceledException)
            {
                return PairingResult.Stopped;
            }
            catch (Exception)
            {
                return PairingResult.UnknownError;
            }
        }

        internal async Task<IList<ConnectableHearingInstrument>> GetConnectedAndPairedHearingSystems()
        {
            // Returns instruments for bonded devices that accept the test connection, without the
            // timeout or cancellation used for pairing.
            return await _blePairingManager.GetBondedHearingSystems();
        }
        
        public void SetPairingTimeout(int time)
        {
            _pairingTimeout = time;
            // The inner manager gets one sixth of the overall time by integer division; for
            // example, 30000 gives 5000 and 7 gives 1.
            _blePairingManager.SetPairingTimeOut(time/6);
        }

        public void RegisterPairingStatusChanged(Action<PairingStatusChangedArgs> action)
        {
            _pairingCallback.RegisterPairingStatusChanged(action);
        }

        public void UnregisterPairingStatusChanged(Action<PairingStatusChangedArgs> action)
        {
            _pairingCallback.UnregisterPairingStatusChanged(action);
        }

        public void UnregisterAllPairingStatusChanged()
        {
            _pairingCallback.UnregisterAllPairingStatusChanged();
        }
    }

    public class PairingStatusChangedArgs
    {
        public PairingStatus OldStatus { get; set; }
        public PairingStatus NewStatus { get; set; }
    }
}
