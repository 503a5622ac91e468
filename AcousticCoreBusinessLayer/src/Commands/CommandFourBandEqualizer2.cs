/*
 * Eight gain codes, 0x98 to 0x9F, for the second set, directly following the first.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandFourBandEqualizer2
    {
        TaEqGainBand0Db = 0x98,
        TaEqGainBand3Db,
        TaEqGainBand6Db,
        TaEqGainBand9Db,
        TaEqGainBandM12Db,
        TaEqGainBandM9Db,
        TaEqGainBandM6Db,
        TaEqGainBandM3Db
    }
}
