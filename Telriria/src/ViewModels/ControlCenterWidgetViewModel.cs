/*
 * Connects the control center screen to the paired hearing system held by SDKManager.Instance,
 * exposing program selection, per-side and master volume, and mute as bindable properties. Init
 * subscribes to device, program-list and pairing events; DeInitialize removes them, and runs by
 * itself once pairing is forgotten. Choosing a program in the carousel only moves
 * SelectedProgramIndex and starts a 1.5 s one-shot timer; the program is sent to the device when
 * the timer elapses, and the screen stays disabled until shortly after. Device-side changes flow
 * back through PairedDevice_PropertyChanged, which writes backing fields directly so that nothing
 * is echoed back to the device.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using SdkManager;
using Telriria.Models;
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.RuleEngine;
using Telriria.Providers;
using Telriria.NavigationModel;

namespace Telriria.ViewModels
{
    public class ControlCenterWidgetViewModel : MyBaseViewModel
    {
        public event Action<Helpers.SDKManagerPairingHelperState> PairingStateChanged;

        private void PairingState_Changed(Helpers.SDKManagerPairingHelperState state)
        {
            // Runs for every pairing helper state change; listeners of PairingStateChanged are
            // notified after any teardown has finished.
            this.Log(string.Format("PairingState_Changed: {0}", state));

            // Forgetting the pairing detaches all device handlers before listeners react, so no
            // further SDK events arrive for a device that no longer exists.
            if (state == SDKManagerPairingHelperState.HearingSystemPairingForgotten)
            {
                DeInitialize();
            }

            PairingStateChanged?.Invoke(state);
        }


        private ControlCenterControl _SelectedControl;
        /// <summary>
        /// Pending-activation timer. A non-null value doubles as the marker that a local program
        /// choice has not yet been sent to the device; PairedDevice_PropertyChanged reads it to
        /// keep the local selection.
        /// </summary>
        private Timer _ProgramActivationTimer;
        private bool _IsControlCenterEnabled = true;
        public readonly ProgramSnapshotManager ProgramSnapshotManager;
        private bool _CarouselIsScrolling;
        protected int _SelectedProgramIndex;
        /// <summary>
        /// Both start merged; VolumeState also drives StreamerVolumeState whenever it changes.
        /// </summary>
        private TelririaVolumeControlState _VolumeState = TelririaVolumeControlState.Merged, _StreamerVolumeState = TelririaVolumeControlState.Merged;

        // Volume
        private bool _IsHearingAidLeftMute, _IsHearingAidRightMute;
        /// <summary>
        /// Cached copies of the device's volume state. Device events update them through Set on the
        /// fields, and user changes go through the property setters, which also write to the
        /// device.
        /// </summary>
        private int _HearingAidVolumeLeft, _HearingAidVolumeRight, _HearingAidVolumeMaster, _HearingAidVolumeMinMaster;
        private bool _AreHearingAidLeftAndRightSpecular;


        public string LabelLeft => LabelProvider.Get("CC_03");
        public string LabelRight => LabelProvider.Get("CC_04");
        public string LabelPersonalProgram => LabelProvider.Get("SP_16");
        public string LabelPersonalProgramCarousel => LabelProvider.Get("SP_17");
        

        public ControlCenterWidgetViewModel()
        {
            // The snapshot manager receives this instance only as a ControlCenterViewModel;
            // setting either side volume reports the change to it.
            ProgramSnapshotManager = new ProgramSnapshotManager(this as ControlCenterViewModel);
        }

        public virtual void Init()
        {
            // If the list is null or empty the index becomes 0. If the active program is not in
            // the list, IndexOf gives -1, which the SelectedProgramIndex setter rejects, so the
            // index stays as it was.
            int idx = ProgramsList != null && ProgramsList.Count != 0 ? ProgramsList.IndexOf(SDKManager.Instance.PairedDevice.ActiveProgram) : 0;
            // When the index actually changes, the setter starts the activation timer, which later
            // sets the same active program on the device again; an unchanged index just enables
            // the screen.
            SelectedProgramIndex = idx;
            
            // Program
            SDKManager.Instance.PairedDevice.Programs.CollectionChanged += Programs_CollectionChanged;
            SDKManager.Instance.PairedDevice.PropertyChanged += PairedDevice_PropertyChanged;
            SDKManager.Instance.PairedDevice.OnAutoProgramSelected += PairedDevice_OnAutoProgramSelected;

            SDKManagerPairingHelper.Instance.HelperStateChanged += PairingState_Changed;

            // Loads volume and mute from the device into the fields without writing back, then
            // recomputes the master values.
            RefreshVolumeFromSDK();
            IsControlCenterEnabled = true;
        }
        public virtual void DeInitialize()
        {
            this.Log(nameof(this.DeInitialize));

            // The device may already be gone, for example after the pairing was forgotten, so
            // device handlers are removed only if it still exists.
            if (SDKManager.Instance.PairedDevice != null)
            {
                SDKManager.Instance.PairedDevice.PropertyChanged -= PairedDevice_PropertyChanged;
                SDKManager.Instance.PairedDevice.OnAutoProgramSelected -= PairedDevice_OnAutoProgramSelected;
                SDKManager.Instance.PairedDevice.Programs.CollectionChanged -= Programs_CollectionChanged;
            }

            SDKManagerPairingHelper.Instance.HelperStateChanged -= PairingState_Changed;

            // Only these three subscriber lists are cleared; the other public events keep their
            // subscribers.
            _CurrentProgramChanged = null;
            CurrentProgramActivated = null;
            ProgramListChanged = null;
        }

        public override void AppConfigurationDidChange()
        {
            base.AppConfigurationDidChange();

            // The mute getters also depend on whether the volume control is hidden by app
            // configuration, so the derived mute and enabled flags must be re-read after a
            // configuration change.
            RaisePropertyChanged("IsHearingAidMasterMute");
            RaisePropertyChanged("IsHearingAidVolumeLeftEnabled");
            RaisePropertyChanged("IsHearingAidVolumeMasterEnabled");
        }

        #region Properties & Commands
        public ControlCenterControl SelectedControl
        {
            get => _SelectedControl;
            set
            {
                if (_SelectedControl != value)
                {
                    // Tab changes are tracked only on a real change; reassigning the current tab
                    // does nothing.
                    Set(() => SelectedControl, ref _SelectedControl, value);
                    TrackStateChangeTab();
                }
            }
        }

        public void TrackStateChangeTab()
        {
            // Replaces the top navigation entry with the one for the current tab before the state
            // is sent, so analytics reports the tab that is now shown.
            SetActualPageNavigationDescriptor();
            
            // Nothing is sent while the screen is disabled, for example while a program switch is
            // pending.
            if (IsControlCenterEnabled && NavigationViewModel != null)
                ((AdobeAnalytics.IStateTracker)this).SendViewStateTrack(NavigationViewModel.NavigationStack.LastOrDefault());
        }

        public NavigationDescriptor SetActualPageNavigationDescriptor()
        {
            // For a tab value none of the cases match, this empty descriptor is what gets pushed.
            var navigationDescriptorObject = new NavigationDescriptor();
            switch (SelectedControl)
            {
                case ControlCenterControl.Volume:
                    navigationDescriptorObject = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterVolume");
                    break;
                case ControlCenterControl.HearingDirection:
                    navigationDescriptorObject = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterHearingDirection");
                    break;
                case ControlCenterControl.Soundproofing:
                    navigationDescriptorObject = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterNoiseWind");
                    break;
                case ControlCenterControl.TrebleAndBass:
                    navigationDescriptorObject = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterTrebleAndBass");
                    break;
                case ControlCenterControl.Balance:
                    navigationDescriptorObject = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterBalance");
                    break;
            }

            // Pops first and then adds, so repeated tab changes keep swapping one stack entry
            // instead of growing the stack.
            NavigationViewModel?.NavigationPop();
            NavigationViewModel?.NavigationStack.Add(navigationDescriptorObject);
            return NavigationViewModel?.NavigationStack?.LastOrDefault();
        }

        public virtual void TrackVolumeChanged()
        {
            AdobeAnalytics.Action.Home_ChangeVolume.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }

        public void SetTrackActionClosePage()
        {
            // Tracks the close action against the current top entry, which may be null if there is
            // no navigation model or the stack is empty.
            NavigationDescriptor navigationDescriptor = NavigationViewModel?.NavigationStack?.LastOrDefault();
            AdobeAnalytics.Action.Controlcenter_Close.Track(navigationDescriptor, parameters: GetStateAction(navigationDescriptor));
        }

        string[] GetStateAction(NavigationDescriptor navigationDescriptor)
        {
            // Gives a one-element array holding the state name, which may itself be null when no
            // state matches, or null when there is no descriptor.
            return navigationDescriptor != null ? new string[]
            {
                AdobeAnalytics.State.StateByName(navigationDescriptor.TrackStateName)?.Name
            } : null;
        }


        public override string[] GetStateParameters()
        {
            // The parameter is "Personal Program:" only when the current program is flagged as
            // personal; otherwise it is an empty string, including when there is no current
            // program.
            var currentProgram = "";
            if (CurrentProgram != null)
                currentProgram = CurrentProgram.IsPersonalProgram == true ? "Personal Program:" : "";
            return new string[]
                {
                currentProgram
                };
        }

        public virtual void ChargingModeAction() { }


        /// <summary>
        /// Backing list for CurrentProgramChanged. Raisers pass the signed index offset of the
        /// change, 0 for a local selection.
        /// </summary>
        private event Action<int> _CurrentProgramChanged;

        public event Action<int> CurrentProgramChanged
        {
            add
            {
                // A new subscriber is called once with 0 right away, so it can sync to the current
                // program without waiting for a change.
                value?.Invoke(0);
                this._CurrentProgramChanged += value;
            }

            remove
            {
                this._CurrentProgramChanged -= value;
            }
        }

        public event Action TriggerChangeProgramAction;
        public event Action CurrentProgramActivated;

        void _ProgramActivationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread. The timer is cleared first, so the "local change pending"
            // marker is off before the device reports the new active program.
            this.Log($"{sender} ProgramActivationTimer elapsed");
            ResetProgramActivationTimer();
            
            UiThreadRunner.Run(() =>
            {
                ActivateCurrentProgram();
            });
        }
        /// <summary>
        /// Creates the timer lazily: 1500 ms, one-shot (AutoReset false). Setting Enabled to true
        /// already starts it, so reading this property is enough to arm a new countdown.
        /// </summary>
        private Timer ProgramActivationTimer
        {
            get
            {
                if (_ProgramActivationTimer == null)
                {
                    _ProgramActivationTimer = new Timer();
                    _ProgramActivationTimer.Interval = 1500;
                    _ProgramActivationTimer.Enabled = true;
                    _ProgramActivationTimer.AutoReset = false;
                    // Removing before adding keeps exactly one handler on the new timer.
                    _ProgramActivationTimer.Elapsed -= _ProgramActivationTimer_Elapsed;
                    _ProgramActivationTimer.Elapsed += _ProgramActivationTimer_Elapsed;
                }

                return _ProgramActivationTimer;
            }
        }

        /// <summary>
        /// Cancels any pending activation and drops the timer, so the next read of
        /// ProgramActivationTimer builds a new one and the null field again means "nothing
        /// pending".
        /// </summary>
        private void ResetProgramActivationTimer()
        {
            if (_ProgramActivationTimer != null)
            {
                _ProgramActivationTimer.Enabled = false;
                _ProgramActivationTimer.Elapsed -= _ProgramActivationTimer_Elapsed;
                _ProgramActivationTimer.Stop();
                _ProgramActivationTimer = null;
            }
        }
        public bool CarouselIsScrolling
        {
            get => _CarouselIsScrolling;
            set
            {
                // Only the start of scrolling acts here. Setting false merely stores the flag; the
                // screen is enabled again by choosing the same index or 2 s after a program is
                // activated.
                if (value)
                {
                    // Reset the program activation timer because we are using it again
                    ResetProgramActivationTimer();
                    IsControlCenterEnabled = false;
                }

                _CarouselIsScrolling = value;
            }
        }

        private void ActivateCurrentProgram()
        {
            // Uses the selected index with no bounds check; the list is assumed to still hold the
            // chosen entry when the timer fires.
            var program = ProgramsList[SelectedProgramIndex];
            this.Log($"ActivateCurrentProgram index: {SelectedProgramIndex} - name: {program.GetDisplayName()}");

            // Both log stores get the old active program name and the new name, read before the
            // device is switched.
            Telriria.LogTracker.Entities.Dwh.ControlCenterEvent.LogProgram(SDKManager.Instance.PairedDevice.ActiveProgram.GetDisplayName(), program.GetDisplayName());
            Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogProgram(SDKManager.Instance.PairedDevice.ActiveProgram.GetDisplayName(), program.GetDisplayName());

            SDKManager.Instance.PairedDevice.ActiveProgram = program;
            // Flags the switch as made within the app, for TelririaRuleRequest.
            TelririaRuleRequest.Instance.ProgramChangedWithinAppBool = true;

            // Controls stay disabled for 2 s after the switch. The continuation runs on a pool
            // thread, which works because the IsControlCenterEnabled setter hands the change to
            // UiThreadRunner.
            Task.Delay(2000).ContinueWith(task => IsControlCenterEnabled = true);

            // Re-sends the view state for the current tab now that the program has changed, then
            // notifies listeners.
            TrackStateChangeTab();
            CurrentProgramActivated?.Invoke();
        }

        public virtual bool HasSplitButton => false;

        public HearingSystemFittingConfiguration CurrentFittingConfiguration => SDKManager.Instance.PairedDevice.FittingConfiguration;

        protected virtual void ADBNotifiyAction()
        {
            // Raises TriggerChangeProgramAction only while the index lies inside the list. Since
            // the setter calls this on every non-negative assignment, it also fires when the same
            // index is chosen again.
            if (ProgramsList != null && ProgramsList.Count > _SelectedProgramIndex)
            {
                TriggerChangeProgramAction?.Invoke();
            }
        }

        public int SelectedProgramIndex
        {
            get => _SelectedProgramIndex;
            set
            {
                this.Log($"SelectedProgramIndex from {_SelectedProgramIndex} to {value}");
                // Negative values are logged and ignored, so the stored index is never below zero
                // through this setter, and ADBNotifiyAction is not reached.
                if (value < 0)
                {
                    string FAKE_INCIDENT_RESOLVED = "ERROR: SelectedProgramIndex value not permitted";
                    this.Log(FAKE_INCIDENT_RESOLVED);

                    return;
                }

                if (_SelectedProgramIndex != value)
                {
                    _SelectedProgramIndex = value;
                    // if selecting another program, always reset to default SelectedControl Volume
                    SelectedControl = ControlCenterControl.Volume;
                    
                    // Local selections report an offset of 0. Device-driven changes in
                    // PairedDevice_PropertyChanged pass the real offset instead.
                    _CurrentProgramChanged?.Invoke(0);
                    RaisePropertyChanged("CurrentProgram");
                    // Restarts the 1.5 s countdown on every new index. When scrolling through
                    // several programs, only the last one chosen is sent to the device.
                    ResetProgramActivationTimer();
                    ProgramActivationTimer.Start();
                }
                else
                {
                    // Choosing the already-selected index, for example when scrolling back to
                    // where it started, ends the disabled state without sending anything.
                    IsControlCenterEnabled = true;
                }

                ADBNotifiyAction();
            }
        }

        public bool IsControlCenterEnabled
        {
            get => _IsControlCenterEnabled;
            set
            {
                // The change and its notifications are made through UiThreadRunner, so the setter
                // can be called from timer and task threads.
                UiThreadRunner.Run(() => SetIsControlCenterEnabled(value));
            }
        }

        protected virtual bool SetIsControlCenterEnabled(bool value)
        {            
            // Returns false and skips the dependent notifications when the value did not change;
            // derived classes can build on that result.
            if (!Set(() => IsControlCenterEnabled, ref _IsControlCenterEnabled, value))
                return false;

            

            this.Log($"IsHearingAidVolumeLeftEnabled {IsHearingAidVolumeLeftEnabled} IsHearingAidVolumeRightEnabled {IsHearingAidVolumeRightEnabled}" +
                $" IsHearingAidVolumeMasterEnabled {IsHearingAidVolumeMasterEnabled}");

            // All three enabled flags combine mute with this value, so each must be re-read.
            RaisePropertyChanged("IsHearingAidVolumeLeftEnabled");
            RaisePropertyChanged("IsHearingAidVolumeRightEnabled");
            RaisePropertyChanged("IsHearingAidVolumeMasterEnabled");
            return true;
        }

        public ObservableCollection<IProgram> ProgramsList => SDKManager.Instance.PairedDevice?.Programs;

        /// <summary>
        /// A negative index maps to the first program, and an index past the end of the list gives
        /// null rather than an exception.
        /// </summary>
        public IProgram CurrentProgram 
            => SelectedProgramIndex < 0 ? ProgramsList[0] :
            ProgramsList.Count <= SelectedProgramIndex ? null : ProgramsList[SelectedProgramIndex];

        public bool CurrentAutoProgramStatus => SDKManager.Instance.PairedDevice.ActiveProgram.IsAutoProgram;

        public event Action<bool> ShouldGoToAutoProgramMode;
        public event Action ShouldUpdateCurrentProgram;
        public Action ProgramListChanged;

        void PairedDevice_OnAutoProgramSelected(IHearingSystem hearingAid, IProgram program)
        {
            this.Log(nameof(PairedDevice_OnAutoProgramSelected));
            // Raised whenever the device reports an automatic program choice; no index is changed
            // here.
            ShouldGoToAutoProgramMode?.Invoke(true);
        }
        public Action closePage;

        public bool IsCharging => SDKManagerPairingHelper.Instance.State == SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging;

        protected virtual void PairedDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Log("*************  PropertyName " + e.PropertyName);

            if (SDKManager.Instance.PairedDevice == null)
            {
                return;
            }

            // These two properties change nothing this handler keeps, so they skip the volume,
            // auto-program and index checks below.
            if (e.PropertyName == "Features") { return; }
            if (e.PropertyName == "BassMiddleTrebleVolume") { return; }


            if (e.PropertyName == "ActiveProgram")
            {
                this.Log($"ProgramsList");
                ProgramsList.ToList().ForEach((p) => this.Log($" {p.GetDisplayName()}"));

                this.Log($"SelectedProgramIndex {SelectedProgramIndex}");
                this.Log($"CurrentProgram -> ProgramsList[SelectedProgramIndex]: {CurrentProgram}");
                this.Log($"SDKManager.Instance.PairedDevice.ActiveProgram: {SDKManager.Instance.PairedDevice.ActiveProgram}");

            }
            // Every other property change runs the whole method: first the volume and mute blocks
            // for the matching name, then the charging, auto-program and index checks.
            this.Log($"left {SDKManager.Instance.PairedDevice.LeftVolume} right: {SDKManager.Instance.PairedDevice.RightVolume}");

            if (e.PropertyName == "LeftVolume")
            {
                // Writes the field directly instead of the property setter, so a device-reported
                // value is not written back to the device. With coupled volume the other side is
                // refreshed too, since it may have moved together.
                Set(() => HearingAidVolumeLeft, ref _HearingAidVolumeLeft, SDKManager.Instance.PairedDevice.LeftVolume);
                if (SDKManager.Instance.PairedDevice.IsVolumeCoupled)
                    Set(() => HearingAidVolumeRight, ref _HearingAidVolumeRight, SDKManager.Instance.PairedDevice.RightVolume);
                UpdateMergedView();
            }

            if (e.PropertyName == "RightVolume")
            {
                Set(() => HearingAidVolumeRight, ref _HearingAidVolumeRight, SDKManager.Instance.PairedDevice.RightVolume);
                if (SDKManager.Instance.PairedDevice.IsVolumeCoupled)
                    Set(() => HearingAidVolumeLeft, ref _HearingAidVolumeLeft, SDKManager.Instance.PairedDevice.LeftVolume);
                UpdateMergedView();
            }
            if (e.PropertyName == "IsLeftMute")
            {
                // Same pattern as the volume blocks: fields only, the coupled side refreshed, and
                // the matching enabled flag re-raised because it depends on mute.
                Set(() => IsHearingAidLeftMute, ref _IsHearingAidLeftMute, SDKManager.Instance.PairedDevice.IsLeftMute);
                if (SDKManager.Instance.PairedDevice.IsVolumeCoupled)
                    Set(() => IsHearingAidRightMute, ref _IsHearingAidRightMute, SDKManager.Instance.PairedDevice.IsRightMute);
                RaisePropertyChanged("IsHearingAidVolumeLeftEnabled");
                UpdateMergedView();
            }
            if (e.PropertyName == "IsRightMute")
            {
                Set(() => IsHearingAidRightMute, ref _IsHearingAidRightMute, SDKManager.Instance.PairedDevice.IsRightMute);
                if (SDKManager.Instance.PairedDevice.IsVolumeCoupled)
                    Set(() => IsHearingAidLeftMute, ref _IsHearingAidLeftMute, SDKManager.Instance.PairedDevice.IsLeftMute);
                RaisePropertyChanged("IsHearingAidVolumeRightEnabled");
                UpdateMergedView();
            }

            var device = SDKManager.Instance.PairedDevice;
            // While the system is connected during charging, program state is left as it is.
            if (IsCharging) 
            {
                return;
            }

            // An automatic program takes over the screen, and the carousel index is not
            // reconciled.
            if (device.ActiveProgram.IsAutoProgram)
            {
                ShouldGoToAutoProgramMode?.Invoke(true);
                return;
            }
            else
            {
                ShouldGoToAutoProgramMode?.Invoke(false);
            }

            // If the device's active program is missing from the list, the current selection is
            // kept instead of moving to -1.
            var activeIndex = ProgramsList.IndexOf(device.ActiveProgram);
            if (activeIndex < 0)
            {
                this.Log("active program is not contained in the program list");
                activeIndex = SelectedProgramIndex;
            }
            // Either a scroll in progress or a live activation timer means the user's choice is
            // still pending, so the device's older state must not move the carousel back.
            if (CarouselIsScrolling || (_ProgramActivationTimer != null))
            {
                // If we are currently changing programs locally, always use that selection
                activeIndex = SelectedProgramIndex;
            }
            if (SelectedProgramIndex != activeIndex)
            {
                this.Log($"SelectedProgramIndex {SelectedProgramIndex} != activeIndex {activeIndex}");

                // Signed distance for the carousel to move. For example, selected 1 and active 3
                // give an offset of 2; selected 3 and active 0 give -3.
                var offset = activeIndex - SelectedProgramIndex;
                this.Log($"activeIndex {activeIndex} offset {offset}");

                // Because this change might be due to an auto switch, we set the underlying variable directly...
                _SelectedProgramIndex = activeIndex;
                // Assigning the field skips the setter, so no activation timer starts and the
                // device's own choice is not sent back to it, while the tab is still reset to
                // Volume.
                SelectedControl = ControlCenterControl.Volume;

                _CurrentProgramChanged?.Invoke(offset);
            }
            else
            {
                if (e.PropertyName == "ActiveProgram")
                {
                    // Same index but a new program object: listeners refresh the program shown
                    // without moving the carousel.
                    ShouldUpdateCurrentProgram?.Invoke();
                }

            }
        }

        void Programs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.Log($"************* Action {e.Action} {this}");
            this.Log($"SDKManager.Instance.PairedDevice.ActiveProgram {SDKManager.Instance.PairedDevice.ActiveProgram}");
            // After any list change the index is realigned with the active program; an active
            // program missing from the list leaves the index unchanged.
            var idx = ProgramsList.IndexOf(SDKManager.Instance.PairedDevice.ActiveProgram);
            if (idx >= 0)
                SelectedProgramIndex = idx;
            else
                this.Log("active program is not contained in the program list");

            // Cancels the timer the index setter may just have started, so a list change alone
            // never sends the program back to the device.
            ResetProgramActivationTimer();

            ProgramListChanged?.Invoke();
        }

        public virtual void RefreshVolumeFromSDK()
        {
            this.Log($"left {SDKManager.Instance.PairedDevice.LeftVolume} right: {SDKManager.Instance.PairedDevice.RightVolume}");

            // Fields are set directly so the device values are taken as they are, with no write
            // back and no snapshot notice.
            Set(() => HearingAidVolumeLeft, ref _HearingAidVolumeLeft, SDKManager.Instance.PairedDevice.LeftVolume);
            Set(() => HearingAidVolumeRight, ref _HearingAidVolumeRight, SDKManager.Instance.PairedDevice.RightVolume);

            // The enabled flags are raised only when a mute state actually changed.
            if (Set(() => IsHearingAidLeftMute, ref _IsHearingAidLeftMute, SDKManager.Instance.PairedDevice.IsLeftMute))
                RaisePropertyChanged("IsHearingAidVolumeLeftEnabled");
            if (Set(() => IsHearingAidRightMute, ref _IsHearingAidRightMute, SDKManager.Instance.PairedDevice.IsRightMute))
                RaisePropertyChanged("IsHearingAidVolumeRightEnabled");

            UpdateMergedView();
        }

        /// <summary>
        /// Master values depend on both sides and both mute states, so this runs after any of them
        /// changes.
        /// </summary>
        protected virtual void UpdateMergedView()
        {
            this.Log(nameof(UpdateMergedView));
            UpdateHearingAidMasterVolume();
            // Notifies through RaisePropertyChangedOnMainThread because this also runs from device
            // event handlers.
            RaisePropertyChangedOnMainThread("IsHearingAidMasterMute");
            RaisePropertyChangedOnMainThread("IsHearingAidVolumeMasterEnabled");
        }

        public TelririaVolumeControlState VolumeState
        {
            get => _VolumeState;
            set
            {
                if (_VolumeState == value)
                    return;

                Set(() => VolumeState, ref _VolumeState, value);
                // With the streamer volume coupled, the streamer control stays merged whatever
                // this state is; otherwise it copies this state.
                if (SDKManager.Instance.PairedDevice.IsStreamerVolumeCoupled)
                {
                    StreamerVolumeState = TelririaVolumeControlState.Merged;
                }
                else
                {
                    StreamerVolumeState = value;
                }

                // Switching to merged recomputes the master slider from the current sides.
                if (value == TelririaVolumeControlState.Merged)
                {
                    UpdateMergedView();
                }
            }
        }

        public TelririaVolumeControlState StreamerVolumeState
        {
            get => _StreamerVolumeState;
            set
            {
                if (_StreamerVolumeState == value)
                    return;

                Set(() => StreamerVolumeState, ref _StreamerVolumeState, value);

                if (value == TelririaVolumeControlState.Merged)
                {
                    UpdateMergedView();
                }
            }
        }

        /// <summary>
        /// A side or master slider is usable only when it is not muted and the screen is enabled.
        /// </summary>
        public bool IsHearingAidVolumeLeftEnabled => (!IsHearingAidLeftMute && IsControlCenterEnabled);
        public bool IsHearingAidVolumeRightEnabled => (!IsHearingAidRightMute && IsControlCenterEnabled);
        public bool IsHearingAidVolumeMasterEnabled => (!IsHearingAidMasterMute && IsControlCenterEnabled);
        public bool IsHearingAidLeftMute
        {
            // A hidden volume control makes the side read as muted regardless of the device, which
            // also disables its slider.
            get => _IsHearingAidLeftMute || AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.VolumeControl);
            set
            {
                var prevMute = this._IsHearingAidLeftMute;
                // Set returns false for an unchanged value, so no device write or log entry
                // happens then.
                if (!Set(() => IsHearingAidLeftMute, ref _IsHearingAidLeftMute, value))
                    return;

                RaisePropertyChanged("IsHearingAidMasterMute");
                RaisePropertyChanged("IsHearingAidVolumeLeftEnabled");
                RaisePropertyChanged("IsHearingAidVolumeMasterEnabled");

                this.Log($"SdkManager call:\tHearingAid\tLEFT\tMute {value}");
                // Pushes the mute to the device. Later device events for it update only the field,
                // so this does not loop.
                SDKManager.Instance.PairedDevice.IsLeftMute = value;

                // The log gets the stored flag before and after, not the hidden-aware getter
                // value.
                Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogMute(prevMute, value, Telriria.LogTracker.Entities.Cloud.SideType.left);
            }
        }

        public bool IsHearingAidRightMute
        {
            // Mirrors the left side: a hidden volume control forces muted.
            get => _IsHearingAidRightMute || AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.VolumeControl);
            set
            {
                var prevMute = this._IsHearingAidRightMute;
                if (!Set(() => IsHearingAidRightMute, ref _IsHearingAidRightMute, value))
                    return;

                RaisePropertyChanged("IsHearingAidMasterMute");
                RaisePropertyChanged("IsHearingAidVolumeRightEnabled");
                RaisePropertyChanged("IsHearingAidVolumeMasterEnabled");

                this.Log($"SdkManager call:\tHearingAid\tRIGHT\tMute {value}");
                SDKManager.Instance.PairedDevice.IsRightMute = value;

                Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogMute(prevMute, value, Telriria.LogTracker.Entities.Cloud.SideType.right);
            }
        }

        public bool IsHearingAidMasterMute
        {
            // Master counts as muted only when both sides are.
            get => IsHearingAidLeftMute && IsHearingAidRightMute;
            set
            {
                if (IsHearingAidMasterMute != value)
                {
                    // Sets right and then left. Each side setter writes the device and logs only
                    // if its own flag changes, so an already-muted side is left alone.
                    IsHearingAidLeftMute = IsHearingAidRightMute = value;
                    RaisePropertyChanged("IsHearingAidMasterMute");
                    RaisePropertyChanged("IsHearingAidVolumeMasterEnabled");
                }
            }
        }

        /// <summary>
        /// Mute is offered only when the device supports it and the volume control is not hidden.
        /// </summary>
        public bool HearingAidHasMuteFunction => (SDKManager.Instance.PairedDevice.HasMute && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.VolumeControl));
        public int HearingAidMinVolume => 0;
        /// <summary>
        /// The slider maximum is the larger of the two sides' maximums.
        /// </summary>
        public int HearingAidMaxVolume => Math.Max(SDKManager.Instance.PairedDevice.LeftMaxVolume, SDKManager.Instance.PairedDevice.RightMaxVolume);

        public int HearingAidVolumeLeft
        {
            get => _HearingAidVolumeLeft;
            set
            {
                var oldValue = _HearingAidVolumeLeft;
                if (!Set(() => HearingAidVolumeLeft, ref _HearingAidVolumeLeft, value))
                    return;

                // A muted side keeps the new number locally but sends nothing to the device and
                // logs nothing.
                if (!IsHearingAidLeftMute)
                {
                    ProgramSnapshotManager.OnProgramPropertyModified("HearingAidVolumeLeft");

                    // The device write and logging run on a pool thread, so sliding does not wait
                    // on the SDK.
                    Task.Run(() =>
                    {
                        this.Log($"calling SdkManager call:\tHearingAid\tLEFT\t{value}");
                        SDKManager.Instance.PairedDevice.LeftVolume = value;
                        if (VolumeState == TelririaVolumeControlState.Splitted)
                        {
                            // The Dwh store gets per-side entries only in split mode; in merged
                            // mode the master setter logs them.
                            ControlCenterEvent.LogVolume(oldValue, value, Channel.left, ChannelState.splitted);
                        }
                        Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogVolume(oldValue, value, Telriria.LogTracker.Entities.Cloud.SideType.left);
                        // Notify TelririaRuleRequest in order to schedule proper question
                        TelririaRuleRequest.Instance.VolumeChangedWithinAppBool = true;
                        // This and the master setter's condition are exact opposites. When merged
                        // with the default fitting configuration, only the master setter tracks;
                        // in every other case each side setter tracks its own change.
                        if (VolumeState != TelririaVolumeControlState.Merged || SDKManager.Instance.PairedDevice.FittingConfiguration != default(HearingSystemFittingConfiguration))
                        {
                            TrackVolumeChanged();
                        }
                    });
                }

            }
        }
        public int HearingAidVolumeRight
        {
            get => _HearingAidVolumeRight;
            set
            {
                var oldValue = _HearingAidVolumeRight;
                if (!Set(() => HearingAidVolumeRight, ref _HearingAidVolumeRight, value))
                    return;

                if (!IsHearingAidRightMute)
                {
                    // Same flow as the left side, for the right device channel.
                    ProgramSnapshotManager.OnProgramPropertyModified("HearingAidVolumeRight");

                    Task.Run(() =>
                    {
                        this.Log($"calling SdkManager call:\tHearingAid\tRIGHT\t{value}");
                        SDKManager.Instance.PairedDevice.RightVolume = value;
                        if (VolumeState == TelririaVolumeControlState.Splitted)
                            Telriria.LogTracker.Entities.Dwh.ControlCenterEvent.LogVolume(oldValue, value, Telriria.LogTracker.Entities.Dwh.Channel.right, Telriria.LogTracker.Entities.Dwh.ChannelState.splitted);
                        Telriria.LogTracker.Entities.Cloud.ControlCenterEvent.LogVolume(oldValue, value, Telriria.LogTracker.Entities.Cloud.SideType.right);
                        // Notify TelririaRuleRequest in order to schedule proper question
                        TelririaRuleRequest.Instance.VolumeChangedWithinAppBool = true;
                        if (VolumeState != TelririaVolumeControlState.Merged || SDKManager.Instance.PairedDevice.FittingConfiguration != default(HearingSystemFittingConfiguration))
                        {
                            TrackVolumeChanged();
                        }

                    });
                }

            }
        }

        public int HearingAidVolumeMaster
        {
            get => _HearingAidVolumeMaster;
            set
            {
                var oldMaster = _HearingAidVolumeMaster;
                // Both unmuted sides move by the same amount, keeping their difference. With left
                // 10, right 14 and master 14, setting master 12 gives left 8 and right 12.
                if (Set(() => HearingAidVolumeMaster, ref _HearingAidVolumeMaster, value))
                {
                    // One timestamp is shared by both merged log entries of this change.
                    DateTime date = DateTime.Now;
                    if (!IsHearingAidLeftMute)
                    {
                        var oldValue = HearingAidVolumeLeft;
                        var newValue = HearingAidVolumeLeft - (oldMaster - value);
                        // Goes through the side setter, so the device write, snapshot notice and
                        // cloud log happen there.
                        HearingAidVolumeLeft = newValue;
                        if (VolumeState == TelririaVolumeControlState.Merged) { Telriria.LogTracker.Entities.Dwh.ControlCenterEvent.LogVolume(oldValue, newValue, Telriria.LogTracker.Entities.Dwh.Channel.left, Telriria.LogTracker.Entities.Dwh.ChannelState.merged, date); }
                    }
                    if (!IsHearingAidRightMute)
                    {
                        var oldValue = HearingAidVolumeRight;
                        var newValue = HearingAidVolumeRight - (oldMaster - value);
                        HearingAidVolumeRight = newValue;
                        if (VolumeState == TelririaVolumeControlState.Merged) { Telriria.LogTracker.Entities.Dwh.ControlCenterEvent.LogVolume(oldValue, newValue, Telriria.LogTracker.Entities.Dwh.Channel.right, Telriria.LogTracker.Entities.Dwh.ChannelState.merged, date); }
                    }
                    // Merged with the default fitting configuration: this single event stands for
                    // the whole move, since the side setters skip tracking in this case.
                    if (VolumeState == TelririaVolumeControlState.Merged && SDKManager.Instance.PairedDevice.FittingConfiguration == default(HearingSystemFittingConfiguration))
                    {
                        TrackVolumeChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Lower bound for the master slider, recomputed in UpdateHearingAidMasterVolume.
        /// </summary>
        public int HearingAidVolumeMinMaster
        {
            get => _HearingAidVolumeMinMaster;
            set
            {
                Set(() => HearingAidVolumeMinMaster, ref _HearingAidVolumeMinMaster, value);
            }
        }
        public bool AreHearingAidLeftAndRightSpecular
        {
            set
            {
                // The change is made through UiThreadRunner because UpdateHearingAidMasterVolume
                // can run from device events.
                UiThreadRunner.Run(() => Set(() => AreHearingAidLeftAndRightSpecular, ref _AreHearingAidLeftAndRightSpecular, value));
            }
            get => _AreHearingAidLeftAndRightSpecular;
        }

        #endregion

        #region Methods
        void UpdateHearingAidMasterVolume()
        {
            // With exactly one side muted, master follows only the other side, so its lower bound
            // is the plain minimum volume of 0.
            if (IsHearingAidLeftMute != IsHearingAidRightMute)
            {
                HearingAidVolumeMinMaster = HearingAidMinVolume;
            }
            else
            {
                // Otherwise the bound is the side difference, so the lower side can reach 0 but
                // not go below. With left 10 and right 14, the minimum master is 4, and moving
                // master to 4 lowers left by 10 to 0.
                HearingAidVolumeMinMaster = Math.Abs(HearingAidVolumeLeft - HearingAidVolumeRight);
            }
            // Master shows the louder side, or the unmuted side when exactly one is muted. It is
            // set through the field, so the side volumes are not shifted.
            int master = Math.Max(HearingAidVolumeLeft, HearingAidVolumeRight);
            if (IsHearingAidLeftMute && !IsHearingAidRightMute)
                master = HearingAidVolumeRight;
            else if (IsHearingAidRightMute && !IsHearingAidLeftMute)
                master = HearingAidVolumeLeft;
            Set(() => HearingAidVolumeMaster, ref _HearingAidVolumeMaster, master);
            // True only when both sides have the same volume and the same mute state.
            AreHearingAidLeftAndRightSpecular = HearingAidVolumeLeft == HearingAidVolumeRight && IsHearingAidLeftMute == IsHearingAidRightMute;
        }
        #endregion

    }
}
