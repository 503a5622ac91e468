/*
 * Sixteen absolute cross-volume codes from 0xB0 to 0xBF, where level n is 0xB0 + n; for example,
 * CrosVC_Abs_10 is 0xBA.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandCrosVolume
    {
        CrosVC_Abs_00 = 0xB0,
        CrosVC_Abs_01 = 0xB1,
        CrosVC_Abs_02 = 0xB2,
        CrosVC_Abs_03 = 0xB3,
        CrosVC_Abs_04 = 0xB4,
        CrosVC_Abs_05 = 0xB5,
        CrosVC_Abs_06 = 0xB6,
        CrosVC_Abs_07 = 0xB7,
        CrosVC_Abs_08 = 0xB8,
        CrosVC_Abs_09 = 0xB9,
        CrosVC_Abs_10 = 0xBA,
        CrosVC_Abs_11 = 0xBB,
        CrosVC_Abs_12 = 0xBC,
        CrosVC_Abs_13 = 0xBD,
        CrosVC_Abs_14 = 0xBE,
        CrosVC_Abs_15 = 0xBF
    }
}
