/*
 * Drives an over-the-air firmware update of one hearing instrument. It validates the request,
 * switches the instrument into DFU mode and finds it again by BLE scanning, then connects and
 * bonds to its DFU platform. It streams the certificate and then the firmware chunks, asks the
 * instrument to verify and restart, and waits for it to reconnect in normal mode.
 * ApplyFirmwareUpdateAsync runs these steps strictly in sequence and shares per-update state
 * through instance fields such as hearingInstrument, dfuDevice, dfuPlatform, mtuSize and the
 * notify and command properties. A recovery record is persisted once an update has its bond data
 * and cleared when the update ends, so a record found at construction puts the manager into
 * AwaitingRecovery. Progress flows through a helper to an event and an optional IProgress
 * observer, and the caught exception types all go through one handler that tries to return the
 * instrument to normal mode before rethrowing.
 */
namespace Model
{
    using Common;
    using BLE;
    using BLE.HI;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using CyveZo.XPlatform.CommonDataFormatAPI.Models;
    using BLE.HI.DFU;

    /// <summary>
    /// Handles one update at a time: ApplyFirmwareUpdateAsync refuses to start while the progress
    /// phase is not Idle, and the working fields below are shared by every step of that update.
    /// </summary>
    public class FirmwareUpdateManager : IFirmwareUpdateManager, IManager
    {
        /// <summary>
        /// Single-byte commands written through the DFU platform's command property by
        /// WriteCommand; UpdateComplete asks the instrument to verify the written image and Restart
        /// reboots it.
        /// </summary>
        private const byte DFUCommandUpdateAbort = 1;
        private const byte DFUCommandUpdateComplete = 2;
        private const byte DFUCommandRestart = 3;
        private const byte DFUCommandStatus = 4;
        private const byte DFUCommandBatteryLevel = 5;
        private const byte DFUCommandFirmwareVersion = 6;

        /// <summary>
        /// Layout of a DFU status notification as the code reads it: exactly six bytes, a type byte
        /// at index 2 that must equal DFUNotifyResponseTypeDFUStatus, and a status byte at index 4.
        /// </summary>
        private const byte DFUNotifyResponseLength = 4;
        private const byte DFUNotifyResponseDFUStatusLength = 6;
        private const byte DFUNotifyResponseTypeOffset = 2;
        private const byte DFUNotifyResponseStatusOffset = DFUNotifyResponseTypeOffset + 2;
        private const byte DFUNotifyResponseTypeWaiting = 1;
        private const byte DFUNotifyResponseTypeBatteryLevel = 3;
        private const byte DFUNotifyResponseTypeFirmwareVersion = 4;
        private const byte DFUNotifyResponseTypeDFUStatus = 32;
        /// <summary>
        /// Status codes carried at index 4. The writing steps accept only RequestNextData after
        /// each certificate or chunk transfer, and the completion step counts only AllChecksPassed
        /// as success; any other value, or an unreadable response, ends the update with an error.
        /// </summary>
        private const byte DFUNotifyResponseStatusOK = 0;
        private const byte DFUNotifyResponseStatusRequestNextData = 1; // Request next data when status OK has been received
        private const byte DFUNotifyResponseStatusForcedDFU = 2; // Waiting, received cmd disable DB
        private const byte DFUNotifyResponseStatusInvalid4KCert = 3;
        private const byte DFUNotifyResponseStatusInvalidRadioCert = 4;
        private const byte DFUNotifyResponseStatusInvalidDSPCert = 5;
        private const byte DFUNotifyResponseStatusInvalidOSCert = 6;
        private const byte DFUNotifyResponseStatusInvalidAlgoCert = 7;
        private const byte DFUNotifyResponseStatusInvalidLewisCert = 8;
        private const byte DFUNotifyResponseStatusCertMismatch = 9;
        private const byte DFUNotifyResponseStatusRadioCertMismatch = 10;
        private const byte DFUNotifyResponseStatusRadioVersionMismatch = 11;
        private const byte DFUNotifyResponseStatusIllegalVersion = 12;
        private const byte DFUNotifyResponseStatusIllegalAddress = 13;
        private const byte DFUNotifyResponseStatusAllChecksPassed = 14; // Update complete
        private const byte DFUNotifyResponseStatusInvalidGATTCRC = 15;

        /// <summary>
        /// Collaborators injected through the constructor; the live hearing system is captured once
        /// from the model at construction and not refreshed.
        /// </summary>
        private IHearingModel _hearingModel;
        private IHearingSystem _hearingSystemLive;
        private IBLEManager _bleManager;
        private IHIPlatformDeviceManager _platformDeviceManager;
        private IConnectionManager _connectionManager;

        #region members    
        /// <summary>
        /// Instrument targeted by the current update or mode query; both ApplyFirmwareUpdateAsync
        /// and GetHIModeAsync overwrite it.
        /// </summary>
        private IHearingInstrument hearingInstrument;
        /// <summary>
        /// Bond data reused to re-establish trust with the instrument in DFU mode; it is also
        /// written into the recovery record, so it must be set before that record is saved.
        /// </summary>
        private TrustedBondInformation? trustedBondInformation;
        private FirmwareUpdateData firmwareUpdateData;
        /// <summary>
        /// Byte totals for progress: the target is the certificate length plus all chunk lengths,
        /// and the written count grows with each packet sent.
        /// </summary>
        private int totalNbOfBytesToWrite;
        private int totalNbOfBytesWritten;
        private IProgress<FirmwareUpdateProgress> progressObserver;
        /// <summary>
        /// Instrument as seen while advertising in DFU mode, set by the scan callback, and the
        /// platform connection opened on it; DisconnectAndCleanup clears both.
        /// </summary>
        private IBLEDevice dfuDevice;
        private IHIPlatform dfuPlatform;
        /// <summary>
        /// Largest packet payload used when splitting certificate and chunk data, derived from the
        /// MTU read in DiscoverDFUPlatform.
        /// </summary>
        private int mtuSize;
        private PlatformNotify dfuPlatformNotifyProperty;
        private PlatformCommand dfuPlatformCommandProperty;
        /// <summary>
        /// Taken from a persisted recovery record; when true, a recovery that finds the instrument
        /// already in DFU mode restarts it before writing.
        /// </summary>
        private bool needsRebootInDFUMode;
        private bool simulationMode = false; // Set to true in dev for simulating (simulationMode = true)
        /// <summary>
        /// Only consulted when simulationMode is true; selects which failure the simulated steps
        /// raise.
        /// </summary>
        private FirmwareUpdateManagerFirmwareUpdateIdleStatus simulatedError = FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok;
        /// <summary>
        /// Backing field for FirmwareUpdateManagerState; write through the property so the change
        /// events fire.
        /// </summary>
        private FirmwareUpdateManagerState firmwareUpdateManagerState;
        private FirmwareUpdateProgressHelper progressHelper = new FirmwareUpdateProgressHelper();
        /// <summary>
        /// Outcome of the last update: NotIdle while one runs, Ok on success, or a failure code set
        /// by the exception handler.
        /// </summary>
        private FirmwareUpdateManagerFirmwareUpdateIdleStatus firmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok;
        /// <summary>
        /// Backing fields for IsInDFUMode and CriticalChangesMade; assigning these directly skips
        /// re-persisting the recovery record.
        /// </summary>
        private bool isInDFUMode = false;
        private bool criticalChangesMade = false;
        #endregion

        #region events
        public event FirmwareUpdateManagerStateChanged FirmwareUpdateManagerStateChanged;

