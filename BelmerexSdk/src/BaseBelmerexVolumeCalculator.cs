/*
 * Records which side and path a volume calculator serves, and tags the calculator with the
 * matching hearing-system volume property name.
 */
using SdkManager;

namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexVolumeCalculator : BaseVolumeCalculator
    {
        protected readonly string PropertyName;
        protected readonly bool IsLeft;
        protected readonly bool IsStreamer;

        internal BaseBelmerexVolumeCalculator(bool isLeft, bool isStreamer, BaseHearingSystem system) : base(system)
        {
            var name = isLeft
              ? (isStreamer ? nameof(BelmerexHearingSystem.StreamerLeftVolume) : nameof(BelmerexHearingSystem.LeftVolume))
              : (isStreamer ? nameof(BelmerexHearingSystem.StreamerRightVolume) : nameof(BelmerexHearingSystem.RightVolume));

            // PropertyName and Tag get the same name; for example, isLeft=false with
            // isStreamer=true gives StreamerRightVolume.
            Tag = PropertyName = name;
            IsLeft = isLeft;
            IsStreamer = isStreamer;
        }
    }
}
