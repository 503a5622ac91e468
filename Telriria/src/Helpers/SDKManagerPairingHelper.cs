/*
 * Drives a hearing system from first discovery to a live connection through the SDK. A phone-level
 * manufacturer scan picks the brand, and the device's MFi state then decides the next step: pair
 * directly, wait for the user, or scan for hearing aids and pair the one chosen. After pairing, it
 * connects and saves the device's details. Progress is reported through one State property, raised
 * on the UI thread, plus pairing and discovery events. A 30 s timer bounds the manufacturer scan
 * and a 20 s timer can bound a connect; the Reset methods detach every handler they attached, and
 * ForgetPairingAsync clears the stored device data.
 */
using Telriria.LogTracker;
using Telriria.LogTracker.Entities.Dwh;
using SdkManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
namespace Telriria.Helpers
{
    public class SDKManagerPairingHelper
    {        
        #region Properties

        /// <summary>
        /// Lazy singleton: the constructor runs on the first Instance read, so the firmware check
        /// and the forgotten-device subscription happen then; Lazy's default mode lets only one
        /// thread build it.
        /// </summary>
        private static readonly Lazy<SDKManagerPairingHelper> lazy =
        new Lazy<SDKManagerPairingHelper>(() => new SDKManagerPairingHelper());

        /// <summary>
        /// Guards only the creation and teardown of the connection timer, which can race between
        /// its Elapsed thread and callers.
        /// </summary>
        private static object Lock = new object();

        public static SDKManagerPairingHelper Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// These three hold the SDK objects whose events this helper is subscribed to; null means
        /// not subscribed, and each Reset method detaches the handlers before nulling the field.
        /// </summary>
        private ManufacturerScanner ManufacturerScanner;
        private IHearingDeviceScanner HearingAidScanner;
        private IDevicePairer HearingAidPairer;

        private SDKManagerPairingHelperState _State;
        private System.Timers.Timer _ScannerTimer;
        private System.Timers.Timer _ConnectionTimer;
        /// <summary>
        /// Recorded when the manufacturer is selected, and read later during hearing-aid discovery
        /// to decide which selection result to log for an Unavailable device.
        /// </summary>
        private MfiState LastMFiStateKnown;
        /// <summary>
        /// Set when pairing completes and cleared at the next full Connected, so a pairing is
        /// logged once, together with the first connection after it; forgetting the device clears
        /// it too.
        /// </summary>
        bool shouldLogPairing = false;

        /// <summary>
        /// True only when the paired device exposes Info and reports a HearingAidType other than
        /// None; it gates saving the form factor on connect.
        /// </summary>
        public static bool IsFormFactorCurrentlyAvailable()
        {
            if (SdkManager.SDKManager.Instance.PairedDevice?.Info == null)
            {
                return false;
            }

            return SdkManager.SDKManager.Instance.PairedDevice.Info.HearingAidType != HearingAidType.None;
        }

        /// <summary>
        /// A FittingDate equal to default(DateTime) is treated as "no date", so nothing is saved
        /// for it.
        /// </summary>
        public static bool IsFittingDateCurrentlyAvailable()
        {
            if (SdkManager.SDKManager.Instance.PairedDevice?.Usage == null)
            {
                return false;
            }

            return SdkManager.SDKManager.Instance.PairedDevice.Usage.FittingDate != default(DateTime);
        }

        #endregion

        #region Methods

        public ObservableCollection<IHearingSystem> HearingInstruments { get; set; }
        /// <summary>
        /// Setting the current value again is ignored, so listeners only see real changes. The
        /// setter runs on timer, SDK and UI threads, and the handler is always raised through
        /// UiThreadRunner. The closure reads _State when it runs, so it reports the value current
        /// at that moment.
        /// </summary>
        public SDKManagerPairingHelperState State 
        {
            get 
            { 
                return _State; 
            }
            set
            {
                if (_State == value)
                {
                    return;
                }
                _State = value;
                UiThreadRunner.Run(() =>
                {
                    HelperStateChanged?.Invoke(_State);
                });
            }
        }

        public event Action<SDKManagerPairingHelperState> HelperStateChanged;
        public event Action<PairingState> HelperPairingStateChanged;
        public event Action<IHearingSystem> HearingAidFound;
        public event Action<IHearingSystem> HearingAidLost;