        /// <summary>
        /// Backing delegate for FirmwareUpdateRecoveryRequired, kept separate because the public
        /// event needs custom add logic.
        /// </summary>
        private event FirmwareUpdateRecoveryRequired firmwareUpdateRecoveryRequired;
        public event FirmwareUpdateRecoveryRequired FirmwareUpdateRecoveryRequired
        {
            // Raises the event at subscription time when the manager is already awaiting recovery,
            // so a handler that subscribes after construction still learns of a pending recovery.
            // The call invokes the whole delegate, so handlers added earlier receive the
            // notification again.
            add
            {
                firmwareUpdateRecoveryRequired += value;
                if (FirmwareUpdateManagerState == FirmwareUpdateManagerState.AwaitingRecovery)
                {
                    firmwareUpdateRecoveryRequired(GetFirmwareUpdateRecoveryInfo().Value);
                }
            }
            remove
            {
                firmwareUpdateRecoveryRequired -= value;
            }
        }

        public event FirmwareUpdateProgressChanged FirmwareUpdateProgressChanged;
        #endregion

        /// <summary>
        /// Validates the dependencies, wires progress forwarding, and restores state from any
        /// persisted recovery record.
        /// </summary>
        public FirmwareUpdateManager(IHearingModel hearingModel, IBLEManager bleManager, IHIPlatformDeviceManager platformDeviceManager, IConnectionManager connectionManager)
        {
            _hearingModel = hearingModel ?? throw new ArgumentNullException("hearingModel");
            _hearingSystemLive = _hearingModel.LiveHearingSystem;
            _bleManager = bleManager ?? throw new ArgumentNullException("bleManager");
            _platformDeviceManager = platformDeviceManager ?? throw new ArgumentNullException("platformDeviceManager");
            _connectionManager = connectionManager ?? throw new ArgumentNullException("connectionManager");

            // Every progress change from the helper goes both to the public event and to the
            // observer passed to the current ApplyFirmwareUpdateAsync call, if there is one.
            progressHelper.OnProgressChanged += (FirmwareUpdateProgress firmwareUpdateProgress) =>
            {
                FirmwareUpdateProgressChanged?.Invoke(firmwareUpdateProgress);
                progressObserver?.Report(firmwareUpdateProgress);
            };

            // A record that is still present means an earlier update never reached its cleanup, so
            // the state starts as AwaitingRecovery instead of Idle.
            var recoveryInfo = FirmwareUpdateRecoveryInfo.Get();
            if (recoveryInfo == null)
            {
                FirmwareUpdateManagerState = FirmwareUpdateManagerState.Idle;
            }
            else
            {
                // Remembers whether the interrupted update had already put the instrument into DFU
                // mode, which decides whether recovery reboots it first.
                needsRebootInDFUMode = recoveryInfo.Value.IsInDFUMode;
                // The update has failed. The firmware update manager state is set to AwaitingRecovery.
                FirmwareUpdateManagerState = FirmwareUpdateManagerState.AwaitingRecovery;
            }
        }

        /// <summary>
        /// Setting the same value is ignored. A real change raises
        /// FirmwareUpdateManagerStateChanged and, on entering AwaitingRecovery, also
        /// FirmwareUpdateRecoveryRequired with the stored record.
        /// </summary>
        public FirmwareUpdateManagerState FirmwareUpdateManagerState
        {
            get => firmwareUpdateManagerState;
            internal set
            {
                if (value != firmwareUpdateManagerState)
                {
                    firmwareUpdateManagerState = value;

                    if (FirmwareUpdateManagerStateChanged != null)
                    {
                        FirmwareUpdateManagerStateChanged(FirmwareUpdateManagerState);
                    }

                    if (firmwareUpdateRecoveryRequired != null && firmwareUpdateManagerState == FirmwareUpdateManagerState.AwaitingRecovery)
                    {
                        firmwareUpdateRecoveryRequired(GetFirmwareUpdateRecoveryInfo().Value);
                    }
                }
            }
        }

        /// <summary>
        /// Each change rewrites the persisted recovery record, so a later recovery knows whether
        /// the instrument was left in DFU mode. The record reads hearingInstrument and
        /// trustedBondInformation.Value, so a change made before those are set would throw.
        /// </summary>
        public bool IsInDFUMode
        {
            get { return isInDFUMode; }
            private set
            {
                if (value != isInDFUMode)
                {
                    isInDFUMode = value;
                    UpdateFirmwareUpdateRecoveryInfo();
                }
            }
        }

        /// <summary>
        /// Like IsInDFUMode, a change re-persists the recovery record; it becomes true once the
        /// instrument has accepted the certificate.
        /// </summary>
        public bool CriticalChangesMade
        {
            get { return criticalChangesMade; }
            private set
            {
                if (value != criticalChangesMade)
                {
                    criticalChangesMade = value;
                    UpdateFirmwareUpdateRecoveryInfo();
                }
            }
        }

        /// <summary>
        /// Current snapshot kept by the progress helper; its Phase is Idle whenever no update is
        /// running.
        /// </summary>
        public FirmwareUpdateProgress FirmwareUpdateProgress => progressHelper.FirmwareUpdateProgress;

        /// <summary>
        /// Publicly settable; ApplyFirmwareUpdateAsync sets NotIdle at the start and the final
        /// outcome at the end.
        /// </summary>
        public FirmwareUpdateManagerFirmwareUpdateIdleStatus FirmwareUpdateIdleStatus
        {
            get => firmwareUpdateIdleStatus;
            set
            {
                firmwareUpdateIdleStatus = value;
            }
        }

        /// <summary>
        /// Signalled by FoundScannedDevice when a scan finds the target instrument; created lazily
        /// and reset before each scan.
        /// </summary>
        private ManualResetEvent findDFUDeviceMRE;
        private ManualResetEvent FindDFUDeviceMRE
        {
            get
            {
                if (findDFUDeviceMRE == null)
                {
                    findDFUDeviceMRE = new ManualResetEvent(false);
                }

                return findDFUDeviceMRE;
            }
        }

        /// <summary>
        /// Signalled when a DFU status notification arrives during completion, or when the
        /// completion timer sees that the device has disconnected.
        /// </summary>
        private ManualResetEvent updateCompletedMRE;
        private ManualResetEvent UpdateCompletedMRE
        {
            get
            {
                if (updateCompletedMRE == null)
                {
                    updateCompletedMRE = new ManualResetEvent(false);
                }

                return updateCompletedMRE;
            }
        }

        /// <summary>
        /// Signalled when the instrument's State leaves Connecting; used by GetHIModeAsync.
        /// </summary>
        private ManualResetEvent waitForHINotConnectingMRE;
        private ManualResetEvent WaitForHINotConnectingMRE
        {
            get
            {
                if (waitForHINotConnectingMRE == null)
                {
                    waitForHINotConnectingMRE = new ManualResetEvent(false);
                }

                return waitForHINotConnectingMRE;
            }
        }

        /// <summary>
        /// Signalled when the instrument reaches Connected after a reboot; used by
        /// WaitForHIConnected and by the exception handler.
        /// </summary>
        private ManualResetEvent waitForHIConnectedMRE;
        private ManualResetEvent WaitForHIConnectedMRE
        {
            get
            {
                if (waitForHIConnectedMRE == null)
                {
                    waitForHIConnectedMRE = new ManualResetEvent(false);
                }

                return waitForHIConnectedMRE;
            }
        }

        /// <summary>
        /// Set by the completion notification handler on AllChecksPassed, or by the simulated
        /// timer, and read by UpdateCompleted after its wait.
        /// </summary>
        private bool updateCompletedSucceeded = false;

