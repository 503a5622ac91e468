/*
 * Sixteen absolute sound balance codes from 0x20 to 0x2F, where level n is 0x20 + n; for example,
 * UctSbAbs09 is 0x29.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandSoundBalance
    {
        UctSbAbs00 = 0x20,
        UctSbAbs01,
        UctSbAbs02,
        UctSbAbs03,
        UctSbAbs04,
        UctSbAbs05,
        UctSbAbs06,
        UctSbAbs07,
        UctSbAbs08,
        UctSbAbs09,
        UctSbAbs10,
        UctSbAbs11,
        UctSbAbs12,
        UctSbAbs13,
        UctSbAbs14,
        UctSbAbs15
    }
}
