/*
 * Tracks a snapshot of each hearing-aid program's settings, taken on the first change, so later
 * edits can be compared with that starting state. ProgramSnapshotManager maps each program to a
 * ProgramSnapshotHandler, creating the handler on first lookup. When a program property changes,
 * OnProgramPropertyModified takes the snapshot once for the current program, then recomputes
 * CanCreatePersonalProgram by comparing the snapshot with the values in the control-center view
 * model. The handler's IsModified compares single features with the active program or the paired
 * device. Reset clears the snapshot, so the next change takes a new one.
 */
using Telriria.Helpers;
using Telriria.ViewModels;
using SdkManager;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Telriria.Models
{
    public class ProgramSnapshotHandler : ObservableObject
    {
        private bool _CanCreatePersonalProgram;

        public ReadOnlyProgram Snapshot { get; private set; }

        public bool CanCreatePersonalProgram {
            get { return _CanCreatePersonalProgram; }
            set { SetProperty(ref _CanCreatePersonalProgram, value); }
        }

        /// <summary>
        /// Read on each access, so it reflects whichever device the SDK has paired at that moment.
        /// </summary>
        IHearingSystem HearingSystem {
            get { return SDKManager.Instance.PairedDevice; }
        }

        public void CreateSnapshotIfNeeded(IProgram program)
        {
            // Only the first call takes a snapshot; later calls keep it until Reset, so the
            // snapshot holds the program's state at that first call.
            if (Snapshot != null) { return; }
            Snapshot = program.CreateSnapshot();
        }

        public bool IsModified(HearingAidFeatureType featureType, IProgram activeProgram)
        {
            // With no snapshot yet, nothing counts as modified.
            if (Snapshot == null) { return false; }
            switch (featureType)
            {
                case HearingAidFeatureType.Balance:
                    // If activeProgram or its BalanceVolume is null, the right side becomes null
                    // instead of throwing.
                    return (Snapshot.BalanceVolume != activeProgram?.BalanceVolume?.Value);

                case HearingAidFeatureType.SpatialConfiguratorIntelliZoom:
                    // The spatial settings are compared with the paired device, not with
                    // activeProgram.
                    return (Snapshot.SpatialConfiguration.IntelliZoom != HearingSystem.IntelliZoom);

                case HearingAidFeatureType.SpatialConfiguratorSideLookNarrowfocus:
                    return Snapshot.SpatialConfiguration.SideLookNarrowFocus != HearingSystem.SideLookNarrowFocus;

                case HearingAidFeatureType.EqualizerBass:
                    return (Snapshot.BassMiddleTrebleVolume.Bass != activeProgram?.BassMiddleTrebleVolume?.Bass);

                case HearingAidFeatureType.EqualizerMiddle:
                    return (Snapshot.BassMiddleTrebleVolume.Middle != activeProgram?.BassMiddleTrebleVolume?.Middle);

                case HearingAidFeatureType.EqualizerTreble:
                    return (Snapshot.BassMiddleTrebleVolume.Treble != activeProgram?.BassMiddleTrebleVolume?.Treble);

                case HearingAidFeatureType.HearingDirection:
                    return IsFeatureModified(activeProgram, FeatureType.HearingDirection);

                case HearingAidFeatureType.NoiseReduction:
                    return IsFeatureModified(activeProgram, FeatureType.NoiseReduction);

                case HearingAidFeatureType.WindReduction:
                    return IsFeatureModified(activeProgram, FeatureType.WindReduction);
                
                case HearingAidFeatureType.LeftVolume:
                    // Volumes, like the spatial settings, are read from the paired device rather
                    // than from the program.
                    return Snapshot.LeftVolume != SDKManager.Instance.PairedDevice.LeftVolume;

                case HearingAidFeatureType.RightVolume:
                    return Snapshot.RightVolume != SDKManager.Instance.PairedDevice.RightVolume;

                case HearingAidFeatureType.StreamerLeftVolume:
                    return Snapshot.StreamerLeftVolume != SDKManager.Instance.PairedDevice.StreamerLeftVolume;

                case HearingAidFeatureType.StreamerRightVolume:
                    return Snapshot.StreamerRightVolume != SDKManager.Instance.PairedDevice.StreamerRightVolume;

                // Feature types without a case here never count as modified.
                default:
                    return false;
            }
        }

        private bool IsFeatureModified(IProgram activeProgram, FeatureType featureType)
        {
            // A feature missing from either the snapshot or the active program counts as
            // unmodified.
            if (!Snapshot.Features.ContainsKey(featureType)) { return false; }
            if (!activeProgram.Features.TryGetValue(featureType, out var feature)) { return false; }
            return Snapshot.Features[featureType].Value != feature.Value;
        }

        /// <summary>
        /// Returns the snapshot's value for the feature, or null when the snapshot lacks that
        /// feature.
        /// </summary>
        public FeatureValue? GetOldValueFromfeature(FeatureType featureType)
        {
            if (!Snapshot.Features.ContainsKey(featureType)) { return null; }
            return Snapshot.Features[featureType].Value;
        }

        public void Reset()
        {
            // Clearing the snapshot makes the next CreateSnapshotIfNeeded call take a fresh one.
            this.Snapshot = null;
            this.CanCreatePersonalProgram = false;
        }
    }

    /// <summary>
    /// Keys are IProgram instances, so two objects for the same program share a handler only if
    /// they compare equal.
    /// </summary>
    public class ProgramSnapshotManager : Dictionary<IProgram, ProgramSnapshotHandler>
    {
        /// <summary>
        /// The view model whose CurrentProgram and control values feed the comparisons; when it is
        /// null, OnProgramPropertyModified does nothing.
        /// </summary>
        readonly ControlCenterViewModel Vm;

        public ProgramSnapshotManager(ControlCenterViewModel vm)
        {
            Vm = vm;
        }

        /// <summary>
        /// Returns the program's handler, adding a new empty one on the first request; a null
        /// program gives null.
        /// </summary>
        public ProgramSnapshotHandler GetByProgram(IProgram program)
        {
            if (program == null) { return null; }
            ProgramSnapshotHandler result;
            if (this.ContainsKey(program))
            {
                result = this[program];
            }
            else
            {
                result = new ProgramSnapshotHandler();
                this[program] = result;
            }
            return result;
        }

        /// <summary>
        /// Called with a property name, but the name is not used. A null CurrentProgram leads to a
        /// null handler, and then nothing is done.
        /// </summary>
        public void OnProgramPropertyModified([CallerMemberName] string propertyName = "")
        {
            if (Vm == null) { return; }
            var programSnapshot = GetByProgram(Vm.CurrentProgram);
            if (programSnapshot == null) { return; }
            // The snapshot must exist before the check below, which reads it without a null test.
            programSnapshot.CreateSnapshotIfNeeded(Vm.CurrentProgram);
            programSnapshot.CanCreatePersonalProgram = CheckIfCanCreatePersonalProgram(Vm, programSnapshot);
        }

        private bool CheckIfCanCreatePersonalProgram(ControlCenterViewModel vm, ProgramSnapshotHandler programSnapshot)
        {
            var snapshot = programSnapshot.Snapshot;
            var activeProgram = SDKManager.Instance.PairedDevice.ActiveProgram;
            // The snapshot balance is mirrored against MaxBalance before comparing. For example,
            // MaxBalance 10 and a snapshot balance of 3 give 7, which must equal BalanceProgress.
            var balanceFromSdk = vm.MaxBalance - snapshot.BalanceVolume;
            if (vm.HasBalance && balanceFromSdk != vm.BalanceProgress) { return true; }
            if (vm.HasSpatialConfigurator)
            {
                if (snapshot.SpatialConfiguration.SideLookNarrowFocus != vm.SideLookNarrowFocus) { return true; }
                // IntelliZoom is converted from the SDK form into the view model's form before
                // comparing, and it counts only while IntelliZoom is available.
                var intelliZoomFromSdk = vm.ConvertIntelliZoomFromSdk(snapshot.SpatialConfiguration.IntelliZoom);
                if (vm.IsIntelliZoomAvailable && intelliZoomFromSdk != vm.IntelliZoom) { return true; }
            }
            // The equalizer bands are compared without any availability check, unlike balance and
            // the spatial settings.
            if (snapshot.BassMiddleTrebleVolume.Bass != vm.BassValue ||
                snapshot.BassMiddleTrebleVolume.Middle != vm.MiddleValue ||
                snapshot.BassMiddleTrebleVolume.Treble != vm.TrebleValue)
            {
                return true;
            }
            // Only snapshot features that the active program still has are compared, and the first
            // difference returns true.
            foreach (var featurePair in snapshot.Features)
            {
                var type = featurePair.Key;
                var value = featurePair.Value.Value;
                if (activeProgram.HasFeature(type))
                {
                    switch (type)
                    {
                        case FeatureType.HearingDirection:
                            if (value != FeatureUtils.ToFeatureValue(vm.HearingDirectionState))
                            {
                                return true;
                            }
                            break;

                        case FeatureType.NoiseReduction:
                            IFeature feature;
                            SDKManager.Instance.PairedDevice.ActiveProgram.Features.TryGetValue(FeatureType.NoiseReduction, out feature);
                            // The view model holds an index into the feature's AvailableValues.
                            // For example, index 1 picks the second available value, which is then
                            // compared with the snapshot value.
                            if (value != feature.AvailableValues[vm.NoiseReductionValue])
                            {
                                //Should work with any NoiseReduction == Auto value (auto or auto_producer_set)
                                if (value != FeatureValue.Auto || !vm.IsNoiseReductionInAutomaticMode)
                                {
                                    // Reached unless the snapshot value is Auto and the view model
                                    // is in automatic mode; that case counts as unchanged whatever
                                    // the index.
                                    return true;
                                }
                            }
                            break;

                        case FeatureType.WindReduction:
                            IFeature feature2;
                            SDKManager.Instance.PairedDevice.ActiveProgram.Features.TryGetValue(FeatureType.WindReduction, out feature2);
                            // Wind reduction uses the same index lookup, without the
                            // automatic-mode exception.
                            if (value != feature2.AvailableValues[vm.WindReductionValue])
                            {
                                return true;
                            }
                            break;
                    }
                }
            }
            // Every compared value matches the snapshot.
            return false;
        }
    }
}