        /// <summary>
        /// Lets NotMfi be logged at most once per hearing-aid scan for an Unavailable device;
        /// ResetHearingAidsScanner sets it back to true.
        /// </summary>
        private bool ShouldLogUndecided = true;

        /// <summary>
        /// The starting state is HearingSystemUnusable when the firmware helper already marks the
        /// device unusable, otherwise Idle.
        /// </summary>
        SDKManagerPairingHelper()
        {
            HearingInstruments = new ObservableCollection<IHearingSystem>();

            if (FirmwareUpdateHelper.Instance.IsUnusable)
            {
                State = SDKManagerPairingHelperState.HearingSystemUnusable;
            }
            else
            {
                State = SDKManagerPairingHelperState.Idle;
            }

            // State is set before ResetPairingFlow because the reset never touches State, so
            // listeners see the forgotten state and not a later overwrite.
            SDKManager.Instance.OnPairedDeviceForgotten += () =>
            {
                this.Log("OnPairedDeviceForgotten");
                // We can't use the Banner, since the HearingDevice in IHearingAid? can't be used at this point
                // and the banner needs this
                State = SDKManagerPairingHelperState.HearingSystemPairingForgotten;                
                ResetPairingFlow();
            };
        }

        /// <summary>
        /// Derived each read: None when there is no scanner or the MFi configuration is None;
        /// PairedAndConnected when at least one MFi-connected device is listed; otherwise
        /// PairedNotConnected.
        /// </summary>
        public MfiPairingState MfiPairingState
        {
            get
            {
                if (SDKManager.Instance?.ManufacturerScanner == null)
                {
                    return MfiPairingState.None;
                }

                if (SDKManager.Instance.ManufacturerScanner.MfiConfiguration == MfiPairingConfiguration.None)
                {
                    return MfiPairingState.None;
                }

                var mfiConnected = SDKManager.Instance.ManufacturerScanner.MfiConnectedDevices;

                if (mfiConnected?.Any() == true)
                {
                    return MfiPairingState.PairedAndConnected;
                }
                else
                {
                    return MfiPairingState.PairedNotConnected;
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Handlers are detached before Stop, so events raised by the stopping scanner no longer
        /// reach this helper.
        /// </summary>
        private void ResetManufacturerScanner()
        {
            this.Log();

            if (ManufacturerScanner != null)
            {
                ManufacturerScanner.OnDeviceDiscovered -= ManufacturerScanner_OnDeviceDiscovered;
                ManufacturerScanner.OnStartScanning -= ManufacturerScanner_OnStartScanning;
                ManufacturerScanner.OnStoppedScanning -= ManufacturerScanner_OnStoppedScanning;
                ManufacturerScanner.Stop();
                ManufacturerScanner = null;
            }            
        }

        private void ResetHearingAidsScanner()
        {
            if (HearingAidScanner != null)
            {
                HearingAidScanner.OnHearingSystemDiscovered -= HearingAidScanner_OnHearingSystemDiscovered;
                HearingAidScanner.OnHearingSystemDisappeared -= HearingAidScanner_OnHearingSystemDisappeared;
                HearingAidScanner.Stop();
                HearingAidScanner = null;
            }

            ShouldLogUndecided = true;
        }

        /// <summary>
        /// Tears down scanning, the scan timeout and any pairing in progress. It leaves State and
        /// the connection timer untouched; callers set State themselves.
        /// </summary>
        private void ResetPairingFlow()
        {
            this.Log();
            ResetManufacturerScanner();
            ResetScannerTimer();
            ResetHearingAidsScanner();

            // Additional reset for aborting pairing.
            if (HearingAidPairer != null)
            {
                HearingAidPairer.OnPairingStateChanged -= DevicePairer_OnPairingStateChanged;
                HearingAidPairer.AbortPairing();
                HearingAidPairer = null;
            }
        }

        #endregion
        #region ScannerTimer
        /// <summary>
        /// Runs on a thread-pool thread 30 s after scanning started. If a device got paired
        /// meanwhile, the scan is torn down quietly; otherwise it is reported as a timeout.
        /// </summary>
        void ScannerTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.Log();
            
            if(SDKManager.Instance.PairedDevice != null) 
            {
                this.Log("We have a paired device. Reset and Skip timeout notification");
                ResetManufacturerScanner();
                ResetHearingAidsScanner();
                ResetScannerTimer();
            }
            else
            {
                ScannerTimerDidTimeout();
                Connection.LogSDKSelection(SDKSelectionType.timeout);
            }
        }

        /// <summary>
        /// Reading this property when the field is null builds a one-shot 30 s timer and, through
        /// Enabled = true, starts its countdown. ResetScannerTimer discards it by nulling the
        /// field.
        /// </summary>
        System.Timers.Timer ScannerTimer
        {
            get
            {
                if (_ScannerTimer == null)
                {
                    _ScannerTimer = new System.Timers.Timer();
                    _ScannerTimer.Interval = 30000;
                    _ScannerTimer.Enabled = true;
                    _ScannerTimer.AutoReset = false;
                    _ScannerTimer.Elapsed += this.ScannerTimer_Elapsed;
                }
                return _ScannerTimer;
            }
        }

        /// <summary>
        /// Stops every scan before publishing ManufacturerScanningTimedOut, so no late discovery
        /// can override the timeout state.
        /// </summary>
        void ScannerTimerDidTimeout()
        {
            this.Log("ManufacturerScannerTimer >> ManufacturerScannerDidTimeout");
            ResetManufacturerScanner();
            ResetScannerTimer();
            ResetHearingAidsScanner();
            State = SDKManagerPairingHelperState.ManufacturerScanningTimedOut;
        }
        #endregion
        #region ConnectionTimer

        /// <summary>
        /// Fires when a Connect started with useTimeout gets neither Connected nor Failed within 20
        /// s: the attempt is aborted and reported as failed to both logs.
        /// </summary>
        void ConnectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.Log();
            ResetConnectionTimer();
            SDKManager.Instance.PairedDevice?.AbortConnection();
            State = SDKManagerPairingHelperState.HearingSystemConnectionFailed;
           
            Connection.LogConnectionFailure();
            Telriria.LogTracker.Entities.Cloud.Connection.LogConnectionFailure();
        }

        /// <summary>
        /// Built inside Lock as a one-shot 20 s timer, already enabled; Connect calls Start on it
        /// only when useTimeout is true.
        /// </summary>
        System.Timers.Timer ConnectionTimer
        {
            get
            {
                if (_ConnectionTimer == null)
                {
                    lock (Lock)
                    {
                        _ConnectionTimer = new System.Timers.Timer();
                        _ConnectionTimer.Interval = 20000;
                        _ConnectionTimer.Enabled = true;
                        _ConnectionTimer.AutoReset = false;
                        _ConnectionTimer.Elapsed += this.ConnectionTimer_Elapsed;
                    }
                }
                return _ConnectionTimer;
            }
        }

        /// <summary>
        /// Checks the field and not the property, because reading ConnectionTimer would build and
        /// start a new timer.
        /// </summary>
        void ResetConnectionTimer()
        {
            // The Timer is not initialised, no need to proceed
            if (_ConnectionTimer == null)
            {
                return;
            }

            lock (Lock)
            {
                this.Log();
                ConnectionTimer.Elapsed -= this.ConnectionTimer_Elapsed;
                ConnectionTimer.Stop();
                _ConnectionTimer = null;
            }
        }

        #endregion
        #region Smart Phone Manufacturer

        /// <summary>
        /// Should be called intentionally by the user, either after the Pairing Completed flow
        /// completes pairing.
        /// </summary>
        public void StopPairingProcess(bool PairingSuccess)
        {
            // On success State is left as it is, so the connected state reached by the pairing
            // stays visible; only a failed or cancelled flow goes back to Idle.
            this.Log();
            ResetPairingFlow();
            if (!PairingSuccess)
            {
                State = SDKManagerPairingHelperState.Idle;
            }            
        }

        /// <summary>
        /// Same teardown as StopPairingProcess, but State is kept so the screen can stay on its
        /// current state until the scan restarts.
        /// </summary>
        public void PrepareForRestartScanForManufacturer()
        {
            this.Log();
            ResetPairingFlow();
        }

        /// <summary>
        /// async void, so callers cannot await it and see the outcome only through State. An MFi
        /// device that is already connected ends the flow at once; otherwise the state is waiting
        /// while it polls for up to 20 s.
        /// </summary>
        public async void StartScanForMfiConnectedDevices()
        {
            var mfiConnected = SDKManager.Instance.ManufacturerScanner.MfiConnectedDevices;

            if (mfiConnected?.Any() == true)
            {
                State = SDKManagerPairingHelperState.HearingSystemPairingMfiConnected;
                Connection.LogSDKSelection(SDKSelectionType.MfiPairedAndConnected);
                return;
            }

            State = SDKManagerPairingHelperState.HearingSystemPairingWaitingForMfi;

            var status = await WaitForMfiConnectedDevices(20000);

            if (status)
            {
                State = SDKManagerPairingHelperState.HearingSystemPairingMfiConnected;
            }
            else
            {
                State = SDKManagerPairingHelperState.HearingSystemPairingMfiNotConnected;
            }
        }

        /// <summary>
        /// Polls rather than awaits an event: checks once, then every step ms until timeout ms of
        /// wall-clock time have passed, then checks one final time. With 20000/1000 that is the
        /// first check, about 20 looped checks and the final one.
        /// </summary>
        private async Task<bool> WaitForMfiConnectedDevices(
            int timeout = 20000,
            int step = 1000)
        {
            var manufacturerScanner = SDKManager.Instance.ManufacturerScanner;

            var mfiConnected = manufacturerScanner.MfiConnectedDevices;
            if (mfiConnected?.Any() == true)
            {
                return true;
            }

            DateTime start = DateTime.Now;

            while ((DateTime.Now - start).TotalMilliseconds < timeout)
            {
                await Task.Delay(step);

                var loopMfiConnected = manufacturerScanner.MfiConnectedDevices;
                if (loopMfiConnected?.Any() == true)
                {
                    return true;
                }
            }

            var finalMfiConnected = manufacturerScanner.MfiConnectedDevices;
            return finalMfiConnected?.Any() == true;
        }

        /// <summary>
        /// Starts the flow from scratch. If the OS already lists an MFi-connected device, the first
        /// one goes straight to the discovery handler and no BLE scan or timeout starts.
        /// </summary>
        public void StartScanForManufacturer()
        {
            this.Log();
            
            Connection.LogSDKSelection(SDKSelectionType.start);
            ResetPairingFlow();

            ManufacturerScanner = SDKManager.Instance.ManufacturerScanner;

            var mfiConnected = ManufacturerScanner.MfiConnectedDevices;
            if (mfiConnected?.Any() == true)
            {
                var first = mfiConnected.First();
                ManufacturerScanner_OnDeviceDiscovered(first.Manufacturer, first);
                return;
            }

            // Removing before adding keeps exactly one subscription per event even if an earlier
            // run left one attached.
            ManufacturerScanner.OnDeviceDiscovered -= ManufacturerScanner_OnDeviceDiscovered;
            ManufacturerScanner.OnDeviceDiscovered += ManufacturerScanner_OnDeviceDiscovered;
            ManufacturerScanner.OnStartScanning -= ManufacturerScanner_OnStartScanning;
            ManufacturerScanner.OnStartScanning += ManufacturerScanner_OnStartScanning;
            ManufacturerScanner.OnStoppedScanning -= ManufacturerScanner_OnStoppedScanning;
            ManufacturerScanner.OnStoppedScanning += ManufacturerScanner_OnStoppedScanning;
            
            Connection.LogSDKSelection(SDKSelectionType.MfiNone);
            Connection.LogSDKSelection(SDKSelectionType.start_ble_scanning);

            // 2. Scanner finds it one, and starts searching SDK manager with Manufacturer
            ManufacturerScanner.Start(true);
        }
        #endregion

        #region MFI Scanner Methods
        /// <summary>
        /// async void scanner callback. The selection is awaited before branching because
        /// StartPairing and StartScanForHearingAids read SDKManager.Instance.Manufacturer.
        /// NotPaired only changes state; Paired pairs at once; None and Unavailable go on to a
        /// hearing-aid scan.
        /// </summary>
        async void ManufacturerScanner_OnDeviceDiscovered(Manufacturer manufacturer, BleDevice bleDevice)
        {
            this.Log("ManufacturerScanner.OnDeviceDiscovered");
            this.Log(manufacturer.Name.ToString() + " " + bleDevice.Name);
            // Stopped at the first hit so no second manufacturer is handled while the selection is
            // awaited.
            ManufacturerScanner.Stop();

            await SDKManager.Instance.SelectManufacturer(manufacturer);

            LastMFiStateKnown = bleDevice.MfiState;

            switch (bleDevice.MfiState)
            {
                case MfiState.NotPaired:
                    State = SDKManagerPairingHelperState.ManufacturerSelectedMFiNotPaired;
                    Connection.LogSDKSelection(SDKSelectionType.MfiNotPaired);
                    break;

                case MfiState.Paired:
                    State = SDKManagerPairingHelperState.ManufacturerSelectedMFiPaired;

                    var mfiConnected = SDKManager.Instance.ManufacturerScanner.MfiConnectedDevices;
                    if (mfiConnected?.Any() == true)
                    {
                        Connection.LogSDKSelection(SDKSelectionType.MfiPairedAndConnected);
                    }
                    else
                    {
                        Connection.LogSDKSelection(SDKSelectionType.MfiPairedNotConnected);
                    }
                    // Null asks the pairer to pair without a device picked from the hearing-aid
                    // list.
                    StartPairing(null);
                    break;

                case MfiState.None:
                case MfiState.Unavailable:
                    State = SDKManagerPairingHelperState.ManufacturerSelectedNotMFi;
                    
                    StartScanForHearingAids();
                    // NotMfi is logged here only for None; for Unavailable it is decided later,
                    // when hearing-aid discovery shows whether the device is MFi.
                    if (bleDevice.MfiState == MfiState.None)
                    {
                        Connection.LogSDKSelection(SDKSelectionType.NotMfi);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each scan start sets a fresh 30 s deadline; detaching before attaching avoids a double
        /// Elapsed handler on the same timer.
        /// </summary>
        void ManufacturerScanner_OnStartScanning()
        {
            this.Log("ManufacturerScanner.OnStartScanning");            
            State = SDKManagerPairingHelperState.ManufacturerScanningStarted;
            ScannerTimer.Interval = 30000;
            ScannerTimer.Elapsed -= this.ScannerTimer_Elapsed;
            ScannerTimer.Elapsed += this.ScannerTimer_Elapsed;
            ScannerTimer.Start();
        }

        void ManufacturerScanner_OnStoppedScanning()
        {
            this.Log("ManufacturerScanner.OnStoppedScanning");
            this.Log("ManufacturerScannerTimeout Stop requested");
            State = SDKManagerPairingHelperState.ManufacturerScanningStopped;
        }

        /// <summary>
        /// Nulling the field makes the next ScannerTimer read build a new timer instead of
        /// restarting this one.
        /// </summary>
        void ResetScannerTimer()
        {            
            this.Log("ResetManufacturerScannerTimer");
            ScannerTimer.Elapsed -= this.ScannerTimer_Elapsed;
            ScannerTimer.Stop();
            _ScannerTimer = null;
        }

        #endregion

        #region HearingAidScanner

        /// <summary>
        /// Keeps a scanner that already exists and only takes one from the selected manufacturer
        /// when there is none. The list is cleared before Start, so it only holds results of this
        /// scan.
        /// </summary>
        public void StartScanForHearingAids()
        {
            this.Log("*** StartScanForHearingAids");

            if (HearingAidScanner == null)
            {
                var manufacturer = SDKManager.Instance.Manufacturer;
                HearingAidScanner = manufacturer.DeviceScanner;
            }
            
            HearingAidScanner.OnHearingSystemDiscovered -= HearingAidScanner_OnHearingSystemDiscovered;
            HearingAidScanner.OnHearingSystemDiscovered += HearingAidScanner_OnHearingSystemDiscovered;
            HearingAidScanner.OnHearingSystemDisappeared -= HearingAidScanner_OnHearingSystemDisappeared;
            HearingAidScanner.OnHearingSystemDisappeared += HearingAidScanner_OnHearingSystemDisappeared;
            HearingInstruments.Clear();
            HearingAidScanner.Start();            
            State = SDKManagerPairingHelperState.HearingSystemScanStarted;
        }

        /// <summary>
        /// The first hit cancels the 30 s manufacturer timeout. MFi systems are never listed: while
        /// the list is still empty, one switches the flow to MFi-not-paired and tears scanning
        /// down. Others are added or replaced on the UI thread.
        /// </summary>
        void HearingAidScanner_OnHearingSystemDiscovered(IHearingSystem hearingAid)
        {
            this.Log("*** HearingAidFound " + hearingAid.BluetoothName);
            ResetScannerTimer();
            
            if (hearingAid.IsMfi)
            {
                // True only when the list exists and is empty; once any non-MFi system is listed,
                // a later MFi hit is just ignored.
                if(HearingInstruments?.Any() == false)
                {
                    State = SDKManagerPairingHelperState.ManufacturerSelectedMFiNotPaired;

                    // For Unavailable, this is where the MFi-not-paired selection is logged.
                    if (LastMFiStateKnown == MfiState.Unavailable)
                    {
                        Connection.LogSDKSelection(SDKSelectionType.MfiNotPaired);
                    }
                    
                    ResetPairingFlow();
                }                
                return;
            }
            else
            {
                if (LastMFiStateKnown == MfiState.Unavailable &&
                    ShouldLogUndecided)
                {
                    ShouldLogUndecided = false;
                    Connection.LogSDKSelection(SDKSelectionType.NotMfi);
                }
            }

            UiThreadRunner.Run(() =>
            {
                // Both operands are typed as the interface, so == compares references. An entry is
                // replaced only when the scanner reports the same object again, and that raises a
                // Replace notification for bound views.
                var existing = HearingInstruments.FirstOrDefault(x => x == hearingAid);
                if (existing == null)
                {
                    HearingInstruments.Add(hearingAid);
                }
                else
                {
                    var index = HearingInstruments.IndexOf(existing);
                    HearingInstruments[index] = hearingAid;
                }
            });
            // Raised on the scanner's thread straight away, so handlers may run before the queued
            // list update.
            HearingAidFound?.Invoke(hearingAid);
        }

        /// <summary>
        /// Removal is queued on the UI thread like additions, keeping changes to the observable
        /// list on one thread.
        /// </summary>
        void HearingAidScanner_OnHearingSystemDisappeared(IHearingSystem hearingAid)
        {
            this.Log("*** HearingAidLost " + hearingAid.BluetoothName);
            UiThreadRunner.Run(() =>
            {
                var existing = HearingInstruments.FirstOrDefault(x => x == hearingAid);
                if (existing != null)
                {
                    HearingInstruments.Remove(hearingAid);
                }
            });
            HearingAidLost?.Invoke(hearingAid);
        }

        #endregion

        #region Smartphone Pairing
        /// <summary>
        /// Ends all scanning before pairing. The hearing-aid scanner is only stopped, not released,
        /// so its handlers stay attached until a Reset. Null is allowed and comes from the
        /// MFi-paired branch.
        /// </summary>
        public void StartPairing(IHearingSystem hearingAid)
        {
            ResetManufacturerScanner();
            ResetScannerTimer();            

            this.Log("*** StartPairing " + (hearingAid != null ? hearingAid.BluetoothName : null));

            if (HearingAidScanner != null)
            {
                HearingAidScanner.Stop();
                State = SDKManagerPairingHelperState.HearingSystemScanStopped;
            }

            HearingAidPairer = SDKManager.Instance.Manufacturer.DevicePairer;
            HearingAidPairer.OnPairingStateChanged -= DevicePairer_OnPairingStateChanged;
            HearingAidPairer.OnPairingStateChanged += DevicePairer_OnPairingStateChanged;

            // When the pairer is already pairing, Pair is not called again; the freshly attached
            // handler picks up the ongoing pairing.
            if (!HearingAidPairer.IsPairingInProcess)
            {
                State = SDKManagerPairingHelperState.HearingSystemPairingInProgress;
                HearingAidPairer.Pair(hearingAid);
            }            
            else 
            {
                this.State = SDKManagerPairingHelperState.HearingSystemPairingInProgress;
            }
        }        

        /// <summary>
        /// Raw SDK states are forwarded first, then mapped to helper states; states not listed
        /// leave State unchanged. On PairedCompleted, the connect is started without a timeout.
        /// </summary>
        void DevicePairer_OnPairingStateChanged(PairingState state)
        {
            this.Log($"SDKManagerPairingHelperState DevicePairer_OnPairingStateChanged: {state}");
            HelperPairingStateChanged?.Invoke(state);
            switch (state)
            {
                case PairingState.PairedCompleted:
                    State = SDKManagerPairingHelperState.HearingSystemPairingCompleted;
                    ConnectToPairedHearingSystem();
                    shouldLogPairing = true;
                    break;

                case PairingState.WaitingForDeviceBoot:
                    State = SDKManagerPairingHelperState.HearingSystemPairingWaitingForBoot;
                    break;

                case PairingState.InProcessing:
                    State = SDKManagerPairingHelperState.HearingSystemPairingInProgress;
                    break;

                case PairingState.Failed:
                    State = SDKManagerPairingHelperState.HearingSystemPairingFailed;
                    Connection.LogPairingFailure();
                    Telriria.LogTracker.Entities.Cloud.Connection.LogPairingFailure();
                    break;
                case PairingState.NeedsUpdate:
                    State = SDKManagerPairingHelperState.HearingSystemFailedFirmwareUnsupported;
                    Connection.LogPairingFailure();
                    Telriria.LogTracker.Entities.Cloud.Connection.LogPairingFailure();
                    break;
            }
        }

        /// <summary>
        /// Does nothing when the SDK has no paired device.
        /// </summary>
        public void ConnectToPairedHearingSystem(bool useTimeout = false)
        {
            this.Log($"ConnectToPairedHearingSystem useTimeout {useTimeout}");
            if (SDKManager.Instance.PairedDevice != null)
            {
                Connect(SDKManager.Instance.PairedDevice, useTimeout);
            }
        }

        /// <summary>
        /// Connected and ConnectedWhileCharging end here without calling Connect or starting a
        /// timer. Connecting only updates State and still calls Connect.
        /// </summary>
        void Connect(IHearingSystem hearingAid, bool useTimeout = false)
        {
            this.Log($"Connect useTimeout {useTimeout}"); 
            if (FirmwareUpdateHelper.Instance.IsUnusable)
            {
                State = SDKManagerPairingHelperState.HearingSystemUnusable;
                return;
            }

            hearingAid.OnConnectionStateChanged -= HearingAid_OnConnectionStateChanged;
            hearingAid.OnConnectionStateChanged += HearingAid_OnConnectionStateChanged;

            if (hearingAid.ConnectionState == ConnectionState.Connected)
            {
                State = SDKManagerPairingHelperState.HearingSystemConnected;
                return;
            }
            else if (hearingAid.ConnectionState == ConnectionState.ConnectedWhileCharging)
            {
                State = SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging;
                return;
            }
            else if (hearingAid.ConnectionState == ConnectionState.Connecting)
            {
                State = SDKManagerPairingHelperState.HearingSystemConnecting;
            }

            hearingAid.Connect();

            if (useTimeout)
            {
                ConnectionTimer.Start();
            }
        }

        /// <summary>
        /// False when nothing is paired; otherwise the SDK's own flag for the paired device.
        /// </summary>
        public bool IsConnectionInProgress()
        {
            if(SDKManager.Instance.PairedDevice == null)
            {
                return false;
            }
            
            return SDKManager.Instance.PairedDevice.IsConnectionInProgress;
        }

        void HearingAid_OnConnectionStateChanged(IHearingSystem hearingDevice, ConnectionState state)
        {
            this.Log($"OnConnectionStateChanged {hearingDevice.BluetoothName} Connection State: {state}");
            switch (state)
            {
                case ConnectionState.Connecting:
                    State = SDKManagerPairingHelperState.HearingSystemConnecting;
                    break;

                case ConnectionState.ConnectedLeft:
                    State = SDKManagerPairingHelperState.HearingSystemConnectedLeft;
                    break;

                case ConnectionState.ConnectedRight:
                    State = SDKManagerPairingHelperState.HearingSystemConnectedRight;
                    break;

                case ConnectionState.Connected:
                    // A Connected that follows ConnectedWhileCharging is skipped entirely: no
                    // timer reset, logging or saving, and State keeps its previous value.
                    if (LastConnectionState != ConnectionState.ConnectedWhileCharging)
                    {
                        ResetConnectionTimer();
                        State = SDKManagerPairingHelperState.HearingSystemConnected;

                        if (shouldLogPairing)
                        {
                            shouldLogPairing = false;
                            Connection.LogPairing();
                            Telriria.LogTracker.Entities.Cloud.Connection.LogPairing();
                        }
                        Connection.LogConnection();
                        Telriria.LogTracker.Entities.Cloud.Connection.LogConnection();

                        // Usage is logged and hourly sampling taken only when the device reports
                        // usage as enabled.
                        if (SDKManager.Instance.PairedDevice.Usage?.IsEnabled == true)
                        {
                            ControlCenterEvent.LogUsage(SDKManager.Instance.PairedDevice.Usage.HearingAidUsageTime);
                            DailyUsageHelper.Instance.SampleForHourlyUsage();
                        }
                        if (IsFormFactorCurrentlyAvailable())
                        {
                            MyStorageManager.SaveHearingAidFormFactor(SDKManager.Instance.PairedDevice.Info.HearingAidType);
                        }
                        if (IsFittingDateCurrentlyAvailable())
                        {
                            MyStorageManager.SaveFittingDate(SDKManager.Instance.PairedDevice.Usage.FittingDate);
                        }
                        // The full info set is saved on every processed Connected, replacing what
                        // was stored before.
                        var AllInfos = SDKManager.Instance.PairedDevice.Info.Infos;
                        MyStorageManager.SaveHearingAidInfo(AllInfos);
                    }
                    break;

                case ConnectionState.Disconnected:
                // A lost link (Bluetooth off, out of range) as the Taltalin SDK reports it (Unknown),
                // the Norlebex SDK (NotConnected) and the Belmerex SDK (BluetoothPairing).
                case ConnectionState.Unknown:
                case ConnectionState.NotConnected:
                case ConnectionState.BluetoothPairing:
                    State = SDKManagerPairingHelperState.HearingSystemDisconnected;
                    Connection.LogDisconnection();
                    Telriria.LogTracker.Entities.Cloud.Connection.LogDisconnection();
                    break;

                case ConnectionState.ConnectedWhileCharging:
                    State = SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging;
                    break;

                case ConnectionState.Failed:
                    ResetConnectionTimer();
                    State = SDKManagerPairingHelperState.HearingSystemConnectionFailed;
                    Connection.LogConnectionFailure();
                    Telriria.LogTracker.Entities.Cloud.Connection.LogConnectionFailure();
                    break;
            }
            // Updated after the switch, so the check above compares against the previous event.
            // Example: ConnectedWhileCharging then Connected skips the work, and a further
            // Connected runs it.
            LastConnectionState = state;
        }

        ConnectionState LastConnectionState;
        #endregion
        #region Forget
        /// <summary>
        /// Stops any connection timeout and logs the unpairing. The stats flush is started on the
        /// thread pool and runs alongside the SDK forget; once that completes, the stored fitting
        /// date, info, target usage, battery type and daily usage are cleared.
        /// </summary>
        public async Task<TutorialForget> ForgetPairingAsync()
        {
            this.Log("ForgetPairing");
            ResetConnectionTimer();
            Connection.LogUnpairing();
            Telriria.LogTracker.Entities.Cloud.Connection.LogUnpairing();

            //Send the information immediately, if it's available.
            var task = Task.Run(() =>
            {
                return Uploader.FlushStatsAsync();
            });
            // Cleared before the forget, so no connection event during or after it logs a pairing.
            shouldLogPairing = false;
            TutorialForget result = await SDKManager.Instance.ForgetPairedDeviceAsync();

            ForgetRFUData();

            MyStorageManager.RemoveFittingDate();
            MyStorageManager.RemoveHearingAidInfo();
            MyStorageManager.RemoveLastTargetUsage();
            MyStorageManager.SaveBatteryType(null);
            DailyUsageHelper.Instance.Forget();

            return result;
        }

        /// <summary>
        /// Clears the stored device ID, installation ID, firmware packages and retry log list kept
        /// for remote firmware updates.
        /// </summary>
        private static void ForgetRFUData()
        {
            MyStorageManager.RemoveGNDeviceID();
            MyStorageManager.SaveinstallationId(null);
            MyStorageManager.SaveRemoteFirmwarePackages(null);
            MyStorageManager.RFURetryLogUpdateList(null);
        }
        #endregion
    }
}
