/*
 * Eight gain codes, 0xA8 to 0xAF, for the fourth set; together the four sets fill 0x90 to 0xAF.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandFourBandEqualizer4
    {
        TaEqGainBand0Db = 0xA8,
        TaEqGainBand3Db,
        TaEqGainBand6Db,
        TaEqGainBand9Db,
        TaEqGainBandM12Db,
        TaEqGainBandM9Db,
        TaEqGainBandM6Db,
        TaEqGainBandM3Db
    }
}
