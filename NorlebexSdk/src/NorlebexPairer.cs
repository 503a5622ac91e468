/*
 * Drives pairing of a discovered system through the SDK and exposes the result as PairingState.
 * Pair keeps the system, starts binaural or monaural pairing on the UI thread and sets InProgress.
 * The SDK then reports back through the callback methods, which move the state to Success,
 * Canceled or Failed. Success is set only once the SDK's paired device list covers every side the
 * system has, and the system is then stored as the SDK manager's paired device.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.Sdk
{
    using Android.Bluetooth;
    using Com.Norlebex.Mobilesdk.Menaggio;
    using SdkManager;
    
    public class NorlebexPairer : Java.Lang.Object, IMenaggioApiPairingCallback, IDevicePairer
    {
        NorlebexHearingSystem NorlebexDevice;
        IMenaggioApi api => NorlebexManufacturer.Api;
        PairingState _State;
        public event Action<PairingState> OnPairingStateChanged;

        List<NorlebexHearingSystem> devices = new List<NorlebexHearingSystem>();

        public NorlebexPairer() {
            State = PairingState.Unknown;
        }

        /// <summary>
        /// The event fires only on a real change, so setting the same state twice raises
        /// OnPairingStateChanged once.
        /// </summary>
        public PairingState State {
            get => _State;
            private set {
                if (_State == value)
                    return;

                _State = value;
                OnPairingStateChanged?.Invoke(State);
            }
        }

        #region IDevicePairer
        public bool IsPairingInProcess {
            get => api.IsPairingInProcess;
        }


        /// <summary>
        /// Does nothing when the SDK reports no pairing running. This method sets Aborted, while an
        /// abort reported through the SDK callbacks gives Canceled.
        /// </summary>
        public void AbortPairing() {
            if (!this.IsPairingInProcess)
                return;

            SdkManager.UiThreadRunner.Run(() => {
                try {
                    api.AbortPairing();
                    State = PairingState.Aborted;
                }
                catch (Exception ex) {
                    SdkManager.LogUtils.SdkLog(this, ex);
                }
            });
        }

        public void Pair(IHearingSystem hearingDevice) {
            // Only NorlebexHearingSystem instances can be passed; any other type throws
            // InvalidCastException before any work is queued.
            NorlebexDevice = (NorlebexHearingSystem)hearingDevice;
            SdkManager.UiThreadRunner.Run(() => {
                try {
                    var listener = this;
                    if (NorlebexDevice.IsBinaural) {
                        LogUtils.SdkLog(this, "startBinauralPairing");
                        api.StartBinauralPairing(NorlebexDevice.LeftDiscoveryResult, NorlebexDevice.RightDiscoveryResult, listener);
                    }
                    else {
                        LogUtils.SdkLog(this, "startMonauralPairing");
                        api.StartMonauralPairing(NorlebexDevice.GetPrimaryDevice(), listener);
                    }

                    // Set only after the start call returns. If starting throws, the exception is
                    // logged and the state stays as it was.
                    State = PairingState.InProgress;
                }
                catch (Exception ex) {
                    SdkManager.LogUtils.SdkLog(this, ex);
                }
            });
        }
        #endregion

        #region IMenaggioApiPairingCallback
        void IMenaggioApiPairingCallback.OnPairingSuccess(IMenaggioApiPairedDeviceInfo deviceInfo) {
            CompletePairing();
        }

        void IMenaggioApiPairingCallback.OnBinauralPairingSuccess(IMenaggioApiPairedDeviceInfo leftDeviceInfo, IMenaggioApiPairedDeviceInfo rightDeviceInfo) {
            CompletePairing();
        }

        /// <summary>
        /// Both success callbacks end here. If any side the system has is missing from the SDK's
        /// paired list, nothing is stored and State is left as it was.
        /// </summary>
        void CompletePairing() {
            UiThreadRunner.Run(() => {
                SdkManager.LogUtils.SdkLog(this, "onPairingSuccess");
                if (IsPairedSdk(NorlebexDevice)) {
                    SDKManager.Instance.PairedDevice = NorlebexDevice;
                    State = PairingState.Success;
                }
            });
        }

        void IMenaggioApiPairingCallback.OnPairingAborted(string serialNumber) {
            SdkManager.LogUtils.SdkLog(this, "onPairingAborted " + serialNumber);
            State = PairingState.Canceled;
        }

        void IMenaggioApiPairingCallback.OnBinauralPairingAborted(string leftSerialNumber, string rightSerialNumber) {
            SdkManager.LogUtils.SdkLog(this, "onBinauralPairingAborted " + leftSerialNumber + " - " + rightSerialNumber);
            State = PairingState.Canceled;
        }


        void IMenaggioApiPairingCallback.OnPairingFailed(string serialNumber, PairingFailedReason reason) {
            LogUtils.SdkLog(this, $"onPairingFailed {serialNumber} - Reason: {reason}");
            State = PairingState.Failed;
        }

        void IMenaggioApiPairingCallback.OnBinauralPairingFailed(string leftSerialNumber, string rightSerialNumber, PairingFailedReason reason) {
            LogUtils.SdkLog(this, $"onBinauralPairingFailed {leftSerialNumber} - {rightSerialNumber} - Reason: {reason}");
            State = PairingState.Failed;
        }
        #endregion

        #region SDK
        bool IsPairedWithSide(HDSide side) {
            foreach (var device in api.PairedDevices) {
                if (device.Side == side)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Example: a binaural system with only a left pairing in the SDK returns false at the
        /// right-side check, while a left-only system needs just a left pairing.
        /// </summary>
        internal bool IsPairedSdk(AbstractNorlebexHearingSystem device) {
            if (device.HasLeft && !IsPairedWithSide(HDSide.Left))
                return false;

            if (device.HasRight && !IsPairedWithSide(HDSide.Right))
                return false;

            return true;
        }
        #endregion
    }
}
