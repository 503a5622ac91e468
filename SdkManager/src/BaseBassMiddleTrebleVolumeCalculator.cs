/*
 * Bass, middle and treble calculators use a normalized scale from -5 to 5, centred on zero.
 */
namespace SdkManager
{
    public abstract class BaseBassMiddleTrebleVolumeCalculator : BaseVolumeCalculator
    {
        protected BaseBassMiddleTrebleVolumeCalculator(BaseHearingSystem system) : base(system)
        {
        }

        protected override int NormalizedMaxVolume => 5;
        public override int NormalizedMinVolume => -5;
    }
}
