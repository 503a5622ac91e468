/*
 * Applies tone changes to a Taltalin system through its single SDK sound-control value. Update
 * converts only the treble argument with TrebleVolumeCalculator and sends the result to the SDK.
 * The bass and middle arguments are only logged.
 */
namespace Taltalin.Sdk
{
    using System;
    using SdkManager;

    public class TaltalinBassMiddleTrebleVolume : BassMiddleTrebleVolume
    {
        private TaltalinHearingSystem TaltalinSystem => this.System as TaltalinHearingSystem;
        internal TaltalinBassMiddleTrebleVolume(BaseHearingSystem system) : base(system)
        {
        }

        /// <summary>
        /// Only Bass is compared with the default and assigned. Treble and middle are not touched
        /// here.
        /// </summary>
        public override void Reset()
        {
            var defaultValue = this.DefaultValue;
            if (this.Bass != defaultValue)
            {
                this.Bass = defaultValue;
            }
        }

        public override bool Update(int bass, int middle, int treble)
        {
            try
            {
                // Returns false when normalizing fails; an SDK exception is logged and also
                // returns false.
                if (!this.TrebleVolumeCalculator.NormalizeValueFromUiToSdk(treble, out int sdkTreble))
                {
                    return false;
                }

                LogUtils.SdkLog(this, $"Setting SoundControl - From UI: B{bass}M{middle}T{treble} - To SDK: {sdkTreble}");
                // The normalized treble is cast straight to the SDK's SoundControlValue and
                // applied to the whole hearing system, not to one side.
                this.TaltalinSystem.SoundManager.SetSoundControlOnHearingSystem(this.TaltalinSystem.HearingSystem, (Core.Sound.SoundControlValue)sdkTreble);

            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, $"exception {ex}");
                return false;
            }

            return true;
        }
    }
}
