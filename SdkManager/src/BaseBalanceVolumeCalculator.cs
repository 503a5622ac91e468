/*
 * Balance calculators map native values onto a normalized scale from 0 to 4.
 */
namespace SdkManager
{
    public abstract class BaseBalanceVolumeCalculator : BaseVolumeCalculator
    {
        protected BaseBalanceVolumeCalculator(BaseHearingSystem system)
            : base(system)
        {
        }

        protected override int NormalizedMaxVolume => 4;
    }
}
