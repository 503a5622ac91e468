/*
 * Codes 0x47 and 0x4A to 0x4D, leaving 0x48 and 0x49 unused here.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandSlnf
    {
        UctSlnfOff = 0x47,
        UctSlnfFront = 0x4A,
        UctSlnfBack,
        UctSlnfLeft,
        UctSlnfRight
    }
}
