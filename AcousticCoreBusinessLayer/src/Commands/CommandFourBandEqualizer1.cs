/*
 * Eight gain codes, 0x90 to 0x97, for the first equalizer command set, in declaration order.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandFourBandEqualizer1
    {
        TaEqGainBand0Db = 0x90,
        TaEqGainBand3Db,
        TaEqGainBand6Db,
        TaEqGainBand9Db,
        TaEqGainBandM12Db,
        TaEqGainBandM9Db,
        TaEqGainBandM6Db,
        TaEqGainBandM3Db
    }
}
