/*
 * Backs the control center screen by mirroring the paired hearing system's active program into
 * bindable properties and writing user edits back to the device. These properties cover streamer
 * volumes and mutes, bass, middle and treble, noise and wind reduction, hearing direction, balance
 * and the spatial configurator. Device state comes in through Init, RefreshVolumeFromSDK and
 * PairedDevice_PropertyChanged, which fill backing fields through Set so nothing is written back.
 * Public setters go the other way: they push to the device, mark the program snapshot as modified,
 * log events and track an action. Init must run before use, because it loads the current program
 * and subscribes to reconnection state changes; DeInitialize detaches those handlers. Several
 * values are indexes or inverted scales: noise and wind sliders index into feature value lists,
 * and IntelliZoom on screen runs opposite to the SDK value.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using Telriria.RuleEngine;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Command;
using SdkManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Action = Telriria.AdobeAnalytics.Action;
using Dwh = Telriria.LogTracker.Entities.Dwh;

namespace Telriria.ViewModels
{
    /// <summary>
    /// The ControlCenterViewModel
    /// </summary>
    public class ControlCenterViewModel : ControlCenterWidgetViewModel
    {
        #region Events
        /// <summary>
        /// Raised right after navigating to "control_center" in reaction to a reconnection state
        /// change. This covers pairing before or after a DFU restart, disconnecting from the
        /// charger and any other state except charging.
        /// </summary>
        public event System.Action LeavingControlCenter;
        #endregion

        #region Streamer

        /// <summary>
        /// Mute flags mirror the device. Device events fill them through Set with no write-back,
        /// while the public setters also write the new value to the paired device.
        /// </summary>
        private bool _IsStreamerLeftMute;
        private bool _IsStreamerRightMute;
        private bool _HearingAidAdaptiveStreamerActive;

        private int _StreamerVolumeLeft;
        private int _StreamerVolumeRight;
        /// <summary>
        /// Derived in UpdateStreamerMasterVolume, never read from the device: the louder of the two
        /// sides when both share a mute state, otherwise the unmuted side's volume.
        /// </summary>
        private int _StreamerVolumeMaster;
        /// <summary>
        /// Lowest value the master slider may take. It is the absolute left/right difference, or
        /// StreamerMinVolume when only one side is muted.
        /// </summary>
        private int _StreamerVolumeMinMaster;
        /// <summary>
        /// True only when both streamer volumes are equal and both sides have the same mute state.
        /// Recomputed at the end of every UpdateStreamerMasterVolume.
        /// </summary>
        private bool _AreStreamerLeftAndRightSpecular;

        /// <summary>
        /// Captured once at construction and replaced on every distinct state change. The
        /// reconnection handler uses the previous value to choose between push and pop navigation.
        /// </summary>
        private ReconnectionHelperState oldState =
            SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState;
        #endregion

        #region Bass Medium Treble

        private bool _HasBassMiddleTreble;
        /// <summary>
        /// Starts true so a middle control is assumed until RefreshBassMiddleTreble reads HasMiddle
        /// from the active program.
        /// </summary>
        private bool _HasMiddleBand = true;
        private int _BassValue;
        private int _MiddleValue;
        private int _TrebleValue;
        #endregion

        #region Noise Reduction

        /// <summary>
        /// Noise reduction levels with Automatic removed. NoiseReductionValue and NoiseReductionMax
        /// are indexes into this list, not into the feature's full AvailableValues.
        /// </summary>
        private List<FeatureValue> NoiseReductionValues;
        private int _NoiseReductionMax;
        private int _NoiseReductionMinAvailable;
        private int _NoiseReductionValue;
        private bool _IsNoiseReductionInAutomaticMode;
        private bool _HasNoiseReduction;
        private bool _HasNoiseReductionAutomatic;
        #endregion

        #region Balance

        private bool _HasBalance;

        #endregion

        #region Speech Focus / Spatial Configurator

        private bool _HasSpatialConfigurator;

        #endregion

        #region Wind Reduction

        /// <summary>
        /// Unlike the noise list, this keeps the feature's AvailableValues as they are, so wind
        /// slider indexes line up with the device list.
        /// </summary>
        private List<FeatureValue> WindReductionValues;
        private int _WindReductionMax;
        private int _WindReductionMinAvailable;
        private int _WindReductionValue;
        private bool _HasWindReduction;
        #endregion

        /// <summary>
        /// Holds the IntelliZoom value from just before the latest change. SideLookNarrowFocus puts
        /// it into the "old" side of its spatial configurator log entry.
        /// </summary>
        private int PreviousIntelliZoomValue;
        /// <summary>
        /// Kept on the inverted UI scale, equal to IntelliZoomMax minus the SDK value.
        /// ConvertIntelliZoomFromUi and ConvertIntelliZoomFromSdk translate between the two scales.
        /// </summary>
        private int _IntelliZoom;
        private SideLookNarrowFocusHS _SideLookNarrowFocus;

        /// <summary>
        /// Defaults to Auto until RefreshFeaturesFromProgram reads the program's HearingDirection
        /// feature, if it has one.
        /// </summary>
        private HearingDirectionState _HearingDirectionState = HearingDirectionState.Auto;

        #region ControlVolplusEq
        public RelayCommand ResetNoiseReductionToDefaultCommand { get; set; }
        public RelayCommand ResetWindReductionToDefaultCommand { get; set; }
        public RelayCommand NoiseAutoButtonNoiseReductionCommand { get; set; }
        #endregion

        /// <summary>
        /// Only sets the title and binds the three noise and wind commands; device state is loaded
        /// later by Init.
        /// </summary>
        public ControlCenterViewModel()
        {
            Title = LabelProvider.Get("CC_00");
            ResetNoiseReductionToDefaultCommand =
                new RelayCommand(ResetNoiseReductionToDefault);
            ResetWindReductionToDefaultCommand =
                new RelayCommand(ResetWindReductionToDefault);
            NoiseAutoButtonNoiseReductionCommand = new RelayCommand(AutoNoiseReduction);
        }

        /// <summary>
        /// Only logs the type name when the instance is collected.
        /// </summary>
        ~ControlCenterViewModel()
        {
            this.Log($"[{GetType().Name}] finalizer");
        }

        /// <summary>
        /// Detaches the device property handler and the reconnection handler that Init attached,
        /// after the base cleanup. The device handler is detached only when a device is still
        /// paired.
        /// </summary>
        public override void DeInitialize()
        {
            base.DeInitialize();

            if (SDKManager.Instance.PairedDevice != null)
            {
                SDKManager.Instance.PairedDevice.PropertyChanged -=
                    PairedDevice_PropertyChanged;
            }

            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -=
                Instance_ReconnectionHelperStateChanged;
        }

        private void Instance_ReconnectionHelperStateChanged(ReconnectionHelperState obj)
        {
            // Repeated notifications of the state already recorded are ignored, so navigation
            // happens once per real transition.
            if (obj != oldState)
            {
                // Computed from the previous state before it is overwritten. Leaving Connected
                // pushes "control_center"; coming from any other state pops back to it.
                var navigationType = oldState == ReconnectionHelperState.Connected ?
                    NavigationType.Push : NavigationType.Pop;

                // Updated before the switch, so a handler that re-enters sees the new state and
                // treats a repeat as a duplicate.
                oldState = obj;
                switch (obj)
                {
                    case ReconnectionHelperState.PairedBeforeDFURestart:
                    case ReconnectionHelperState.PairedAfterDFURestart:
                        GoTo("control_center", navigationType);
                        LeavingControlCenter?.Invoke();
                        break;
                    // While charging, the page is closed through ChargingModeAction instead of
                    // navigating, and LeavingControlCenter is not raised.
                    case ReconnectionHelperState.ConnectedWhileCharging:
                        ChargingModeAction();
                        break;
                    // Every state not listed above, Connected included, falls through with
                    // DisconnectedFromCharger: navigate and raise LeavingControlCenter.
                    default:
                    case ReconnectionHelperState.DisconnectedFromCharger:
                        GoTo("control_center", navigationType);
                        LeavingControlCenter?.Invoke();
                        break;
                }
            }
        }

        protected override void ADBNotifiyAction()
        {
        }

        /// <summary>
        /// Has no null checks, so it needs a paired device with an active program. SetBass and
        /// SetTreble call it only after confirming the program is present.
        /// </summary>
        public bool IsBassTrebleLinked()
        {
            var hearAid = SDKManager.Instance.PairedDevice;
            return hearAid.ActiveProgram.IsBassTrebleLinked;
        }

        public override string[] GetStateParameters()
        {
            return base.GetStateParameters();
        }

        /// <summary>
        /// Go Back to Device Detail if Charging 
        /// </summary>
        public override void ChargingModeAction()
        {
            // closePage may be unset; the null-conditional call then does nothing.
            closePage?.Invoke();
        }

        public override void TrackVolumeChanged()
        {
            // Tags the event with the top entry of the navigation stack. The context is null when
            // there is no navigation view model or the stack is empty.
            Action.Controlcenter_ChangeVolume.Track(NavigationViewModel?.NavigationStack
                ?.LastOrDefault());
        }

        protected override void PairedDevice_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // The device is read once here for the later checks, but the streamer branches read
            // SDKManager.Instance.PairedDevice again inside their UI-thread callbacks.
            IHearingSystem hearingAid = SDKManager.Instance.PairedDevice;

            this.Log($"PairedDevice_OnDeviceStateChanged {hearingAid?.BluetoothName}");

            // Returns before the base handler runs, so nothing in the chain reacts to changes
            // while no device is paired.
            if (SDKManager.Instance.PairedDevice == null)
            {
                return;
            }
            base.PairedDevice_PropertyChanged(sender, e);

            // While charging or on an automatic program, only the base handler has run; streamer,
            // EQ, feature and spatial values are left untouched.
            if (IsCharging)
            {
                return;
            }

            if (hearingAid.ActiveProgram.IsAutoProgram)
            {
                return;
            }

            // Property names are compared as literal strings against the device's change
            // notifications, so a renamed device property would silently stop updating these
            // fields.
            if (e.PropertyName == "StreamerLeftVolume")
            {
                UiThreadRunner.Run(() =>
                {
                    Set(ref _StreamerVolumeLeft,
                        SDKManager.Instance.PairedDevice.StreamerLeftVolume,
                        nameof(StreamerVolumeLeft));

                    UpdateStreamerMasterVolume();
                });
            }

            if (e.PropertyName == "StreamerRightVolume")
            {
                UiThreadRunner.Run(() =>
                {
                    Set(ref _StreamerVolumeRight,
                        SDKManager.Instance.PairedDevice.StreamerRightVolume,
                        nameof(StreamerVolumeRight));

                    UpdateStreamerMasterVolume();
                });
            }

            if (e.PropertyName == "IsAdaptiveStreamerActive")
            {
                UiThreadRunner.Run(() =>
                {
                    Set(ref _HearingAidAdaptiveStreamerActive,
                        SDKManager.Instance.PairedDevice.IsAdaptiveStreamerActive,
                        nameof(HearingAidAdaptiveStreamerActive));
                });
            }

            // These flags record whether a mute flag really changed, so the dependent Enabled
            // properties are re-raised only in that case.
            var hasToRaiseLeftPropertyChanged = false;
            var hasToRaiseRightPropertyChanged = false;

            if (e.PropertyName == "IsStreamerLeftMute")
            {
                // Unlike the volume branches, Set runs here on the calling thread so that its
                // changed result is available right away. Only the master volume recalculation is
                // posted to the UI thread.
                hasToRaiseLeftPropertyChanged = Set(ref _IsStreamerLeftMute,
                    SDKManager.Instance.PairedDevice.IsStreamerLeftMute,
                    nameof(IsStreamerLeftMute));

                UiThreadRunner.Run(() =>
                {
                    UpdateStreamerMasterVolume();
                });
            }

            if (e.PropertyName == "IsStreamerRightMute")
            {
                hasToRaiseRightPropertyChanged = Set(ref _IsStreamerRightMute,
                    SDKManager.Instance.PairedDevice.IsStreamerRightMute,
                    nameof(IsStreamerRightMute));

                UiThreadRunner.Run(() =>
                {
                    UpdateStreamerMasterVolume();
                });
            }

            if (hasToRaiseLeftPropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeLeftEnabled");
            }

            if (hasToRaiseRightPropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeRightEnabled");
            }

            // Uses a non-short-circuit | so the master enabled state is re-raised when either
            // side's mute changed.
            if (hasToRaiseLeftPropertyChanged | hasToRaiseRightPropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");
            }

            // Everything below runs on the UI thread. An ActiveProgram change matches two groups,
            // so it refreshes both the program features and the spatial parameters.
            UiThreadRunner.Run(() =>
            {
                if (e.PropertyName == "Features" || e.PropertyName == "ActiveProgram"
                    || e.PropertyName == "BalanceVolume")
                {
                    RefreshFeaturesFromProgram(hearingAid.ActiveProgram);
                }

                if (e.PropertyName == "BassMiddleTrebleVolume")
                {
                    RefreshBassMiddleTreble(hearingAid.ActiveProgram);
                }

                if (e.PropertyName == "ActiveProgram" || e.PropertyName == "SideLookNarrowFocus"
                    || e.PropertyName == "IntelliZoom")
                {
                    RefreshSpatialParameters(hearingAid);
                }

                if (e.PropertyName == "IsAdaptiveStreamerAvailable")
                {
                    RaisePropertyChanged("HasAdaptiveStreamer");
                }
            });
        }

        /// <summary>
        /// Updates the configurator flag from the program, and loads zoom and direction only when
        /// the configurator is shown, then re-raises the derived spatial properties.
        /// </summary>
        private void RefreshSpatialParameters(IHearingSystem hearingSystem)
        {
            HasSpatialConfigurator = hearingSystem.ActiveProgram.HasSpatialConfigurator;

            if (HasSpatialConfigurator)
            {
                // The SDK zoom is inverted to the UI scale and stored without writing back. For
                // example, with IntelliZoomMax 10 an SDK value of 3 becomes 7.
                UpdateIntelliZoomSilently(ConvertIntelliZoomFromSdk(hearingSystem.IntelliZoom));
                // Set is used on the field so the SideLookNarrowFocus setter, which writes to the
                // device and logs, is bypassed.
                Set(ref _SideLookNarrowFocus,
                        SDKManager.Instance.PairedDevice.SideLookNarrowFocus,
                        nameof(SideLookNarrowFocus));
                
                RaisePropertyChanged(nameof(Is360ButtonUsable));
                RaisePropertyChanged(nameof(IsAutoButtonActived));
                RaisePropertyChanged(nameof(SpatialImageResource));
                RaisePropertyChanged(nameof(IsIntelliZoomAvailable));
            }
        }

        /// <summary>
        /// Refreshes the bass middle treble.
        /// </summary>
        public void RefreshBassMiddleTreble(IProgram program)
        {
            // The following check reads the public getter, which also returns false when app
            // configuration hides the control. In that case the band values are not refreshed.
            HasBassMiddleTreble = program.HasBassMiddleTreble;

            if (HasBassMiddleTreble)
            {
                HasMiddleBand = program.BassMiddleTrebleVolume.HasMiddle;

                Set(ref _BassValue, program.BassMiddleTrebleVolume.Bass, nameof(BassValue));
                // The middle value is copied only when the program has a middle band; otherwise
                // _MiddleValue keeps its previous value.
                if (HasMiddleBand)
                {
                    Set(ref _MiddleValue, program.BassMiddleTrebleVolume.Middle, nameof(MiddleValue));
                }

                Set(ref _TrebleValue, program.BassMiddleTrebleVolume.Treble, nameof(TrebleValue));
            }
        }

        /// <summary>
        /// Refreshes the features from program.
        /// </summary>
        public void RefreshFeaturesFromProgram(IProgram program)
        {
            // Hearing Direction
            if (program.HasFeature(FeatureType.HearingDirection))
            {
                // The device value is converted to HearingDirectionState. The label is re-raised
                // only when Set reports a real change, and the device is not written from here.
                IFeature hearingDirection = program.Features[FeatureType.HearingDirection];
                if (Set(ref _HearingDirectionState, hearingDirection.Value.ToHearingDirectionState(),
                    nameof(HearingDirectionState)))
                {
                    RaisePropertyChanged("HearingDirectionLabel");
                }
            }

            // Noise Reduction
            HasNoiseReduction = program.HasFeature(FeatureType.NoiseReduction);
            // The getter also returns false when configuration hides the control, so a hidden
            // noise control leaves its list and index unrefreshed.
            if (HasNoiseReduction)
            {
                IFeature noiseReduction = program.Features[FeatureType.NoiseReduction];
                // The underlying value is one element too long
                NoiseReductionValues = noiseReduction.AvailableValues
                    .Where(x => x != FeatureValue.Automatic).ToList();

                HasNoiseReductionAutomatic = noiseReduction.AvailableValues.Contains(FeatureValue.Automatic);

                // The maximum is the last index of the filtered list. Four available values of
                // which one is Automatic leave three entries, so the maximum is 2.
                NoiseReductionMax = NoiseReductionValues.Count() - 1;
                // MinimumAvailableIndex is taken from the feature as it is and bounds the slider
                // from below.
                NoiseReductionMinAvailable = noiseReduction.MinimumAvailableIndex;

                // In automatic mode only the flag changes and the previous manual index is kept. A
                // manual value is converted to its index in the filtered list, which is -1 if it
                // is absent.
                if (noiseReduction.Value == FeatureValue.Automatic)
                {
                    IsNoiseReductionInAutomaticMode = true;
                }
                else
                {
                    IsNoiseReductionInAutomaticMode = false;
                    Set(ref _NoiseReductionValue, NoiseReductionValues.IndexOf(noiseReduction.Value),
                    nameof(NoiseReductionValue));
                }
            }

            // Wind Reduction
            HasWindReduction = program.HasFeature(FeatureType.WindReduction);
            if (HasWindReduction)
            {
                IFeature windReduction = program.Features[FeatureType.WindReduction];
                // Wind keeps the full list, so the index stored below maps straight onto the
                // device's AvailableValues.
                WindReductionValues = windReduction.AvailableValues;
                WindReductionMax = WindReductionValues.Count() - 1;
                WindReductionMinAvailable = windReduction.MinimumAvailableIndex;
                Set(ref _WindReductionValue, WindReductionValues.IndexOf(windReduction.Value),
                    nameof(WindReductionValue));
            }

            // Balance
            HasBalance = program.HasBalance;
            if (HasBalance)
            {
                // The slider runs opposite to the device value. With the maximum at 4 and a device
                // balance of 1, BalanceProgress becomes 4 - 1 = 3. A missing BalanceVolume reads
                // as 0 for both.
                MaxBalance = SDKManager.Instance.PairedDevice.ActiveProgram.BalanceVolume?.Max ?? 0;
                int balanceProgressValue = MaxBalance - (SDKManager.Instance.PairedDevice
                    .ActiveProgram.BalanceVolume?.Value ?? 0);
                // Written to the backing field so the BalanceProgress setter, which writes back to
                // the device, is skipped.
                Set(ref _BalanceProgress, balanceProgressValue, nameof(BalanceProgress));
            }
        }

        #region Label
        /// <summary>
        /// Each label calls LabelProvider.Get on every read rather than caching the text.
        /// </summary>
        public string LabelMainVolumeControlTitle => LabelProvider.Get("CC_01");
        public string LabelHearingAidVolumeTitle => LabelProvider.Get("CC_02");
        public string LabelStreamerVolumeTitle => LabelProvider.Get("CC_06");
        public string LabelAdaptiveVolume => LabelProvider.Get("CC_37");
        public string LabelMerge => LabelProvider.Get("CC_07");
        public string LabelSplit => LabelProvider.Get("CC_08");
        public string ButtonTextSave => LabelProvider.Get("CC_38");
        public string LabelSpeechFocusTitle => LabelProvider.Get("CC_07");
        public string LabelSpeechFocusSettingAuto => LabelProvider.Get("CC_08");
        public string LabelSpeechFocusSettingNarrow => LabelProvider.Get("CC_09");
        public string LabelSpeechFocusSettingMedium => LabelProvider.Get("CC_10");
        public string LabelSpeechFocusSettingWide => LabelProvider.Get("CC_11");
        public string LabelSpatialTitle => LabelProvider.Get("CC_07");
        public string LabelTrebleBassTitle => LabelProvider.Get("CC_15");
        public string LabelNoiseWindTitle => LabelProvider.Get("CC_12");
        public string LabelNoiseControl => LabelProvider.Get("CC_13");
        public string LabelWindControl => LabelProvider.Get("CC_14");
        public string SavButtonTitle => LabelProvider.Get("CC_09");
        public string PhoneModeTitle => LabelProvider.Get("PHM_00");
        public string PhoneModeDescription => LabelProvider.Get("PHM_01");
        public string BalanceTitle => LabelProvider.Get("CC_19");
        public string BalanceSxText => LabelProvider.Get("CC_20");
        public string BalanceDxText => LabelProvider.Get("CC_21");
        public string ToastMessageProgramSaved => LabelProvider.Get("SP_18");
        public string ToastMessageProgramDeleted => LabelProvider.Get("SP_19");
        public string LabelMiddle => LabelProvider.Get("CC_17");
        public string LabelTreble => LabelProvider.Get("CC_18");
        public string LabelBass => LabelProvider.Get("CC_16");
        #endregion

        /// <summary>
        /// Needs a paired device with an active program, since the three refresh calls below
        /// dereference it without checks.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Every Init resets the volume view to merged, whatever state was shown before.
            VolumeState = TelririaVolumeControlState.Merged;

            RefreshFeaturesFromProgram(SDKManager.Instance.PairedDevice.ActiveProgram);
            RefreshBassMiddleTreble(SDKManager.Instance.PairedDevice.ActiveProgram);
            RefreshSpatialParameters(SDKManager.Instance.PairedDevice);
            // Removing the handler before adding it keeps a single subscription when Init runs
            // more than once.
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -=
                Instance_ReconnectionHelperStateChanged;
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged +=
                Instance_ReconnectionHelperStateChanged;
        }

        /// <summary>
        /// The split control is hidden for single-sided fittings and when the device couples left
        /// and right volume.
        /// </summary>
        public override bool HasSplitButton
        {
            get
            {
                if (CurrentFittingConfiguration == HearingSystemFittingConfiguration.MonoRight
                    || CurrentFittingConfiguration
                    == HearingSystemFittingConfiguration.MonoLeft)
                {
                    return false;
                }

                if (SDKManager.Instance.PairedDevice.IsVolumeCoupled)
                {
                    return false;
                }

                return true;
            }
        }
        public void GoToSaveProgram()
        {
            // The snapshot handler tied to the current program is passed as the navigation
            // argument so the save page can work on it.
            var handler = ProgramSnapshotManager.GetByProgram(CurrentProgram);
            GoTo("save_personal_program"
                            , NavigationType.Push
                            , ""
                            , handler);
        }
        public void GoToEditProgram()
        {
            var handler = ProgramSnapshotManager.GetByProgram(CurrentProgram);
            GoTo("edit_personal_program"
                            , NavigationType.Push
                            , ""
                            , handler);
        }

        /// <summary>
        /// Pushes any named page without a parameter.
        /// </summary>
        public void GoToAppPages(string page) =>
            GoTo(page, NavigationType.Push);
        /// <summary>
        /// Copies streamer volumes, the adaptive flag and the mute flags from the device into
        /// fields without writing back. It re-raises Enabled states only for mute flags that
        /// changed, then calls the base refresh last.
        /// </summary>
        public override void RefreshVolumeFromSDK()
        {
            Set(ref _StreamerVolumeLeft, SDKManager.Instance.PairedDevice
                .StreamerLeftVolume, nameof(StreamerVolumeLeft));
            Set(ref _StreamerVolumeRight, SDKManager.Instance.PairedDevice
                .StreamerRightVolume, nameof(StreamerVolumeRight));
            Set(ref _HearingAidAdaptiveStreamerActive, SDKManager.Instance.PairedDevice
                .IsAdaptiveStreamerActive, nameof(HearingAidAdaptiveStreamerActive));
            var hasToRaiseStreamerLeftMutePropertyChanged =
                Set(ref _IsStreamerLeftMute, SDKManager.Instance.PairedDevice
                .IsStreamerLeftMute, nameof(IsStreamerLeftMute));
            var hasToRaiseStreamerRightMutePropertyChanged =
                Set(ref _IsStreamerRightMute, SDKManager.Instance.PairedDevice
                .IsStreamerRightMute, nameof(IsStreamerRightMute));

            if (hasToRaiseStreamerLeftMutePropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeLeftEnabled");
            }

            if (hasToRaiseStreamerRightMutePropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeRightEnabled");
            }

            if (hasToRaiseStreamerLeftMutePropertyChanged | hasToRaiseStreamerRightMutePropertyChanged)
            {
                RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");
            }

            base.RefreshVolumeFromSDK();
        }

        protected override bool SetIsControlCenterEnabled(bool value)
        {
            // The streamer Enabled properties depend on IsControlCenterEnabled, so they are
            // re-raised and the tab state is tracked only when the base reports a change.
            bool hasChanged = base.SetIsControlCenterEnabled(value);
            if (!hasChanged)
            {
                return false;
            }

            this.Log(
                $"IsStreamerVolumeLeftEnabled {IsStreamerVolumeLeftEnabled} IsStreamerVolumeRightEnabled {IsStreamerVolumeRightEnabled} IsStreamerVolumeMasterEnabled {IsStreamerVolumeMasterEnabled}");
            RaisePropertyChangedOnMainThread("IsStreamerVolumeLeftEnabled");
            RaisePropertyChangedOnMainThread("IsStreamerVolumeRightEnabled");
            RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");
            TrackStateChangeTab();
            return true;
        }

        /// <summary>
        /// A side's slider is usable only while that side is unmuted and the control center is
        /// enabled.
        /// </summary>
        public bool IsStreamerVolumeLeftEnabled
        {
            get
            {
                return (!IsStreamerLeftMute) && IsControlCenterEnabled;
            }
        }
        public bool IsStreamerVolumeRightEnabled
        {
            get
            {
                return (!IsStreamerRightMute) && IsControlCenterEnabled;
            }
        }

        public bool IsStreamerVolumeMasterEnabled
        {
            get
            {
                // IsStreamerMasterMute is true only when both sides are muted, so the master
                // slider stays enabled while either side is unmuted.
                return (!IsStreamerMasterMute) && IsControlCenterEnabled;
            }
        }

        public bool IsStreamerLeftMute
        {
            get
            {
                return _IsStreamerLeftMute;
            }
            set
            {
                // A value equal to the current one stops here, so nothing is written to the device
                // and no notifications are raised.
                if (false
                    == Set(ref _IsStreamerLeftMute, value, nameof(IsStreamerLeftMute))) return;

                RaisePropertyChangedOnMainThread("IsStreamerMasterMute");
                RaisePropertyChangedOnMainThread("IsStreamerVolumeLeftEnabled");
                RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");

                this.Log($"SdkManager call:\tStreamer\tLEFT\tMute {value}");
                // The device is written synchronously on the caller's thread, unlike the streamer
                // volume setters, which use Task.Run.
                SDKManager.Instance.PairedDevice.IsStreamerLeftMute = value;
            }
        }
        public bool IsStreamerRightMute
        {
            get
            {
                return _IsStreamerRightMute;
            }
            set
            {
                if (false
                    == Set(ref _IsStreamerRightMute, value, nameof(IsStreamerRightMute))) return;

                RaisePropertyChangedOnMainThread("IsStreamerMasterMute");
                RaisePropertyChangedOnMainThread("IsStreamerVolumeRightEnabled");
                RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");

                this.Log($"SdkManager call:\tStreamer\tRIGHT\tMute {value}");
                SDKManager.Instance.PairedDevice.IsStreamerRightMute = value;
            }
        }

        public bool IsStreamerMasterMute
        {
            get
            {
                // True only when both sides are muted; one muted side alone reads as not muted.
                return IsStreamerLeftMute && IsStreamerRightMute;
            }
            set
            {
                if (IsStreamerMasterMute != value)
                {
                    // The chained assignment runs the right setter first and then the left, and
                    // each one writes its own side to the device.
                    IsStreamerLeftMute = IsStreamerRightMute = value;

                    RaisePropertyChangedOnMainThread("IsStreamerMasterMute");
                    RaisePropertyChangedOnMainThread("IsStreamerVolumeMasterEnabled");
                }
            }
        }

        public bool StreamerHasMuteFunction
        {
            // Read directly from the paired device on each access, with no cached copy.
            get { return SDKManager.Instance.PairedDevice.HasStreamerMute; }
        }

        /// <summary>
        /// Value to define whether pair hearingaid has Adaptive streamer feature
        /// </summary>
        public bool HasAdaptiveStreamer
        {
            get
            {
                return SDKManager.Instance.PairedDevice.IsAdaptiveStreamerAvailable;
            }
        }

        /// <summary>
        /// Value to define whether pair hearingaid adaptive streamer is active
        /// </summary>
        public bool HearingAidAdaptiveStreamerActive
        {
            get
            {
                return _HearingAidAdaptiveStreamerActive;
            }
            set
            {
                // The previous value is kept for the change log before Set replaces it.
                bool oldValue = _HearingAidAdaptiveStreamerActive;
                if (false ==
                    Set(ref _HearingAidAdaptiveStreamerActive, value, nameof(HearingAidAdaptiveStreamerActive)))
                {
                    return;
                }
                // The new value stays local when the device has no adaptive streamer. Otherwise
                // the device write and the log run on a background task.
                if (HasAdaptiveStreamer)
                {
                    Task.Run(() =>
                    {
                        this.Log($"calling SdkManager call:\tHearingAid\tAdaptiveStreamer\t{value}");
                        SDKManager.Instance.PairedDevice.IsAdaptiveStreamerActive = value;
                        ControlCenterEvent.LogAdaptiveStreamerVolume(oldValue, value);
                    });
                }
            }
        }

        /// <summary>
        /// Min Streamer Volume to set
        /// </summary>
        public int StreamerMinVolume
        {
            // Streamer limits are taken from the hearing aid volume limits.
            get { return HearingAidMinVolume; }
        }

        /// <summary>
        /// Max Streamer Volume to set
        /// </summary>
        public int StreamerMaxVolume
        {
            get { return HearingAidMaxVolume; }
        }

        public int StreamerVolumeLeft
        {
            get
            {
                return _StreamerVolumeLeft;
            }
            set
            {
                // We save the old value before trying to set a new value
                var oldStreamerVolumeLeft = _StreamerVolumeLeft;

                // We set the new value
                if (false == Set(ref _StreamerVolumeLeft, value
                    , nameof(StreamerVolumeLeft))) return;

                // A muted side only updates its local value. The snapshot flag, device write and
                // volume log happen only while the side is unmuted.
                if (!IsStreamerLeftMute)
                {
                    ProgramSnapshotManager.OnProgramPropertyModified(nameof(StreamerVolumeLeft));
                    Task.Run(() =>
                    {
                        this.Log($"SdkManager call:\tStreamer\tLEFT\t{value}");
                        // The task reads the field when it runs, so a later change made before it
                        // runs is the value that gets sent.
                        SDKManager.Instance.PairedDevice.StreamerLeftVolume = _StreamerVolumeLeft;
                    });
                    ControlCenterEvent.LogStreamerVolume(oldStreamerVolumeLeft, value, SideType.left);
                }
            }
        }

        public int StreamerVolumeRight
        {
            get
            {
                return _StreamerVolumeRight;
            }
            set
            {
                // We save the old value before trying to set a new value
                var oldStreamerVolumeRight = _StreamerVolumeRight;

                // We set the new value
                if (false == Set(ref _StreamerVolumeRight, value,
                    nameof(StreamerVolumeRight))) return;

                if (!IsStreamerRightMute)
                {
                    ProgramSnapshotManager.OnProgramPropertyModified(nameof(StreamerVolumeRight));
                    Task.Run(() =>
                    {
                        this.Log($"SdkManager call:\tStreamer\tRIGHT\t{value}");
                        SDKManager.Instance.PairedDevice.StreamerRightVolume = _StreamerVolumeRight;
                    });
                    ControlCenterEvent.LogStreamerVolume(oldStreamerVolumeRight, value, SideType.right);
                }
            }
        }

        public int StreamerVolumeMaster
        {
            get
            {
                return _StreamerVolumeMaster;
            }
            set
            {
                // We save the old value before trying to set a new value
                var oldStreamerVolume = _StreamerVolumeMaster;

                // We set the new value
                if (false == Set(ref _StreamerVolumeMaster, value, nameof(StreamerVolumeMaster)))
                    return;

                // The master change is applied as a delta to each unmuted side, going through the
                // side setters that write to the device. Example: master 10 to 7 with left 10 and
                // right 8 gives left 7 and right 5.
                if (!IsStreamerLeftMute)
                {
                    var newStreamerVolumeLeft = StreamerVolumeLeft - (oldStreamerVolume - value);
                    StreamerVolumeLeft = newStreamerVolumeLeft;
                }
                if (!IsStreamerRightMute)
                {
                    var newStreamerVolumeRight = StreamerVolumeRight - (oldStreamerVolume - value);
                    StreamerVolumeRight = newStreamerVolumeRight;
                }
            }
        }

        public int StreamerVolumeMinMaster
        {
            get
            {
                return _StreamerVolumeMinMaster;
            }
            set
            {
                Set(ref _StreamerVolumeMinMaster, value, nameof(StreamerVolumeMinMaster));
            }
        }

        public bool AreStreamerLeftAndRightSpecular
        {
            get
            {
                return _AreStreamerLeftAndRightSpecular;
            }
            set
            {
                Set(ref _AreStreamerLeftAndRightSpecular, value, nameof(AreStreamerLeftAndRightSpecular));
            }
        }

        private void UpdateStreamerMasterVolume()
        {
            // When exactly one side is muted, the minimum is the plain streamer minimum. Otherwise
            // it is the gap between the sides, so left 8 and right 5 give 3, which stops the
            // master delta from pushing the quieter side below zero.
            if (IsStreamerLeftMute != IsStreamerRightMute)
            {
                StreamerVolumeMinMaster = StreamerMinVolume;
            }
            else
            {
                StreamerVolumeMinMaster = Math.Abs(StreamerVolumeLeft
                    - StreamerVolumeRight);
            }
            // The master starts as the louder side, so left 8 and right 5 give 8.
            var masterVolume = Math.Max(StreamerVolumeLeft
                , StreamerVolumeRight);

            // A muted side is ignored, so the master follows the other side. When both are muted,
            // this branch uses the right side.
            if (IsStreamerLeftMute)
            {
                masterVolume = StreamerVolumeRight;
            }
            else if(IsStreamerRightMute)
            {
                masterVolume = StreamerVolumeLeft;
            }

            // Assigned through the field so the master setter, which would shift both sides, is
            // not triggered.
            Set(ref _StreamerVolumeMaster, masterVolume, nameof(StreamerVolumeMaster));

            AreStreamerLeftAndRightSpecular = ((StreamerVolumeLeft == StreamerVolumeRight) && (IsStreamerLeftMute == IsStreamerRightMute));
        }

        protected override void UpdateMergedView()
        {
            // Merged-view values are recalculated only in the merged state; in split state nothing
            // here runs.
            if (VolumeState != TelririaVolumeControlState.Merged)
            {
                return;
            }
            base.UpdateMergedView();
            UpdateStreamerMasterVolume();
            RaisePropertyChangedOnMainThread("IsStreamerMasterMute");
        }

        public bool HasBassMiddleTreble
        {
            get
            {
                // Reports true only when the program has the control and app configuration does
                // not hide it. The setter stores the program capability alone.
                return _HasBassMiddleTreble && !AppConfigurationProvider.Instance
                    .IsHidden(AppConfigurationItemKey.BassMiddleTrebleControl);
            }

            set
            {
                _HasBassMiddleTreble = value;
                RaisePropertyChanged("HasBassMiddleTreble");
            }
        }

        public int BassMiddleTrebleMin
        {
            get
            {
                // Returns 0 when there is no active program.
                return SDKManager.Instance.PairedDevice.ActiveProgram?.BassMiddleTrebleVolume.Min ?? 0;
            }
        }

        public int BassMiddleTrebleMax
        {
            get
            {
                return SDKManager.Instance.PairedDevice.ActiveProgram?.BassMiddleTrebleVolume.Max ?? 0;
            }
        }

        public int BassValue
        {
            get
            {
                return _BassValue;
            }
            set
            {
                // Property assignments from the UI always write to the device; only the linked
                // counterpart call skips that.
                SetBass(value);
            }
        }

        /// <summary>
        /// With updateSdk false, only local state, snapshot, logs and tracking change. The linked
        /// partner setter passes false to avoid a second device write for the mirrored band.
        /// </summary>
        private void SetBass(int value, bool updateSdk = true)
        {
            // We save the old value before trying to set a new value
            var oldBassValue = _BassValue;

            // We set the new value
            if (false == Set(ref _BassValue, value, nameof(BassValue))) return;

            IProgram program = SDKManager.Instance.PairedDevice.ActiveProgram;

            if (program != null && program.HasBassMiddleTreble)
            {
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(SetBass));
                // When bass and treble are linked, treble mirrors bass with the opposite sign, so
                // bass 3 sets treble to -3. The nested SetTreble then computes bass 3 again, Set
                // reports no change and the recursion stops.
                if (IsBassTrebleLinked())
                {
                    int newTrebleValue = BassValue * -1;
                    
                    SetTreble(newTrebleValue, updateSdk: false);
                }

                // Tracking and logging run even when the SDK write is skipped, so a linked change
                // records both bands.
                if (updateSdk)
                {
                    this.Log($"SdkManager call:\tBass\t{value}");
                    program.BassMiddleTrebleVolume.Bass = value;
                }

                // TrackState Equalizer Dwh
                Dwh.ControlCenterEvent.LogEqualizer(Dwh.EQChannel.Bass, oldBassValue, value);
                ControlCenterEvent.LogEqualizer(EqChannel.Bass, oldBassValue, value);

                Action.Controlcenter_ChangeTrebleAndBass.Track(NavigationViewModel.NavigationStack
                    .LastOrDefault());
            }
        }

        public int MiddleValue
        {
            get
            {
                return _MiddleValue;
            }
            set
            {
                var oldMiddleValue = _MiddleValue;
                // Middle is never linked and always writes to the device after a real change.
                if (false == Set(ref _MiddleValue, value, nameof(MiddleValue))) return;

                IProgram program = SDKManager.Instance.PairedDevice.ActiveProgram;

                if (program != null && program.HasBassMiddleTreble)
                {
                    ProgramSnapshotManager.OnProgramPropertyModified(nameof(MiddleValue));
                    this.Log($"SdkManager call:\tMiddle\t{value}");
                    program.BassMiddleTrebleVolume.Middle = value;

                    // TrackState Equalizer Dwh
                    Dwh.ControlCenterEvent.LogEqualizer(Dwh.EQChannel.Middle, oldMiddleValue, value);
                    ControlCenterEvent.LogEqualizer(EqChannel.Middle, oldMiddleValue, value);

                    Action.Controlcenter_ChangeTrebleAndBass.Track(NavigationViewModel.NavigationStack
                        .LastOrDefault());
                }
            }
        }

        public int TrebleValue
        {
            get
            {
                return _TrebleValue;
            }
            set
            {
                SetTreble(value);
            }
        }

        /// <summary>
        /// Mirrors SetBass: linked treble 2 sets bass to -2 without a device write, and the
        /// mirrored call ends once Set sees no change.
        /// </summary>
        private void SetTreble(int value, bool updateSdk = true)
        {
            var oldTrebleValue = _TrebleValue;
            if (false == Set(ref _TrebleValue, value, nameof(TrebleValue))) return;

            IProgram program = SDKManager.Instance.PairedDevice.ActiveProgram;

            if (program != null && program.HasBassMiddleTreble)
            {
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(SetTreble));
                if (IsBassTrebleLinked())
                {
                    int newBassValue = TrebleValue * -1;
                    SetBass(newBassValue, updateSdk: false);
                }

                if (updateSdk)
                {
                    this.Log($"SdkManager call:\tTreble\t{value}");
                    program.BassMiddleTrebleVolume.Treble = value;
                }

                // TrackState Equalizer Dwh
                Dwh.ControlCenterEvent.LogEqualizer(Dwh.EQChannel.Treble, oldTrebleValue, value);
                ControlCenterEvent.LogEqualizer(EqChannel.Treble, oldTrebleValue, value);

                Action.Controlcenter_ChangeTrebleAndBass.Track(NavigationViewModel.NavigationStack
                        .LastOrDefault());
            }
        }

        public bool HasMiddleBand
        {
            get
            {
                return _HasMiddleBand;
            }
            set
            {
                Set(ref _HasMiddleBand, value, nameof(HasMiddleBand));
            }
        }

        /// <summary>
        /// Resets Bass Middle Treble to default
        /// </summary>
        public void ResetBassMiddleTreble()
        {
            // Does nothing when no device, program or band control is present.
            var bassMiddleTreble = SDKManager.Instance.PairedDevice?.ActiveProgram
                ?.BassMiddleTrebleVolume;
            if (bassMiddleTreble == null)
            {
                return;
            }
            // All three bands are set to one shared DefaultValue from the band control.
            var defaultValue = bassMiddleTreble.DefaultValue;
            bool changes = false;
            if (Set(ref _BassValue, defaultValue, nameof(BassValue)))
            {
                changes = true;
            }
            if (Set(ref _MiddleValue, defaultValue, nameof(MiddleValue)))
            {
                changes = true;
            }
            if (Set(ref _TrebleValue, defaultValue, nameof(TrebleValue)))
            {
                changes = true;
            }
            // The device Reset is skipped when all three fields already held the default.
            if (!changes)
            {
                return;
            }
            ProgramSnapshotManager.OnProgramPropertyModified(nameof(ResetBassMiddleTreble));
            this.Log($"SdkManager call:\tGain Reset\t{defaultValue}");
            bassMiddleTreble.Reset();
        }

        public int NoiseReductionMax
        {
            get
            {
                return _NoiseReductionMax;
            }
            set
            {
                Set(ref _NoiseReductionMax, value, nameof(NoiseReductionMax));
            }
        }
        public int NoiseReductionMinAvailable
        {
            get
            {
                return _NoiseReductionMinAvailable;
            }
            set
            {
                Set(ref _NoiseReductionMinAvailable, value, nameof(NoiseReductionMinAvailable));
            }
        }

        public int NoiseReductionValue
        {
            get
            {
                return _NoiseReductionValue;
            }
            set
            {
                // IndexOf yields -1 for a value that is missing, and such an index is ignored
                // rather than used to index the feature values.
                if (value == -1)
                {
                    return;
                }
                // We save the old value before trying to set a new value
                var oldNoiseReductionValue = _NoiseReductionValue;
                if(false == Set(ref _NoiseReductionValue, value, nameof(NoiseReductionValue))) return;

                // When the program has no noise reduction feature, the new index stays stored
                // locally but nothing is sent or logged.
                if (!SDKManager.Instance.PairedDevice.ActiveProgram
                    .Features.TryGetValue(FeatureType.NoiseReduction, out var feature))
                {
                    return;
                }
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(NoiseReductionValue));
                this.Log($"SdkManager call:\tNoise\t{value}");
                // The slider index is applied to the feature's full AvailableValues list.
                feature.Value = feature.AvailableValues[value];

                // TrackState Dwh
                Dwh.ControlCenterEvent.LogNoise(feature.AvailableValues[oldNoiseReductionValue].ToString()
                    , feature.Value.ToString());
                ControlCenterEvent.LogNoise(feature.AvailableValues[oldNoiseReductionValue].ToString()
                    , feature.Value.ToString());

                // The flag tells the rule engine that noise was changed from within the app.
                TelririaRuleRequest.Instance.NoiseChangedWithinAppBool = true;

                Action.Controlcenter_ChangeNoiseWind.Track(NavigationViewModel.NavigationStack
                    .LastOrDefault());
            }
        }
        public bool IsNoiseReductionInAutomaticMode
        {
            get
            {
                return _IsNoiseReductionInAutomaticMode;
            }
            set
            {
                // Always raises the change notification, even when the value is the same.
                _IsNoiseReductionInAutomaticMode = value;
                this.Log($"IsNoiseReductionInAutomaticMode {IsNoiseReductionInAutomaticMode} ");
                RaisePropertyChanged("IsNoiseReductionInAutomaticMode");
            }
        }
        public bool HasNoiseReduction
        {
            get
            {
                // Combines program capability with the configuration hide flag, in the same way as
                // HasBassMiddleTreble.
                return _HasNoiseReduction && !AppConfigurationProvider.Instance
                    .IsHidden(AppConfigurationItemKey.NoiseReductionControl);
            }

            set
            {
                _HasNoiseReduction = value;
                RaisePropertyChanged("HasNoiseReduction");
            }
        }
        public bool HasNoiseReductionAutomatic
        {
            get
            {
                return _HasNoiseReductionAutomatic;
            }

            set
            {
                _HasNoiseReductionAutomatic = value;
                RaisePropertyChanged("HasNoiseReductionAutomatic");
            }
        }
        public bool HasBalance
        {
            get
            {
                return _HasBalance && !AppConfigurationProvider.Instance
                    .IsHidden(AppConfigurationItemKey.Balance);
            }

            set
            {
                _HasBalance = value;
                RaisePropertyChanged("HasBalance");
            }
        }
        public bool HasSpatialConfigurator
        {
            get
            {
                return _HasSpatialConfigurator && !AppConfigurationProvider.Instance
                    .IsHidden(AppConfigurationItemKey.Spatial);
            }

            set
            {
                _HasSpatialConfigurator = value;
                RaisePropertyChanged("HasSpatialConfigurator");
            }
        }
        public void ResetNoiseReductionToDefault()
        {
            // Returns early when the program lacks noise reduction or the feature already holds
            // its default.
            if (!SDKManager.Instance.PairedDevice.ActiveProgram
                .Features.TryGetValue(FeatureType.NoiseReduction, out var feature))
            {
                return;
            }
            if (feature.DefaultValue == feature.Value)
            {
                return;
            }
            // The default's position is looked up in the full AvailableValues list.
            var newValue = feature.AvailableValues.IndexOf(feature.DefaultValue);
            // A manual default is set through Set, which notifies the UI. An Automatic default is
            // stored in the field silently, and only this path logs the device call.
            if (feature.DefaultValue != FeatureValue.Automatic)
            {
                Set(ref _NoiseReductionValue, newValue, nameof(NoiseReductionValue));
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(ResetNoiseReductionToDefault));
                feature.SetDefaultValue();
            }
            else
            {
                _NoiseReductionValue = newValue;
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(ResetNoiseReductionToDefault));
                this.Log($"SdkManager call:\tNoise Reset\t{feature.DefaultValue}");
                feature.SetDefaultValue();
            }
        }

        public int WindReductionMax
        {
            get
            {
                return _WindReductionMax;
            }
            set
            {
                Set(ref _WindReductionMax, value, nameof(WindReductionMax));
            }
        }

        public int WindReductionMinAvailable
        {
            get
            {
                return _WindReductionMinAvailable;
            }
            set
            {
                Set(ref _WindReductionMinAvailable, value, nameof(WindReductionMinAvailable));
            }
        }

        public int WindReductionValue
        {
            get
            {
                return _WindReductionValue;
            }
            set
            {
                // The same -1 guard as noise reduction: an index from a failed IndexOf is ignored.
                if (value == -1)
                {
                    return;
                }
                var oldWindReductionValue = _WindReductionValue;

                if (false == Set(ref _WindReductionValue, value, nameof(WindReductionValue))) return;

                if (!SDKManager.Instance.PairedDevice.ActiveProgram
                    .Features.TryGetValue(FeatureType.WindReduction, out var feature))
                {
                    return;
                }
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(WindReductionValue));
                this.Log($"SdkManager call:\tWind\t{value}");
                // The index is applied to AvailableValues, the same list WindReductionValues was
                // filled from.
                feature.Value = feature.AvailableValues[value];

                // TrackState Dwh
                Dwh.ControlCenterEvent.LogWind(feature.AvailableValues[oldWindReductionValue].ToString()
                    , feature.Value.ToString());
                ControlCenterEvent.LogWind(feature.AvailableValues[oldWindReductionValue].ToString()
                    , feature.Value.ToString());

                // The flag tells the rule engine that wind was changed from within the app.
                TelririaRuleRequest.Instance.WindChangedWithinAppBool = true;

                Action.Controlcenter_ChangeNoiseWind.Track(NavigationViewModel.NavigationStack
                    .LastOrDefault());
            }
        }
        public bool HasWindReduction
        {
            get
            {
                return _HasWindReduction && !AppConfigurationProvider.Instance
                    .IsHidden(AppConfigurationItemKey.WindReductionControl);
            }
            set
            {
                _HasWindReduction = value;
                RaisePropertyChanged("HasWindReduction");
            }
        }
        public void AutoNoiseReduction()
        {
            // Only programs whose noise feature offers Automatic can switch; an active automatic
            // mode also returns early.
            if (!HasNoiseReductionAutomatic)
            {
                return;
            }
            int oldNoiseReductionValue = _NoiseReductionValue;

            if (!SDKManager.Instance.PairedDevice.ActiveProgram
                .Features.TryGetValue(FeatureType.NoiseReduction, out var feature))
            {
                return;
            }
            if (IsNoiseReductionInAutomaticMode)
            {
                return;
            }
            // The field is set silently to Automatic's index in the full list.
            // IsNoiseReductionInAutomaticMode is not changed here.
            _NoiseReductionValue = feature.AvailableValues.IndexOf(FeatureValue.Automatic);
            ProgramSnapshotManager.OnProgramPropertyModified(nameof(AutoNoiseReduction));
            feature.Value = FeatureValue.Automatic;

            // TrackState Dwh
            Dwh.ControlCenterEvent.LogNoise(feature.AvailableValues[oldNoiseReductionValue].ToString()
                , feature.Value.ToString());
            ControlCenterEvent.LogNoise(feature.AvailableValues[oldNoiseReductionValue].ToString()
                                , feature.Value.ToString());

            TelririaRuleRequest.Instance.NoiseChangedWithinAppBool = true;

            Action.Controlcenter_ChangeNoiseWind.Track(NavigationViewModel.NavigationStack
                .LastOrDefault());
        }

        public void ResetWindReductionToDefault()
        {
            if (!SDKManager.Instance.PairedDevice.ActiveProgram
                .Features.TryGetValue(FeatureType.WindReduction, out var feature))
            {
                return;
            }
            // The default is looked up in WindReductionValues, which RefreshFeaturesFromProgram
            // must have filled. Unlike the noise reset, this always notifies and writes even when
            // the value is already the default.
            var newValue = WindReductionValues.IndexOf(feature.DefaultValue);
            Set(ref _WindReductionValue, newValue, nameof(WindReductionValue));
            ProgramSnapshotManager.OnProgramPropertyModified(nameof(ResetWindReductionToDefault));
            this.Log($"SdkManager call:\tWind Reset\t{feature.DefaultValue}");
            feature.SetDefaultValue();
        }

        public HearingDirectionState HearingDirectionState
        {
            get
            {
                return _HearingDirectionState;
            }
            set
            {
                var oldHearingDirectionState = _HearingDirectionState;

                // Unknown is never accepted from the UI, and assigning the current state does
                // nothing.
                if (_HearingDirectionState == value || value == HearingDirectionState.Unknown)
                {
                    return;
                }
                Set(ref _HearingDirectionState, value, nameof(HearingDirectionState));
                RaisePropertyChanged("HearingDirectionLabel");
                // When the program has no HearingDirection feature, the local state and label
                // still change but the device is not written.
                if (!SDKManager.Instance.PairedDevice.ActiveProgram.Features
                    .TryGetValue(FeatureType.HearingDirection, out var feature))
                {
                    return;
                }
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(HearingDirectionState));
                this.Log($"SdkManager call:\tHearingDirection\t{value}");
                feature.Value = value.ToFeatureValue();

                // TrackState Dwh
                Dwh.ControlCenterEvent.LogDirection(oldHearingDirectionState.ToString()
                    , value.ToString());
                ControlCenterEvent.LogDirection(oldHearingDirectionState.ToString()
                    , value.ToString());
                TelririaRuleRequest.Instance.HearingDirectionChangedWithinAppBool = true;

                // Every change is logged, but the navigation action is tracked only for non-Auto
                // directions.
                if (_HearingDirectionState != HearingDirectionState.Auto)
                {
                    Action.Controlcenter_ChangeHearingDirection.Track(NavigationViewModel.NavigationStack
                        .LastOrDefault());
                }
            }
        }

        public string HearingDirectionLabel
        {
            get
            {
                // States without a label, Unknown included, show an empty string.
                switch (HearingDirectionState)
                {
                    case HearingDirectionState.Auto:
                        return LabelSpeechFocusSettingAuto;
                    case HearingDirectionState.Narrow:
                        return LabelSpeechFocusSettingNarrow;
                    case HearingDirectionState.Medium:
                        return LabelSpeechFocusSettingMedium;
                    case HearingDirectionState.Wide:
                        return LabelSpeechFocusSettingWide;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Behavior button 360 on activability or not.
        /// </summary>
        public bool Is360ButtonUsable
        {
            get
            {
                return PerformanceLevelHearingAid == SpatialConfigurationAvailabilityHS.SpatialConfigurationAvailable;
            }
        }

        /// <summary>
        /// Behavior button Auto on activability or not.
        /// </summary>
        public bool IsAutoButtonActived
        {
            get
            {
                // Reads the device directly, not the local _SideLookNarrowFocus field.
                if (SDKManager.Instance.PairedDevice.SideLookNarrowFocus ==
                        SideLookNarrowFocusHS.AutoSideNarrowFocus)
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// The PerformanceLevel of the hearing aid.
        /// </summary>
        private SpatialConfigurationAvailabilityHS PerformanceLevelHearingAid
        {
            get
            {
                return SDKManager.Instance.PairedDevice.HearingAidPerformanceLevel;
            }
        }

        /// <summary>
        /// Uri of the current image to display for spatial configurator
        /// </summary>
        public string SpatialImageResource
        {
            get
            {
                // Built from live device values, so the image follows the device even before local
                // fields refresh.
                SideLookNarrowFocusHS sideLookNarrowFocus = SDKManager.Instance.PairedDevice.SideLookNarrowFocus;
                int intelliZoom = SDKManager.Instance.PairedDevice.IntelliZoom;
                IntelliZoomHS intelliZoomSeg = GetIntelliZoomFromSdkInt(intelliZoom);

                return GetSpatialImage(intelliZoomSeg, sideLookNarrowFocus);
            }
        }

        /// <summary>
        /// Convert the value of the Device (1 to 11) in the correct value dedicated to the enum (2 to 12)
        /// </summary>
        /// <param name="value">Value in.</param>
        /// <returns>The correct value to the correct enum.</returns>
        private IntelliZoomHS GetIntelliZoomFromSdkInt(int value)
        {
            // Adds one to the SDK value, so an SDK value of 3 is cast to (IntelliZoomHS)4.
            return (IntelliZoomHS)(value + 1);
        }

        /// <summary>
        /// Convert the value of inverted UI from  (0 to 10) to the normal UI (1 to 11) to the correct enum (2 to 12)
        /// </summary>
        /// <param name="value">Value in.</param>
        /// <returns>The correct value to the correct enum.</returns>
        private IntelliZoomHS GetIntelliZoomFromUiInt(int value)
        {
            // First undoes the UI inversion, then applies the enum offset. With IntelliZoomMax 10,
            // UI 7 becomes SDK 3 and then (IntelliZoomHS)4.
            int sdkValue = ConvertIntelliZoomFromUi(value);
            return GetIntelliZoomFromSdkInt(sdkValue);
        }

        /// <summary>
        /// Gets the spatial image.
        /// </summary>
        /// <returns>The spatial image.</returns>
        /// <param name="intelliZoom">Speech focus element.</param>
        /// <param name="direction">Sens of the image.</param>
        private string GetSpatialImage(IntelliZoomHS intelliZoom, SideLookNarrowFocusHS direction)
        {
            // Only the front direction depends on the zoom level; the other directions map to
            // fixed images, and unknown directions map to an empty string.
            switch (direction)
            {
                case SideLookNarrowFocusHS.RearSideNarrowFocus:
                    return "spatial_configurator_1";
                case SideLookNarrowFocusHS.RightSideNarrowFocus:
                    return "spatial_configurator_4";
                case SideLookNarrowFocusHS.LeftSideNarrowFocus:
                    return "spatial_configurator_2";
                case SideLookNarrowFocusHS.LeftAndRightSidesNarrowFocus:
                    return "spatial_configurator_3";
                case SideLookNarrowFocusHS.FrontSideNarrowFocus:
                    return GetFrontSpatialImage(intelliZoom);
                default: return "";
            }
        }

        /// <summary>
        /// If front configuration is select, give this method in return the good speech focus image.
        /// </summary>
        /// <returns>The front image.</returns>
        /// <param name="intelliZoom">Position of the speech focus value.</param>
        private string GetFrontSpatialImage(IntelliZoomHS intelliZoom)
        {
            // Zoom-specific images appear only when the device reports spatial configuration as
            // available.
            if (PerformanceLevelHearingAid == SpatialConfigurationAvailabilityHS.SpatialConfigurationAvailable)
            {
                this.Log("Slider value" + ((int)intelliZoom).ToString());
                switch (intelliZoom)
                {
                    case IntelliZoomHS.NarrowFocus11:
                        return "spatial_configurator_15";
                    case IntelliZoomHS.NarrowFocus10:
                        return "spatial_configurator_14";
                    case IntelliZoomHS.NarrowFocus9:
                        return "spatial_configurator_13";
                    case IntelliZoomHS.NarrowFocus8:
                        return "spatial_configurator_12";
                    case IntelliZoomHS.NarrowFocus7:
                        return "spatial_configurator_11";
                    case IntelliZoomHS.NarrowFocus6:
                        return "spatial_configurator_10";
                    case IntelliZoomHS.NarrowFocus5:
                        return "spatial_configurator_9";
                    case IntelliZoomHS.NarrowFocus4:
                        return "spatial_configurator_8";
                    case IntelliZoomHS.NarrowFocus3:
                        return "spatial_configurator_7";
                    case IntelliZoomHS.NarrowFocus2:
                        return "spatial_configurator_6";
                    case IntelliZoomHS.NarrowFocus1:
                        return "spatial_configurator_5";
                    default:
                        // Zoom values outside the listed cases, and devices without spatial
                        // availability, share the same fallback image.
                        return "spatial_configurator_7";
                }
            }
            else
            {
                return "spatial_configurator_7";
            }
        }

        public int IntelliZoomMax
        {
            get
            {
                return SDKManager.Instance.PairedDevice.IntelliZoomMax;
            }
        }

        public bool IsIntelliZoomAvailable
        {
            get
            {
                // Zoom is offered only on devices with spatial configuration available and while
                // the local direction is front.
                return SDKManager.Instance.PairedDevice.HearingAidPerformanceLevel ==
                    SpatialConfigurationAvailabilityHS.SpatialConfigurationAvailable &&
                    SideLookNarrowFocus == SideLookNarrowFocusHS.FrontSideNarrowFocus;
            }
        }

        private void UpdateIntelliZoomSilently(int newValue)
        {
            // Records the previous zoom and updates the field without writing to the device or
            // logging, for values that came from the device.
            PreviousIntelliZoomValue = _IntelliZoom;
            Set(ref _IntelliZoom, newValue, nameof(IntelliZoom));
        }

        public int IntelliZoom
        {
            get
            {
                return _IntelliZoom;
            }
            set
            {
                // Continues after Set even when the value is unchanged, so the snapshot flag,
                // device write and log always run.
                var oldIntelliZoomValue = PreviousIntelliZoomValue = _IntelliZoom;
                Set(ref _IntelliZoom, value, nameof(IntelliZoom));

                ProgramSnapshotManager.OnProgramPropertyModified(nameof(IntelliZoom));
                this.Log($"SdkManager call:\tSpatialConfiguration IntelliZoom\t{value}");
                // The UI value is inverted back to the SDK scale before sending; with
                // IntelliZoomMax 10, UI 7 sends 3.
                SDKManager.Instance.PairedDevice.IntelliZoom = ConvertIntelliZoomFromUi(value);

                // TrackState Cloud
                var side = SideLookNarrowFocus.ToString();
                // Logged as "side|zoom" pairs, both on the UI scale.
                ControlCenterEvent.LogSpatialConfigurator($"{side}|{oldIntelliZoomValue}"
                    , $"{side}|{value}");
            }
        }

        /// <summary>
        /// Due to UI constraints, all speech focus images are inverted and start at 0.
        /// </summary>
        /// <returns>The Intellizoom value from UI.</returns>
        /// <param name="uiValue">Speech focus value in UI.</param>
        public int ConvertIntelliZoomFromUi(int uiValue)
        {
            // Mapping is symmetric: with IntelliZoomMax 10, UI 0 and SDK 10 correspond, and so do
            // UI 10 and SDK 0.
            return IntelliZoomMax - uiValue;
        }

        /// <summary>
        /// Due to UI constraints, all speech focus images are inverted and start at 0.
        /// </summary>
        /// <returns>The Intellizoom value from SDK.</returns>
        /// <param name="uiValue">Speech focus value in SDK.</param>
        public int ConvertIntelliZoomFromSdk(int uiValue)
        {
            // The same formula as ConvertIntelliZoomFromUi, because inverting a value twice
            // returns the original.
            return IntelliZoomMax - uiValue;
        }
        /// <summary>
        /// Update the varible "_SideLookNarrowFocus" and give to the SDK the concerned enum.
        /// </summary>
        /// <returns>Return the image present in the hearing directions Droid folder</returns>
        /// <param name="direction">Value of the selected direction</param>
        public string SpatialClickHandler(SideLookNarrowFocusHS direction)
        {
            var oldValue = SideLookNarrowFocus;
            // Choosing the current direction again returns an empty string and sends nothing to
            // the device.
            if (oldValue != direction)
            {
                // Goes through the property setter, so the device is written and the change logged
                // before the image is chosen.
                SideLookNarrowFocus = direction;
                switch (direction)
                {
                    case SideLookNarrowFocusHS.RearSideNarrowFocus:
                        return "spatial_configurator_1";
                    case SideLookNarrowFocusHS.RightSideNarrowFocus:
                        return "spatial_configurator_4";
                    case SideLookNarrowFocusHS.LeftSideNarrowFocus:
                        return "spatial_configurator_2";
                    case SideLookNarrowFocusHS.LeftAndRightSidesNarrowFocus:
                        return "spatial_configurator_3";
                    case SideLookNarrowFocusHS.FrontSideNarrowFocus:
                        // A new front selection shows the image for the first zoom case only when
                        // spatial configuration is available, whatever the current zoom.
                        if (PerformanceLevelHearingAid == SpatialConfigurationAvailabilityHS.SpatialConfigurationAvailable)
                        {
                            return "spatial_configurator_5";
                        }
                        else
                        {
                            return "spatial_configurator_7";
                        }
                    default:
                        return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Converts the value of the intelli zoom to speech focus image.
        /// </summary>
        /// <returns>The front speech focus image.</returns>
        /// <param name="value">Value of the intelli zoom.</param>
        public string SetFrontImageFromIntelliZoom(int value)
        {
            // Takes a UI-scale value, so it is inverted to the SDK scale before the enum lookup.
            return GetFrontSpatialImage(GetIntelliZoomFromUiInt(value));
        }

        /// <summary>
        /// Increases Intellizoom level and update the speech focus image associated.
        /// </summary>
        /// <returns>The speech focus image concerned.</returns>
        public string IncreasesIntelliZoom()
        {
            // Zoom is kept within 0 and IntelliZoomMax. At a limit, the property is not assigned
            // and only the image is recomputed.
            if (IntelliZoom < IntelliZoomMax)
            {
                IntelliZoom += 1;
            }
            return GetFrontSpatialImage(GetIntelliZoomFromUiInt(IntelliZoom));
        }

        /// <summary>
        /// Decreases the speech focus value and modifies the image associated.
        /// </summary>
        /// <returns>The speech focus image concerned.</returns>
        public string DecreasesIntelliZoom()
        {
            if (IntelliZoom > 0)
            {
                IntelliZoom -= 1;
            }
            return GetFrontSpatialImage(GetIntelliZoomFromUiInt(IntelliZoom));
        }

        public SideLookNarrowFocusHS SideLookNarrowFocus
        {
            get
            {
                return _SideLookNarrowFocus;
            }
            set
            {
                var oldValue = _SideLookNarrowFocus;
                // Like IntelliZoom, it continues after Set, so assigning the current direction
                // still writes to the device and logs.
                Set(ref _SideLookNarrowFocus, value, nameof(SideLookNarrowFocus));

                ProgramSnapshotManager.OnProgramPropertyModified(nameof(SideLookNarrowFocus));
                this.Log($"SdkManager call:\tSpatialConfiguration SideLookNarrowfocus\t{value.ToString()}");
                // The log pairs the old direction with PreviousIntelliZoomValue and the new
                // direction with the current zoom.
                SDKManager.Instance.PairedDevice.SideLookNarrowFocus = value;

                // TrackState Cloud
                ControlCenterEvent.LogSpatialConfigurator($"{oldValue.ToString()}|{PreviousIntelliZoomValue}"
                    , $"{value.ToString()}|{IntelliZoom}");
            }
        }
        
        /// <summary>
        /// Sets the spatial360 and Update the Speech Focus image.
        /// </summary>
        /// <returns>The speech focus 360 image.</returns>
        public string SetSpatial360()
        {
            // When the 360 button is not usable, nothing changes and the current image is
            // returned.
            if (!Is360ButtonUsable)
            {
                return SpatialImageResource;
            }
            // The device's 360 zoom and direction presets are copied into local fields silently,
            // so neither setter sends its own device write.
            UpdateIntelliZoomSilently(ConvertIntelliZoomFromSdk(SDKManager.Instance.PairedDevice
                .IntelliZoom360));
            Set(ref _SideLookNarrowFocus, SDKManager.Instance.PairedDevice
                .SideLookNarrowfocus360, nameof(SideLookNarrowFocus));
            ProgramSnapshotManager.OnProgramPropertyModified(nameof(SetSpatial360));
            this.Log("SdkManager call:\tSpatialConfiguration \t360");
            // The single SetSpatial360 device call applies the preset that the fields above
            // already mirror.
            SDKManager.Instance.PairedDevice.SetSpatial360();

            return "spatial_configurator_15";
        }
        
        /// <summary>
        /// Starts at 4 until RefreshFeaturesFromProgram reads the program's balance maximum, or 0
        /// if it has none.
        /// </summary>
        private int _MaxBalance = 4;
        public int MaxBalance
        {
            get
            {
                return _MaxBalance;
            }
            set
            {
                Set(ref _MaxBalance, value, nameof(MaxBalance));
            }
        }

        public bool TipsVisibility
        {
            get
            {
                // Tips are visible only when the app configuration allows them and the tips
                // provider's group list contains "group_1"; a missing provider result counts as
                // absent.
                List<Group> groups = App.TipsProvider.Get()?.GroupList;
                string tipKey = "group_1";
                if (AppConfigurationExtensions.HasTipsVisible())
                {
                    return groups?.FirstOrDefault(x => x.InfoId == tipKey) != null;
                }
                return false;
            }
        }

        /// <summary>
        /// Starts at 2 until a program with balance is refreshed.
        /// </summary>
        private int _BalanceProgress = 2;

        public int BalanceProgress
        {
            get
            {
                return _BalanceProgress;
            }
            set
            {
                int oldValue = _BalanceProgress;
                // An unchanged value stops here; otherwise the snapshot is marked at once and the
                // device write follows on the UI thread.
                if (false == Set(ref _BalanceProgress, value, nameof(BalanceProgress))) return;
                ProgramSnapshotManager.OnProgramPropertyModified(nameof(BalanceProgress));
                UiThreadRunner.Run(() =>
                {   
                    // The inversion is undone on the way back: with MaxBalance 4, progress 3
                    // writes a device balance of 1. This assumes an active program with a
                    // BalanceVolume.
                    SDKManager.Instance.PairedDevice.ActiveProgram.BalanceVolume.Value = MaxBalance - value;
                    // TrackState Dwh
                    Dwh.ControlCenterEvent.LogBalance(oldValue, value);
                    ControlCenterEvent.LogBalance(oldValue, value);
                    Action.Controlcenter_ChangeBalance.Track(NavigationViewModel.NavigationStack
                        .LastOrDefault());
                });
            }
        }
    }
}
