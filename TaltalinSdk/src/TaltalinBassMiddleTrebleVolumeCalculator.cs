/*
 * Maps the one SDK sound-control value onto a bass slider or a treble slider, each in the range 0
 * to 15. Treble reads and writes the value directly, while bass mirrors it as 15 minus the value,
 * so a change on one slider shows up on the other. Any other type reads 0 and writes nothing.
 */
namespace Taltalin.Sdk
{
    using Shared;
    using SdkManager;

    public class TaltalinBassMiddleTrebleVolumeCalculator : BaseBassMiddleTrebleVolumeCalculator
    {
        public enum BassMiddleTrebleType
        {
            Default,
            Bass,
            Middle,
            Treble
        }

        private readonly BassMiddleTrebleType Type;

        private TaltalinHearingSystem TaltalinSystem => this.System as TaltalinHearingSystem;

        protected override int NativeVolume
        {
            get
            {
                if (this.Type == BassMiddleTrebleType.Treble)
                {
                    return (int)this.TaltalinSystem.SoundManager.GetSoundControlValueOfHearingSystem(this.TaltalinSystem.HearingSystem).Object;
                }

                if (this.Type == BassMiddleTrebleType.Bass)
                {
                    // Example: an SDK value of 5 reads as treble 5 and as bass 15 - 5 = 10.
                    return this.NativeMaxVolume - (int)this.TaltalinSystem.SoundManager.GetSoundControlValueOfHearingSystem(this.TaltalinSystem.HearingSystem).Object;
                }

                return 0;
            }
            set
            {
                if (this.Type == BassMiddleTrebleType.Treble)
                {
                    this.TaltalinSystem.SoundManager.SetSoundControlOnHearingSystem(this.TaltalinSystem.HearingSystem, (Core.Sound.SoundControlValue)value);
                }

                if (this.Type == BassMiddleTrebleType.Bass)
                {
                    // Setting bass to 12 writes 15 - 12 = 3 to the SDK, which then reads back as
                    // treble 3.
                    this.TaltalinSystem.SoundManager.SetSoundControlOnHearingSystem(this.TaltalinSystem.HearingSystem, (Core.Sound.SoundControlValue)(this.NativeMaxVolume - value));
                }

                // Raised for every type, including Middle and Default, where nothing was written.
                this.RaisePropertyChanged(nameof(BassMiddleTrebleVolume), nameof(NativeVolume));
            }
        }

        protected override int NativeMinVolume => 0;

        protected override int NativeMaxVolume => 15;

        public TaltalinBassMiddleTrebleVolumeCalculator(BaseHearingSystem system, BassMiddleTrebleType type) : base(system)
        {
            this.Type = type;
            // Tag holds the enum name, such as "Bass" or "Treble".
            this.Tag = type.ToString();
        }
    }
}
