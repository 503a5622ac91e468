/*
 * Per-ear volume calculator base. The side flag given to the constructor picks the log tag and the
 * property names ("LeftVolume"/"LeftMaxVolume" or the Right pair), and native limits come from
 * fields that subclasses fill.
 */
using SdkManager;

namespace Norlebex.Sdk
{
    public abstract class BaseNorlebexVolumeCalculator : BaseVolumeCalculator
    {
        protected readonly string PropertyName;
        protected readonly string PropertyNameMax;
        protected readonly bool IsLeft;

        protected int _NativeMinVolume;
        protected int _NativeMaxVolume;

        internal BaseNorlebexVolumeCalculator(bool isLeft, BaseHearingSystem system) : base(system) {
            IsLeft = isLeft;
            Tag = IsLeft ? "Left" : "Right";
            PropertyName = IsLeft ? "LeftVolume" : "RightVolume";
            PropertyNameMax = IsLeft ? "LeftMaxVolume" : "RightMaxVolume";
        }

        protected override int NativeMinVolume => _NativeMinVolume;
        protected override int NativeMaxVolume => _NativeMaxVolume;
    }
 
}
