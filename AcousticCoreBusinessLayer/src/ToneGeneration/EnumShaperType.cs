/*
 * Three shaper kinds: None, Cos and Lowpass; None is the default value, 0.
 */
namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public enum EnumShaperType
    {
        None,
        Cos,
        Lowpass
    }
}
