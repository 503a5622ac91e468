/*
 * Six absolute codes, 0x40 to 0x45, numbered from 01 rather than 00.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandProgram
    {
        UctHpAbs01 = 0x40,
        UctHpAbs02,
        UctHpAbs03,
        UctHpAbs04,
        UctHpAbs05,
        UctHpAbs06
    }
}