        /// <summary>
        /// Returns the persisted record only while awaiting recovery; in any other state it returns
        /// null even when a record exists.
        /// </summary>
        public FirmwareUpdateRecoveryInfo? GetFirmwareUpdateRecoveryInfo()
        {
            if (FirmwareUpdateManagerState != FirmwareUpdateManagerState.AwaitingRecovery)
            {
                return null;
            }

            return FirmwareUpdateRecoveryInfo.Get();
        }

        /// <summary>
        /// Ignores changes to properties other than State, and fires once State is anything but
        /// Connecting, whether or not it is Connected.
        /// </summary>
        private void HearingInstrumentOnPropertyChangedWaitForHINotConnecting(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.State) &&
                hearingInstrument.State != HearingInstrumentState.Connecting)
            {
                WaitForHINotConnectingMRE.Set();
            }
        }

        /// <summary>
        /// Reports HINotFound unless the manager is awaiting recovery; otherwise checks the
        /// instrument named in the recovery record.
        /// </summary>
        public async Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateRecoveryHIModeAsync(bool awaitConnectedStateInNormalMode = true)
        {
            if (FirmwareUpdateManagerState != FirmwareUpdateManagerState.AwaitingRecovery)
            {
                return FirmwareUpdateManagerHIMode.HINotFound;
            }

            FirmwareUpdateRecoveryInfo? recoveryInfo = GetFirmwareUpdateRecoveryInfo();
            if (recoveryInfo != null)
            {
                return await GetHIModeAsync(recoveryInfo.Value.HIID, awaitConnectedStateInNormalMode);
            }

            return FirmwareUpdateManagerHIMode.HINotFound;
        }

        public async Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateHIModeAsync(byte[] hiid, bool awaitConnectedStateInNormalMode = true)
        {
            return await GetHIModeAsync(hiid, awaitConnectedStateInNormalMode);
        }

        /// <summary>
        /// Decides how the instrument can be reached. A Paired instrument may be advertising in DFU
        /// mode, so a scan of up to 10 seconds looks for it by serial number. If nothing is found
        /// and it is still Paired, the result is HINotFound; if its State changed in the meantime,
        /// the normal-mode checks below run.
        /// </summary>
        private async Task<FirmwareUpdateManagerHIMode> GetHIModeAsync(byte[] hiid, bool awaitConnectedStateInNormalMode)
        {
            if (hiid == null)
            {
                throw new ArgumentNullException("hiid");
            }

            if (hiid.Length != HearingGlobals.HIIDLength)
            {
                throw new ArgumentException(string.Format("Length of hiid must be {0}", HearingGlobals.HIIDLength));
            }

            hearingInstrument = _hearingSystemLive.GetHearingInstrumentWithHIID(hiid);

            // An unknown or unused instrument can be neither updated nor recovered.
            if (hearingInstrument == null || !hearingInstrument.IsInUse)
            {
                return FirmwareUpdateManagerHIMode.HINotFound;
            }

            if (hearingInstrument.State == HearingInstrumentState.Paired)
            {
                // The hearing instrument might be in DFU mode, in which case it is only paired.

                dfuDevice = null;

                // dfuDevice was just cleared and the event is reset before scanning, so neither a
                // device nor a signal left from an earlier scan counts as a fresh find.
                FindDFUDeviceMRE.Reset();
                _bleManager.StartScanning(FoundScannedDevice);

                // WaitOne blocks a thread, so it runs on the thread pool; the 10-second timeout
                // bounds the scan when nothing matching advertises.
                await Task.Run(() => FindDFUDeviceMRE.WaitOne(10000));

                if (dfuDevice == null)
                {
                    // Scanning is stopped here only after a timeout; on a match,
                    // FoundScannedDevice has already stopped it.
                    _bleManager.StopScanning();

                    if (hearingInstrument.State == HearingInstrumentState.Paired)
                    {
                        // Return not found
                        return FirmwareUpdateManagerHIMode.HINotFound;
                    }
                    // The hearing instrument is (hopefully) now connecting. Continue 
                }
                else
                {
                    return FirmwareUpdateManagerHIMode.HIFoundInDFUMode;
                }
            }

            // When the caller does not want to wait, any state other than Paired counts as normal
            // mode, including Connecting.
            if (hearingInstrument.State == HearingInstrumentState.Connected || awaitConnectedStateInNormalMode == false)
            {
                return FirmwareUpdateManagerHIMode.HIFoundInNormalMode;
            }
            else
            {
                // Wait for hearing instrument to connect and check again
                hearingInstrument.PropertyChanged += HearingInstrumentOnPropertyChangedWaitForHINotConnecting;

                // The handler is subscribed just before this reset; the wait below has no timeout
                // and ends only when the handler sees State leave Connecting.
                WaitForHINotConnectingMRE.Reset();
                await Task.Run(() => WaitForHINotConnectingMRE.WaitOne());

                hearingInstrument.PropertyChanged -= HearingInstrumentOnPropertyChangedWaitForHINotConnecting;

                // Leaving Connecting for any state other than Connected counts as not found.
                if (hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    return FirmwareUpdateManagerHIMode.HIFoundInNormalMode;
                }
                else
                {
                    return FirmwareUpdateManagerHIMode.HINotFound;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the manager is awaiting recovery; otherwise it deletes the record
        /// and returns to Idle, which raises the state change event.
        /// </summary>
        public void CancelFirmwareUpdateRecovery()
        {
            if (FirmwareUpdateManagerState != FirmwareUpdateManagerState.AwaitingRecovery)
            {
                // Ignore
                return;
            }

            ResetFirmwareUpdateRecoveryInfo();
            FirmwareUpdateManagerState = FirmwareUpdateManagerState.Idle;
        }

        /// <summary>
        /// Runs the full update. The steps must stay in this order: the recovery record is saved
        /// before switching modes, the trusted bond is made before discovery, discovery runs before
        /// writing because it sets the packet size and the notify and command properties, and the
        /// certificate is written before the chunks. Each caught exception type is passed to one
        /// handler that rethrows.
        /// </summary>
        public async Task ApplyFirmwareUpdateAsync(byte[] hiid, FirmwareUpdateData firmwareUpdateData, IProgress<FirmwareUpdateProgress> progressObserver = null)
        {
            try
            {
                if (hiid == null)
                {
                    throw new ArgumentNullException("hiid");
                }

                if (hiid.Length != HearingGlobals.HIIDLength)
                {
                    throw new ArgumentException(string.Format("Length of hiid must be {0}", HearingGlobals.HIIDLength));
                }

                if (firmwareUpdateData == null)
                {
                    throw new ArgumentNullException("firmwareUpdateData");
                }

                // Only one update at a time: the progress phase is Idle exactly when no update is
                // running.
                if (progressHelper.FirmwareUpdateProgress.Phase != FirmwareUpdateManagerFirmwareUpdatePhase.Idle)
                {
                    throw new InvalidStateException("Firmware update manager can only be activated when it is not already in use");
                }

                // A pending recovery restricts updates to the instrument named in its record.
                var recoveryInfo = GetFirmwareUpdateRecoveryInfo();
                if (recoveryInfo != null)
                {
                    if (FirmwareUpdateManagerState != FirmwareUpdateManagerState.AwaitingRecovery)
                    {
                        throw new InvalidStateException("Firmware update manager recovery info should only be present when awaiting recovery");
                    }

                    if (HearingInstrumentInfo.CompareHIIDs(recoveryInfo.Value.HIID, hiid) == false)
                    {
                        throw new InvalidOperationException("Firmware update must be for the hearing instrument that is awaiting recovery");
                    }
                }

                // From here the state stays ApplyingFirmwareUpdate until the success path or the
                // exception handler sets it back to Idle.
                FirmwareUpdateManagerState = FirmwareUpdateManagerState.ApplyingFirmwareUpdate;

                // The old record is dropped; a new one with current values is written once the
                // bond data is known.
                ResetFirmwareUpdateRecoveryInfo();

                // Save arguments
                this.firmwareUpdateData = firmwareUpdateData;
                // Example: a 1,000-byte certificate and chunks of 4,000 and 2,500 bytes give a
                // target of 7,500 bytes.
                InitTotalNbOfBytesToWrite();
                this.totalNbOfBytesWritten = 0;
                this.progressObserver = progressObserver;

                progressHelper.Prepare(totalNbOfBytesToWrite);
                FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.NotIdle;
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.Initialising);

                // The fields are reset rather than the properties, so no recovery record is
                // written before hearingInstrument and the bond data are known.
                isInDFUMode = false;
                criticalChangesMade = false;

                // Verify
                if (!(_hearingModel.RunningInDevice && !(_hearingModel.DemoMode)))
                {
                    throw new InvalidOperationException("Firmware update can only be activated when running in live mode on device");
                }
                if (_hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
                {
                    throw new InvalidOperationException("Firmware update requires known hearing instruments");
                }

                hearingInstrument = _hearingSystemLive.GetHearingInstrumentWithHIID(hiid);

                // NotUsed instruments are rejected like unknown ones, and RFU must be enabled on
                // the instrument before an update is attempted.
                if (hearingInstrument == null || hearingInstrument.State == HearingInstrumentState.NotUsed)
                {
                    throw new ArgumentException("Hearing instrument with provided hiid is not part of current hearing system");
                }
                else if (hearingInstrument.IsRFUEnabled == false)
                {
                    throw new InvalidOperationException("RFU must be enabled on hearing instrument");
                }

                // Get trusted bond information for hearing instrument, or from the recovery info if it is not available
                trustedBondInformation = _connectionManager.GetTrustedBondInformation(new Guid(hearingInstrument.UUID));
                // During recovery the connection manager may no longer hold the bond, so the copy
                // saved in the recovery record is used instead.
                if (trustedBondInformation == null  && recoveryInfo != null)
                {
                    trustedBondInformation = recoveryInfo.Value.TrustedBondInformation;
                }
                if (trustedBondInformation == null)
                {
                    throw new InvalidOperationException("Trusted bond information is not available for hearing instrument");
                }

                // From here a recovery record exists, so if the process stops before cleanup, the
                // next construction starts in AwaitingRecovery.
                SetFirmwareUpdateRecoveryInfo();

                // Switch to DFU mode #1: START
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToDFUMode);
                // Preparing progress steps through 0.2, 0.4, 0.6 and finally 1.0 as DFU mode is
                // entered, the device is found, and the platform is discovered.
                progressHelper.UpdatePreparingPhaseProgress(0.2);

                // A Connecting instrument is waited on until it settles, so the branch below sees
                // either Connected or an instrument that is expected to be in DFU mode.
                if (hearingInstrument.State == HearingInstrumentState.Connecting)
                {
                    await GetFirmwareUpdateHIModeAsync(hiid);
                }

                // Connected means normal mode: the instrument is told to enter DFU mode over its
                // normal-mode platform and is then found again by scanning, where not finding it
                // counts as a DFU-mode failure.
                if (hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    IHIPlatformBinding hiPlatformBinding = _connectionManager.GetHIPlatformBindingForHI(hearingInstrument);
                    if (hiPlatformBinding == null || hiPlatformBinding.HIPlatform == null)
                    {
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUnexpectedError);
                    }

                    await StartDFUMode(hiPlatformBinding.HIPlatform);

                    await FindDFUDevice(true);
                    if (simulationMode && simulatedError == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode)
                    {
                        IsInDFUMode = false;
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode);
                    }
                }
                else
                { // Hearing instrument is expected to be in DFU mode already

                    // Here the instrument must already be advertising in DFU mode, so not finding
                    // it counts as a disconnect.
                    await FindDFUDevice(false);

                    if (simulationMode && simulatedError == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode)
                    {
                        IsInDFUMode = false;
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode);
                    }

                    // When recovering an update that was interrupted in DFU mode, reboot the hearing instrument in DFU mode first
                    if (recoveryInfo != null && needsRebootInDFUMode)
                    {
                        // RebootHearingInstrumentInDFUMode ends with dfuDevice set to the device
                        // found after the restart, which the steps below connect to.
                        await RebootHearingInstrumentInDFUMode();
                    }
                }

                // Switch to DFU mode #1: END
                await ConnectDFUDevice();
                // With the device connected, the platform is opened untrusted, upgraded to
                // trusted, and then queried for its MTU and its notify and command properties;
                // each step relies on the one before.
                await CreateAndConnectDFUPlatform();
                await ObtainTrustedBond();
                await DiscoverDFUPlatform();

                // Write Certificate (Switch to DFU mode #2: START)
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.WritingCertificate);

                // CriticalChangesMade becomes true once the certificate is accepted, and every
                // later failure reports it.
                await WriteCertificate();

                // Write certificate and chunks: END (Switch to DFU mode #2: END)
                // Write chunks: START
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.WritingChunks);

                await WriteChuncks();

                // Completing Update: START (Write chunks: END)
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.CompletingUpdate);

                // Asks the instrument to check the written image and waits for its verdict.
                await UpdateCompleted();

                // Switch to normal mode: START (Completing Update: END)
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.SwitchingToNormalMode);

                // Restart is sent before cleanup, because WriteCommand needs the command property
                // that DisconnectAndCleanup clears.
                await RebootHearingInstrument();
                DisconnectAndCleanup();

                // Switch to normal mode: END
                await WaitForHIConnected();

                // Firmware update have been successful. Switch to Idle
                ResetFirmwareUpdateRecoveryInfo();
                // The status is set before the phase and state change, so handlers of those
                // changes already see Ok.
                FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.Ok;
                progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.Idle);

                FirmwareUpdateManagerState = FirmwareUpdateManagerState.Idle;
            }
            catch (ArgumentNullException ane)
            {
                // ArgumentNullException must be caught before its base ArgumentException; both map
                // to the same status in the handler, which always rethrows.
                await ApplyFirmwareUpdateHandleException(ane);
            }
            catch (ArgumentException ae)
            {
                await ApplyFirmwareUpdateHandleException(ae);
            }
            catch (InvalidOperationException ioe)
            {
                await ApplyFirmwareUpdateHandleException(ioe);
            }
            catch (InvalidStateException ise)
            {
                await ApplyFirmwareUpdateHandleException(ise);
            }
            catch (FirmwareUpdateException fue)
            {
                await ApplyFirmwareUpdateHandleException(fue);
            }
        }

        /// <summary>
        /// True from the Initialising phase until the phase returns to Idle.
        /// </summary>
        public bool OngoingFirmwareUpdate()
        {
            return FirmwareUpdateProgress.Phase != FirmwareUpdateManagerFirmwareUpdatePhase.Idle;
        }

        /// <summary>
        /// Captures the progress reached and whether critical changes were already made, so callers
        /// know how far the update got.
        /// </summary>
        private FirmwareUpdateException CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus idleStatus)
        {
            return new FirmwareUpdateException(idleStatus, progressHelper.FirmwareUpdateProgress, CriticalChangesMade);
        }

        /// <summary>
        /// Looks up a typed property on a platform; a BLE error and a missing property both become
        /// FailedHIDisconnected.
        /// </summary>
        private async Task<T> GetProperty<T>(IHIPlatform platform) where T : class, IHIProperty
        {
            T property;

            try
            {
                property = await platform.Get<T>();
            }
            catch (BLEDeviceException)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }

            if (property == null)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }

            return property;
        }

        /// <summary>
        /// Sums the certificate and chunk lengths, so it must run after firmwareUpdateData has been
        /// assigned.
        /// </summary>
        private void InitTotalNbOfBytesToWrite()
        {
            totalNbOfBytesToWrite = 0;

            totalNbOfBytesToWrite += firmwareUpdateData.GetFirmwareCertificateRawData().Length;
            foreach (var chunk in firmwareUpdateData.FirmwareChunks)
            {
                totalNbOfBytesToWrite += chunk.ChunkDataLength;
            }
        }

        /// <summary>
        /// Persists the side, the HIID, the bond data and the two progress flags; hearingInstrument
        /// and trustedBondInformation must both be set, or this throws.
        /// </summary>
        private void FirmwareUpdateRecoveryInfoSet()
        {
            FirmwareUpdateRecoveryInfo.Set(new FirmwareUpdateRecoveryInfo(hearingInstrument.Side, hearingInstrument.Info.HIID, trustedBondInformation.Value, IsInDFUMode, CriticalChangesMade));
        }

        private void SetFirmwareUpdateRecoveryInfo()
        {
            FirmwareUpdateRecoveryInfoSet();
        }

        private void UpdateFirmwareUpdateRecoveryInfo()
        {
            FirmwareUpdateRecoveryInfoSet();
        }

        private void ResetFirmwareUpdateRecoveryInfo()
        {
            FirmwareUpdateRecoveryInfo.Reset();
        }

        /// <summary>
        /// Sends the start-DFU request over the normal-mode platform; a BLE error from the call is
        /// swallowed because the instrument may drop the link as it switches.
        /// </summary>
        private async Task StartDFUMode(IHIPlatform hiPlatform)
        {
            // Switch to DFU mode (from Normal mode)
            progressHelper.UpdatePreparingPhaseProgress(0.4);

            var startDFUProperty = await GetProperty<GNStartDFU>(hiPlatform);
            try
            {
                await startDFUProperty.StartDFUMode();
            }
            catch (BLEDeviceException)
            {
                // The hearing instrument may disconnect when switching to DFU mode
            }
        }

        /// <summary>
        /// Scan callback shared by GetHIModeAsync and FindDFUDevice. It matches advertisements by
        /// serial number against the current hearingInstrument, then records the device, stops
        /// scanning and wakes the waiter. Advertisements with no package or another serial number
        /// are ignored.
        /// </summary>
        private void FoundScannedDevice(IBLEDevice device, BLEAdvertisementPackage advertisementPackage, int rssi)
        {
            if (advertisementPackage != null && advertisementPackage.SerialnumberAsLong == hearingInstrument.Info.SerialNumberAsLong)
            {
                dfuDevice = device;
                _bleManager.StopScanning();
                FindDFUDeviceMRE.Set();
            }
        }

        /// <summary>
        /// Scans for up to 30 seconds for the instrument advertising in DFU mode. The failure code
        /// depends on the caller: after a switch was commanded it is FailedHINotFoundInDFUMode,
        /// otherwise FailedHIDisconnected.
        /// </summary>
        private async Task FindDFUDevice(bool switchingToDFUMode)
        {
            // Switch to DFU mode: Find DFU mode device
            progressHelper.UpdatePreparingPhaseProgress(0.6);

            dfuDevice = null;

            FindDFUDeviceMRE.Reset();
            _bleManager.StartScanning(FoundScannedDevice);

            await Task.Run(() => FindDFUDeviceMRE.WaitOne(30000));

            if (dfuDevice == null)
            {
                // The hearing instrument was not found in DFU mode
                _bleManager.StopScanning();

                if (switchingToDFUMode)
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode);
                }
                else
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                }
            }

            // Marking DFU mode re-persists the recovery record, so an interrupted update later
            // knows the instrument was left in DFU mode.
            IsInDFUMode = true;
        }

        /// <summary>
        /// Connects to the DFU-mode device with a 5-second timeout; any result other than Connected
        /// fails the update.
        /// </summary>
        private async Task ConnectDFUDevice()
        {
            // Connect BLE device: START
            BLEDeviceState dfuDeviceState = BLEDeviceState.Disconnected;

            try
            {
                // A BLE error other than a disconnect leaves the state Disconnected, which the check
                // below turns into a disconnect failure.
                dfuDeviceState = await dfuDevice.Connect(timeOut: 5000);
            }
            catch (BLEDeviceDisconnectedException)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }
            catch (BLEDeviceException) { }

            if (dfuDeviceState != BLEDeviceState.Connected)
            {
                // Disconnected unexpectedly
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }
        }

        /// <summary>
        /// Opens the HI platform on the connected device; it must come up as NotTrustedConnected,
        /// since the bond is created in the next step.
        /// </summary>
        private async Task CreateAndConnectDFUPlatform()
        {
            dfuPlatform = null;

            try
            {
                dfuPlatform = await _platformDeviceManager.Connect(dfuDevice);
            }
            catch (BLEDeviceDisconnectedException)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }
            catch (BLEDeviceException) { }

            // Connect BLE device: END

            if (dfuPlatform == null || dfuPlatform.State != HIPlatformConnectionState.NotTrustedConnected)
            {
                // Disconnected unexpectedly
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }
        }

        /// <summary>
        /// Upgrades the platform to a trusted connection. Authentication errors other than
        /// SharedIndexNotSupported, and BLE read or write errors, are retried after 2 seconds; any
        /// other BLE error ends the update at once.
        /// </summary>
        private async Task ObtainTrustedBond()
        {
            // Obtain Bond: START
            var recoverableExceptionDuringTrustedBondEstablishment = false;
            var nbOfRetryAttempts = 0;

            do
            {
                // The bond method is read on every pass: the DFU method creates a bond for DFU,
                // and any other method uses the stored bond data.
                var trustedBondMethod = dfuPlatform.TrustedBondMethod;

                try
                {
                    if (recoverableExceptionDuringTrustedBondEstablishment)
                    {
                        // Trace: the first attempt fails, and the next pass waits and tries again
                        // with the count at 1. When the tenth retry fails, the next pass finds the
                        // count at 10 and throws, so there are at most 11 attempts and 20 seconds
                        // of delay.
                        if (nbOfRetryAttempts < 10) // Retry up to 10 times, 2 seconds apart
                        {
                            recoverableExceptionDuringTrustedBondEstablishment = false;
                            nbOfRetryAttempts++;

                            await Task.Delay(2000);
                        }
                        else
                        {
                            throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                        }
                    }

                    if (trustedBondMethod == HIPlatformTrustedBondMethod.DFU)
                    {
                        await dfuPlatform.CreateTrustedBondForDFU();
                    }
                    else
                    {
                        await dfuPlatform.EstablishTrustedBond(trustedBondInformation.Value);
                    }
                }
                catch (AuthException e)
                {
                    if (e is SharedIndexNotSupported)
                    {
                        // Cannot be recovered
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedTrustedBondEstablishment);
                    }
                    else
                    {
                        // Other authentication errors are retried
                        recoverableExceptionDuringTrustedBondEstablishment = true;
                    }
                }
                catch (BLEDeviceException e)
                {
                    if (e is BLEDeviceWriteException || e is BLEDeviceReadException)
                    {
                        // Read and write errors are retried
                        recoverableExceptionDuringTrustedBondEstablishment = true;
                    }
                    else
                    {
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                    }
                }
            } while (recoverableExceptionDuringTrustedBondEstablishment);

            // Even a pass that raised no exception must leave the platform TrustedConnected.
            if (dfuPlatform.State != HIPlatformConnectionState.TrustedConnected)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }
            // Obtain Bond: END

        }

        /// <summary>
        /// Fixes the packet size and fetches the notify and command properties used for writing and
        /// for completion.
        /// </summary>
        private async Task DiscoverDFUPlatform()
        {
            var mtuProperty = await GetProperty<DFUMtu>(dfuPlatform);

            try
            {
                ushort tmpMTU = 0;

                if (dfuPlatform != null && dfuPlatform.Device != null)
                {
                    // Asks the device for a larger MTU, then reads back the value the instrument
                    // actually uses.
                    await dfuPlatform.Device.RequestMTU(176u);
                }

                tmpMTU = await mtuProperty.ReadMTU();
                // The payload size is the MTU minus 3, rounded down to an even number. Example: an
                // MTU of 176 gives 173, and clearing the low bit gives 172.
                mtuSize = (ushort)((tmpMTU - 3) & ~1);
            }
            catch (BLEDeviceException)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }

            // Both properties are kept for later steps: notify for status responses, command for
            // the complete and restart commands.
            dfuPlatformNotifyProperty = await GetProperty<PlatformNotify>(dfuPlatform);
            dfuPlatformCommandProperty = await GetProperty<PlatformCommand>(dfuPlatform);
            progressHelper.UpdatePreparingPhaseProgress(1.0);
        }

        /// <summary>
        /// Sends data in packets of at most mtuSize bytes, then waits for one notification and
        /// returns its status byte, or -1 if it is not a six-byte DFU status message. Example: 400
        /// bytes with an mtuSize of 172 go out as 172, 172 and 56 bytes.
        /// </summary>
        private async Task<int> WriteDataToProperty(IHIProperty property, byte[] data)
        {
            int nbOfBytesToWrite = data.Length;
            int nbOfBytesWritten = 0;

            // The notify property is reset before the first packet is written, ahead of waiting
            // for this transfer's response.
            dfuPlatformNotifyProperty.Reset();

            while (nbOfBytesToWrite > 0)
            {
                byte[] packedData = new byte[Math.Min(nbOfBytesToWrite, mtuSize)];
                nbOfBytesToWrite -= packedData.Length;
                Array.Copy(data, nbOfBytesWritten, packedData, 0, packedData.Length);
                nbOfBytesWritten += packedData.Length;
                // The shared total grows before the write is confirmed; it feeds the progress
                // reported after the response arrives.
                totalNbOfBytesWritten += packedData.Length;

                try
                {
                    // Write Certificate / Write Certificate: Chunk
                    await property.Write(packedData);
                }
                catch (BLEDeviceException)
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                }
            }

            byte[] hiResponseDataValue = null;

            try
            {
                hiResponseDataValue = await dfuPlatformNotifyProperty.WaitForResponse();
            }
            catch (BLEDeviceException)
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
            }

            // Example: six bytes with 32 at index 2 and 1 at index 4 return 1, which the callers
            // treat as a request for the next data.
            if (hiResponseDataValue != null && hiResponseDataValue.Length >= DFUNotifyResponseLength &&
                hiResponseDataValue.Length == DFUNotifyResponseDFUStatusLength &&
                hiResponseDataValue[DFUNotifyResponseTypeOffset] == DFUNotifyResponseTypeDFUStatus)
            {
                return hiResponseDataValue[DFUNotifyResponseStatusOffset];
            }

            return -1;
        }

        /// <summary>
        /// Writes the certificate in one transfer and requires RequestNextData in reply; any other
        /// status, including -1 for an unreadable response, fails with FailedCertificateError.
        /// </summary>
        private async Task WriteCertificate()
        {
            var writeCertificateProperty = await GetProperty<DFUCertificateWrt>(dfuPlatform);
            byte[] dfuCertificate = firmwareUpdateData.GetFirmwareCertificateRawData();
            var nbOfBytesToWrite = dfuCertificate.Length;
            var nbOfBytesWritten = 0;
            int statusValue;

            // The simulated branch skips the BLE writes but still counts the bytes, checks that
            // the device is connected, and can inject the configured error.
            if (simulationMode)
            {
                await Task.Delay(100);

                totalNbOfBytesWritten += nbOfBytesToWrite;

                statusValue = DFUNotifyResponseStatusRequestNextData;

                if (dfuDevice == null || dfuDevice.State != BLEDeviceState.Connected)
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                }
                else
                if (simulatedError == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedCertificateError)
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedCertificateError);
                }
            }
            else
            {
                statusValue = await WriteDataToProperty(writeCertificateProperty, dfuCertificate);
            }

            if (statusValue == DFUNotifyResponseStatusRequestNextData)
            {
                nbOfBytesWritten += dfuCertificate.Length;
                // The certificate counts as step 1 of the chunk count plus 1. Example: with 3
                // chunks, progress shows step 1 of 4 here.
                progressHelper.UpdateWritingPhaseProgress(1, firmwareUpdateData.FirmwareChunks.Count + 1, totalNbOfBytesWritten, totalNbOfBytesToWrite);
                CriticalChangesMade = true;
            }
            else
            {
                throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedCertificateError);
            }
        }

        /// <summary>
        /// Writes each chunk to the flash property in order, and each must be answered with
        /// RequestNextData before the next is sent; the first other status fails with
        /// FailedChunkError.
        /// </summary>
        private async Task WriteChuncks()
        {
            DFUFlashWrt flashWriteProperty = await GetProperty<DFUFlashWrt>(dfuPlatform);

            int totalNbOfchuncksBytesToWrite = 0;
            foreach (var chunk in firmwareUpdateData.FirmwareChunks)
            {
                totalNbOfchuncksBytesToWrite += chunk.ChunkDataLength;
            }

            var nbOfBytesWritten = 0;
            var nbOfChunksWritten = 0;

            foreach (var chunk in firmwareUpdateData.FirmwareChunks)
            {
                int statusValue;

                if (simulationMode)
                {
                    await Task.Delay(100);

                    totalNbOfBytesWritten += chunk.ChunkDataLength;

                    statusValue = DFUNotifyResponseStatusRequestNextData;

                    if (dfuDevice == null || dfuDevice.State != BLEDeviceState.Connected)
                    {
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                    }
                    else
                    if (simulatedError == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedChunkError)
                    {
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedChunkError);
                    }
                }
                else
                {
                    statusValue = await WriteDataToProperty(flashWriteProperty, chunk.Data);
                }

                if (statusValue == DFUNotifyResponseStatusRequestNextData)
                {
                    nbOfBytesWritten += chunk.ChunkDataLength;
                    nbOfChunksWritten++;
                    // Example: with 3 chunks, this reports step 2 of 4 after the first chunk and
                    // step 4 of 4 after the last.
                    progressHelper.UpdateWritingPhaseProgress(nbOfChunksWritten + 1, firmwareUpdateData.FirmwareChunks.Count + 1, totalNbOfBytesWritten, totalNbOfBytesToWrite);
                }
                else
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedChunkError);
                }
            }
        }

        /// <summary>
        /// Writes a one-byte command; when discovery has not run or cleanup has cleared the
        /// property, it does nothing without raising an error.
        /// </summary>
        private async Task WriteCommand(byte command)
        {
            if (dfuPlatformCommandProperty != null)
            {
                await dfuPlatformCommandProperty.Write(new[] { command });
            }
        }

        /// <summary>
        /// Accepts only six-byte DFU status messages. AllChecksPassed marks success, while any
        /// other status still wakes UpdateCompleted so it can fail without waiting out the full
        /// timeout.
        /// </summary>
        private void PlatformNotifyPropertyOnPropertyChangedUpdateCompleted(IHIProperty property)
        {
            var hiResponseDataValue = property.Data;

            if (hiResponseDataValue != null && hiResponseDataValue.Length >= DFUNotifyResponseLength &&
                hiResponseDataValue.Length == DFUNotifyResponseDFUStatusLength &&
                hiResponseDataValue[DFUNotifyResponseTypeOffset] == DFUNotifyResponseTypeDFUStatus)
            {
                switch (hiResponseDataValue[DFUNotifyResponseStatusOffset])
                {
                    case DFUNotifyResponseStatusAllChecksPassed:
                        // Update complete
                        updateCompletedSucceeded = true;
                        break;
                }
                // Signal it received a response even if it is unexpected
                UpdateCompletedMRE.Set();
            }
        }

        /// <summary>
        /// Sends UpdateComplete and waits up to 40 seconds for a status reply. A 2-second timer
        /// advances completing progress and re-arms while the DFU device is connected; a disconnect
        /// ends the wait early.
        /// </summary>
        private async Task UpdateCompleted()
        {
            var completingUpdateTimer = new Common.Timer(TimeSpan.FromSeconds(2.0));
            int nbOfTimerTicks = 0;

            completingUpdateTimer.timerExpired += (object sender, EventArgs e) =>
             {
                 nbOfTimerTicks++;

                 progressHelper.UpdateCompletingPhaseProgress();

                 // Simulation: after 8 ticks, about 16 seconds, the update is treated as verified.
                 if (simulationMode && nbOfTimerTicks >= 8)
                 {
                     updateCompletedSucceeded = true;
                     UpdateCompletedMRE.Set();
                     return;
                 }

                 if (dfuDevice != null && dfuDevice.State == BLEDeviceState.Connected)
                 {
                     completingUpdateTimer.Restart();
                 }
                 else
                 {
                     // The hearing instrument has disconnected. Stop waiting
                     UpdateCompletedMRE.Set();
                 }
             };

            completingUpdateTimer.StartTimer();

            // The handler is attached and the flag and event are cleared before the command is
            // sent, so a reply that arrives right after the write is not lost.
            dfuPlatformNotifyProperty.OnPropertyChanged += PlatformNotifyPropertyOnPropertyChangedUpdateCompleted;
            updateCompletedSucceeded = false;

            UpdateCompletedMRE.Reset();

            if (simulationMode)
            {
                if (simulatedError == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUpdateCompleteError)
                {
                    dfuPlatformNotifyProperty.OnPropertyChanged -= PlatformNotifyPropertyOnPropertyChangedUpdateCompleted;
                    completingUpdateTimer.StopTimer();
                    completingUpdateTimer = null;

                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUpdateCompleteError);
                }
            }
            else
            {
                try
                {
                    // Complete
                    await WriteCommand(DFUCommandUpdateComplete);
                }
                catch (BLEDeviceException)
                {
                    // Each exit path here removes the handler and stops the timer, so no later
                    // notification or tick touches this update's state.
                    dfuPlatformNotifyProperty.OnPropertyChanged -= PlatformNotifyPropertyOnPropertyChangedUpdateCompleted;
                    completingUpdateTimer.StopTimer();
                    completingUpdateTimer = null;

                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                }
            }

            await Task.Run(() => UpdateCompletedMRE.WaitOne(40000));

            dfuPlatformNotifyProperty.OnPropertyChanged -= PlatformNotifyPropertyOnPropertyChangedUpdateCompleted;
            completingUpdateTimer.StopTimer();
            completingUpdateTimer = null;

            // Without AllChecksPassed, a lost device is reported as a disconnect and a device that
            // is still connected as a failed verification.
            if (!updateCompletedSucceeded)
            {
                if (dfuDevice == null || dfuDevice.State != BLEDeviceState.Connected)
                {
                    // Timeout
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                }
                else
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUpdateCompleteError);
                }
            }
        }

        /// <summary>
        /// Sends Restart and ignores BLE errors, since the instrument drops the link as it reboots.
        /// Recovery and error paths pass false so the rebooting progress is left alone.
        /// </summary>
        private async Task RebootHearingInstrument(bool updateProgress = true)
        {
            // Reboot
            if (updateProgress)
            {
                progressHelper.UpdateRebootingPhaseProgress(0);
            }

            try
            {
                await WriteCommand(DFUCommandRestart);
            }
            catch (BLEDeviceException) { }

            // Hearing instrument will disconnect after reboot
        }

        /// <summary>
        /// Used when recovering an update interrupted in DFU mode. It connects and bonds to the DFU
        /// device, restarts it, waits 15 seconds, and then enters DFU mode again as the main path
        /// does, leaving dfuDevice set for the steps that follow.
        /// </summary>
        private async Task RebootHearingInstrumentInDFUMode()
        {
            await ConnectDFUDevice();
            await CreateAndConnectDFUPlatform();
            await ObtainTrustedBond();
            await DiscoverDFUPlatform();
            await RebootHearingInstrument(false);
            // The firmware data is kept because the caller still writes it after this reboot.
            DisconnectAndCleanup(cleanupFirmwareUpdateData: false);
            // Cleared so that the restart is not repeated within this update.
            needsRebootInDFUMode = false;

            // Give the hearing instrument 15 seconds to reboot
            await Task.Delay(15000);

            if (hearingInstrument.State == HearingInstrumentState.Connecting)
            {
                await GetFirmwareUpdateHIModeAsync(hearingInstrument.Info.HIID);
            }

            if (hearingInstrument.State == HearingInstrumentState.Connected)
            {
                IHIPlatformBinding hiPlatformBinding = _connectionManager.GetHIPlatformBindingForHI(hearingInstrument);
                if (hiPlatformBinding == null || hiPlatformBinding.HIPlatform == null)
                {
                    throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedUnexpectedError);
                }

                await StartDFUMode(hiPlatformBinding.HIPlatform);

                await FindDFUDevice(true);
            }
            else
            {
                await FindDFUDevice(false);
            }
        }

        /// <summary>
        /// Disconnects the DFU platform and drops the per-update BLE objects; the firmware data is
        /// dropped too unless the caller keeps it.
        /// </summary>
        private void DisconnectAndCleanup(bool cleanupFirmwareUpdateData = true)
        {
            if (dfuPlatform != null)
            {
                _platformDeviceManager.Disconnect(dfuPlatform);
            }
            if (cleanupFirmwareUpdateData)
            {
                firmwareUpdateData = null;
            }
            dfuPlatform = null;
            dfuDevice = null;
            dfuPlatformNotifyProperty = null;
            dfuPlatformCommandProperty = null;
        }

        /// <summary>
        /// Watches the instrument after the final restart. Reaching Connecting or Connected shows
        /// it has left DFU mode, Connected also wakes WaitForHIConnected, and ConnectingProgress
        /// changes feed the rebooting progress.
        /// </summary>
        private void HearingInstrumentOnPropertyChangedWaitForHIConnected(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.State))
            {
                if (hearingInstrument.State == HearingInstrumentState.Connecting || hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    // The instrument has restarted after firmware update. Update isInDFUMode to false
                    IsInDFUMode = false;

                    if (hearingInstrument.State == HearingInstrumentState.Connected)
                    {
                        // When connected, the connection progress is 100, so update it also
                        progressHelper.UpdateRebootingPhaseProgress(hearingInstrument.ConnectingProgress);

                        WaitForHIConnectedMRE.Set();
                    }
                }
            }
            else if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.ConnectingProgress))
            {
                // Update connecting progress
                progressHelper.UpdateRebootingPhaseProgress(hearingInstrument.ConnectingProgress);
            }
        }

        /// <summary>
        /// Error-path variant: it signals only on Connected and reports no progress.
        /// </summary>
        private void HearingInstrumentOnPropertyChangedWaitForHIConnectedException(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.State))
            {
                if (hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    WaitForHIConnectedMRE.Set();
                }
            }
        }

        /// <summary>
        /// Drops and reopens the normal-mode BLE link after the given pause; nothing happens when
        /// the instrument has no platform binding or device.
        /// </summary>
        private async Task ReconnectWithDelay(TimeSpan delay)
        {
            IHIPlatformBinding hiPlatformBinding = _connectionManager.GetHIPlatformBindingForHI(hearingInstrument);
            IBLEDevice device = hiPlatformBinding?.HIPlatform?.Device;

            if (device != null)
            {
                await device.Disconnect();
                await Task.Delay(delay);
                await device.Connect();
            }
        }

        /// <summary>
        /// Waits for the instrument to return in normal mode: up to 30 seconds for Connected, and
        /// another 30 if it is still Connecting, so at most about 60 seconds.
        /// </summary>
        private async Task WaitForHIConnected()
        {
            await ReconnectWithDelay(TimeSpan.FromSeconds(1.5));

            if (hearingInstrument.State != HearingInstrumentState.Connected)
            {
                // Wait for connection to hearing instrument
                hearingInstrument.PropertyChanged += HearingInstrumentOnPropertyChangedWaitForHIConnected;

                WaitForHIConnectedMRE.Reset();
                await Task.Run(() => WaitForHIConnectedMRE.WaitOne(30000)); // Wait for connected state to be signalled (take timeout of 30 seconds as maximum)

                // If the first wait already set the event, this second WaitOne returns at once,
                // because a ManualResetEvent stays set.
                if (hearingInstrument.State == HearingInstrumentState.Connecting)
                {
                    // Wait for connected. Timeout of 30 seconds
                    await Task.Run(() => WaitForHIConnectedMRE.WaitOne(30000));
                }

                hearingInstrument.PropertyChanged -= HearingInstrumentOnPropertyChangedWaitForHIConnected;

                if (hearingInstrument.State != HearingInstrumentState.Connected)
                {
                    // If the instrument never reached Connecting, IsInDFUMode is still true, and
                    // that is reported as a reboot failure; otherwise it was seen Connecting or
                    // Connected but is not connected now.
                    if (IsInDFUMode)
                    {
                        // Timeout
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedRebootError);
                    }
                    else
                    {
                        throw CreateFirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected);
                    }
                }
            }
            else
            {
                // The instrument has restarted after firmware update. Update isInDFUMode to false
                IsInDFUMode = false;

                // When connected, the connection progress is 100, so update it also
                progressHelper.UpdateRebootingPhaseProgress(hearingInstrument.ConnectingProgress);
            }
        }

        /// <summary>
        /// Maps the exception to an idle status, tries to bring the instrument back to normal mode,
        /// cleans up, clears the recovery record, returns to Idle and rethrows. The reconnection
        /// wait runs only for a FirmwareUpdateException raised after the Initialising phase.
        /// </summary>
        private async Task ApplyFirmwareUpdateHandleException(Exception exception)
        {
            // Handle the exception
            if (exception is ArgumentNullException || exception is ArgumentException)
            {
                FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedWrongArgument;
            }
            else if (exception is InvalidOperationException)
            {
                FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidOperation;
            }
            else if (exception is InvalidStateException)
            {
                FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedInvalidState;
            }
            else if (exception is FirmwareUpdateException)
            {
                FirmwareUpdateIdleStatus = (exception as FirmwareUpdateException).IdleStatus;
                // Disconnect-style failures are reported as FailedBluetoothOff when the BLE
                // adapter is no longer on.
                if (FirmwareUpdateIdleStatus == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHIDisconnected || FirmwareUpdateIdleStatus == FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedHINotFoundInDFUMode)
                {
                    // The connection may have been lost because Bluetooth has been turned off
                    if (_bleManager.State != BLEState.On) 
                    {
                        FirmwareUpdateIdleStatus = FirmwareUpdateManagerFirmwareUpdateIdleStatus.FailedBluetoothOff;
                    }
                }
            }

            var firmwareUpdateProgress = progressHelper.FirmwareUpdateProgress;
            if (exception is FirmwareUpdateException && firmwareUpdateProgress.Phase != FirmwareUpdateManagerFirmwareUpdatePhase.Initialising)
            {
                // Restart runs before DisconnectAndCleanup so that the command property still
                // exists; if discovery never ran, WriteCommand sends nothing.
                if (IsInDFUMode)
                {
                    // Reboot the hearing instrument to normal mode
                    await RebootHearingInstrument(false);
                }

                // Wait for the hearing instrument to reconnect in normal mode
                hearingInstrument.PropertyChanged += HearingInstrumentOnPropertyChangedWaitForHIConnectedException;

                WaitForHIConnectedMRE.Reset();

                // Waits up to 10 seconds for Connected, plus 30 more if the instrument is still
                // Connecting; being Connecting already shows it has left DFU mode.
                await Task.Run(() => WaitForHIConnectedMRE.WaitOne(10000));

                if (hearingInstrument.State == HearingInstrumentState.Connecting)
                {
                    IsInDFUMode = false;

                    // Wait for connected
                    await Task.Run(() => WaitForHIConnectedMRE.WaitOne(30000));
                }

                if (hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    IsInDFUMode = false;
                }

                hearingInstrument.PropertyChanged -= HearingInstrumentOnPropertyChangedWaitForHIConnectedException;
            }

            // Cleanup
            DisconnectAndCleanup();
            // The record is cleared on failure as well, so a failed update does not leave the
            // manager awaiting recovery.
            ResetFirmwareUpdateRecoveryInfo();

            // Set state to Idle
            progressHelper.SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase.Idle, false);
            FirmwareUpdateManagerState = FirmwareUpdateManagerState.Idle;

            if (exception is FirmwareUpdateException)
            {
                FirmwareUpdateException firmwareUpdateException = exception as FirmwareUpdateException;

                // When the instrument is no longer in DFU mode, the exception is rebuilt with the
                // same status and progress but with false as its third argument, the position
                // where CreateFirmwareUpdateException passes CriticalChangesMade.
                if (!simulationMode && firmwareUpdateException.RollbackRequired && !IsInDFUMode)
                {
                    // No rollback required when the hearing instrument is no longer in DFU mode
                    exception = new FirmwareUpdateException(firmwareUpdateException.IdleStatus, firmwareUpdateException.FailedWithProgress, false);
                }
            }

            throw exception;
        }
        /// <summary>
        /// Part of IManager; neither shutdown nor readiness requires any action here.
        /// </summary>
        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }
    }
}
