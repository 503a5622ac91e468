/*
 * Adapts one native hearing program to the app's BaseProgram model. Capability flags are read live
 * from the paired system's sound and information managers, and the program type is mapped from the
 * native name label. Tone controls go through one TaltalinBassMiddleTrebleVolume whose bass and
 * treble calculators share the SDK sound-control value. The program also listens for
 * streaming-source changes so that the active program can refresh HasStreamer.
 */
namespace Taltalin.Sdk
{
    using System;
    using System.Collections.Generic;
    using Taltalin.Core.Program;
    using Taltalin.Sdk.Shared;
    using SdkManager;

    /// <summary>
    /// Wraps one native hearing program for the paired device. The constructor needs a paired
    /// Taltalin system, or it throws.
    /// </summary>
    public class TaltalinProgram : BaseProgram
    {
        internal readonly HearingSystemProgram NativeProgram;
        private BassMiddleTrebleVolume _BassMiddleTrebleVolume;
        private TaltalinHearingSystem TaltalinSystem => BaseSDKManager.Instance.PairedDevice as TaltalinHearingSystem;

        /// <summary>
        /// Returns the Taltalin tone control built in the constructor; the base implementation is
        /// reached only if the field is null.
        /// </summary>
        public override BassMiddleTrebleVolume BassMiddleTrebleVolume => this._BassMiddleTrebleVolume ?? base.BassMiddleTrebleVolume;

        internal TaltalinProgram(HearingSystemProgram taltalinProgram) : base(BaseSDKManager.Instance.PairedDevice)
        {
            this.NativeProgram = taltalinProgram;

            // The handler acts only while this program is the system's active program.
            this.TaltalinSystem.OnStreamingSourceChanged += this.TaltalinSystem_OnStreamingSourceChanged;

            // Bass and treble are both built on the single SDK sound-control value; see
            // TaltalinBassMiddleTrebleVolumeCalculator.
            this._BassMiddleTrebleVolume = new TaltalinBassMiddleTrebleVolume(this.TaltalinSystem);
            this._BassMiddleTrebleVolume.BassVolumeCalculator = new TaltalinBassMiddleTrebleVolumeCalculator(this.TaltalinSystem, TaltalinBassMiddleTrebleVolumeCalculator.BassMiddleTrebleType.Bass);
            this._BassMiddleTrebleVolume.TrebleVolumeCalculator = new TaltalinBassMiddleTrebleVolumeCalculator(this.TaltalinSystem, TaltalinBassMiddleTrebleVolumeCalculator.BassMiddleTrebleType.Treble);
        }

        /// <summary>
        /// No name is supplied, so callers have to label programs from ProgramType or Id.
        /// </summary>
        public override string Name => null;

        public override int Id => this.NativeProgram.ProgramId;

        /// <summary>
        /// Both flags report the same SDK availability, so bass and treble are offered as a linked
        /// pair exactly when sound control is available.
        /// </summary>
        public override bool HasBassMiddleTreble => this.TaltalinSystem.SoundManager.IsSoundControlCurrentlyAvailable(this.TaltalinSystem.HearingSystem);

        public override bool IsBassTrebleLinked => this.TaltalinSystem.SoundManager.IsSoundControlCurrentlyAvailable(this.TaltalinSystem.HearingSystem);

        /// <summary>
        /// Any streaming source other than None counts as a streamer for every program, not only
        /// for the active one.
        /// </summary>
        public override bool HasStreamer => this.TaltalinSystem.CurrentStreamingSource != StreamingSource.None;

        public override bool HasSpatialConfigurator
        {
            get
            {
                try
                {
                    // Only the first program in the system's list can offer spatial configuration,
                    // and only when the SDK reports Available or Configured. Any exception while
                    // reading the availability, such as a missing value, is caught below and
                    // reported as false.
                    return this.TaltalinSystem.Programs.IndexOf(this) == 0 &&
                           this.TaltalinSystem.InformationManager.GetSpatialConfigurationAvailability(this.TaltalinSystem.HearingSystem).Object.Value.In(new[] { Core.SpatialConfigurator.SpatialConfigurationAvailabilityValue.Available, Core.SpatialConfigurator.SpatialConfigurationAvailabilityValue.Configured });
                }
                catch (Exception ex)
                {
                    LogUtils.SdkLog(this, ex);
                    return false;
                }
            }
        }

        private void TaltalinSystem_OnStreamingSourceChanged(StreamingSource obj)
        {
            if (this.TaltalinSystem.ActiveProgram != this)
            {
                return;
            }

            // Raised through UiThreadRunner so that bindings update on the UI thread.
            UiThreadRunner.Run(() => this.RaisePropertyChanged(nameof(this.HasStreamer)));
        }

        public override ProgramType ProgramType
        {
            get
            {
                switch (this.NativeProgram.ProgramNameLabel)
                {
                    case (int)ProgramNameLabel.ACUITY_MAP: return ProgramType.Hearing;
                    case (int)ProgramNameLabel.COMFORT: return ProgramType.Comfort;
                    case (int)ProgramNameLabel.ENERGY: return ProgramType.Energy;
                    case (int)ProgramNameLabel.I: return ProgramType.Custom;
                    case (int)ProgramNameLabel.MUSIC: return ProgramType.Music;
                    case (int)ProgramNameLabel.P1: return ProgramType.P1;
                    // P2 maps to Clean rather than to a numbered type.
                    case (int)ProgramNameLabel.P2: return ProgramType.Clean;
                    case (int)ProgramNameLabel.QUIET: return ProgramType.Quiet;
                    case (int)ProgramNameLabel.RESTAURANT: return ProgramType.Custom;
                    case (int)ProgramNameLabel.POTENTIAL: return ProgramType.Automatic;

                    case (int)ProgramNameLabel.MIX:
                    case (int)ProgramNameLabel.TRI_TWIST:
                    case (int)ProgramNameLabel.TRI_TWIST_NAT:
                        return ProgramType.Custom;

                    case (int)ProgramNameLabel.T: return ProgramType.Tt;

                    case (int)ProgramNameLabel.TRI_TWIST_TWIN: return ProgramType.Custom;

                    case (int)ProgramNameLabel.TV: return ProgramType.Tv;

                    case (int)ProgramNameLabel.ASTERISK:
                    case (int)ProgramNameLabel.P3: return ProgramType.P3;

                    case (int)ProgramNameLabel.SINGLE_EAR: return ProgramType.MonaralFreedom;

                    case (int)ProgramNameLabel.STRESS: return ProgramType.Stress;

                    default: return ProgramType.Unknown;
                }
            }
        }

        /// <summary>
        /// No feature map is provided; callers receive null, not an empty dictionary.
        /// </summary>
        public override Dictionary<FeatureType, IFeature> Features => null;

    }
}
