/*
 * Balance calculator base that reports native volume limits from two protected fields that
 * subclasses set, and tags itself "NorlebexBalance".
 */
using SdkManager;

namespace Norlebex.Sdk
{
    public abstract class BaseNorlebexBalanceVolumeCalculator : BaseBalanceVolumeCalculator
    {
        protected int _NativeMinVolume;
        protected int _NativeMaxVolume;
        
        internal BaseNorlebexBalanceVolumeCalculator(BaseHearingSystem system) : base(system)
        {
            Tag = "NorlebexBalance";
        }

        protected override int NativeMinVolume => _NativeMinVolume;
        protected override int NativeMaxVolume => _NativeMaxVolume;

    }
}
