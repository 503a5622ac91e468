/*
 * Sixteen pairing codes from 0x00 to 0x0F, so CfgArcPairNN equals NN and uses only the low four
 * bits of a byte.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandPairing
    {
        CfgArcPair00 = 0x00,
        CfgArcPair01,
        CfgArcPair02,
        CfgArcPair03,
        CfgArcPair04,
        CfgArcPair05,
        CfgArcPair06,
        CfgArcPair07,
        CfgArcPair08,
        CfgArcPair09,
        CfgArcPair10,
        CfgArcPair11,
        CfgArcPair12,
        CfgArcPair13,
        CfgArcPair14,
        CfgArcPair15
    }
}
