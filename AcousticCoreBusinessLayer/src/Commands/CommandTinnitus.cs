/*
 * Sixteen absolute tinnitus volume codes from 0x30 to 0x3F, where level n is 0x30 + n, so
 * UctTinVolAbs15 is 0x3F, just below the codes at 0x40.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandTinnitus
    {
        UctTinVolAbs00 = 0x30,
        UctTinVolAbs01,
        UctTinVolAbs02,
        UctTinVolAbs03,
        UctTinVolAbs04,
        UctTinVolAbs05,
        UctTinVolAbs06,
        UctTinVolAbs07,
        UctTinVolAbs08,
        UctTinVolAbs09,
        UctTinVolAbs10,
        UctTinVolAbs11,
        UctTinVolAbs12,
        UctTinVolAbs13,
        UctTinVolAbs14,
        UctTinVolAbs15
    }
}
