/*
 * Eight gain codes, 0xA0 to 0xA7, for the third set, directly following the second.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandFourBandEqualizer3
    {
        TaEqGainBand0Db = 0xA0,
        TaEqGainBand3Db,
        TaEqGainBand6Db,
        TaEqGainBand9Db,
        TaEqGainBandM12Db,
        TaEqGainBandM9Db,
        TaEqGainBandM6Db,
        TaEqGainBandM3Db
    }
}
