/*
 * Control center controls: volume, direction, soundproofing, treble and bass, balance, spatial.
 */
namespace Telriria.ViewModels
{
    public enum ControlCenterControl
    {
        Volume,
        HearingDirection,
        Soundproofing,
        TrebleAndBass,
        Balance,
        Spatial
    }
}
