/*
 * Sixteen absolute volume codes from 0x10 to 0x1F, where level n is 0x10 + n; for example,
 * UctVolAbs07 is 0x17, just above the pairing codes.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandVolume
    {
        UctVolAbs00 = 0x10,
        UctVolAbs01,
        UctVolAbs02,
        UctVolAbs03,
        UctVolAbs04,
        UctVolAbs05,
        UctVolAbs06,
        UctVolAbs07,
        UctVolAbs08,
        UctVolAbs09,
        UctVolAbs10,
        UctVolAbs11,
        UctVolAbs12,
        UctVolAbs13,
        UctVolAbs14,
        UctVolAbs15
    }
}
