/*
 * Sixteen absolute IZoom codes from 0x70 to 0x7F, where level n is 0x70 + n; for example,
 * UctIzoom_1DAbs12 is 0x7C.
 */
namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandIZoom
    {
        UctIzoom_1DAbs00 = 0x70,
        UctIzoom_1DAbs01,
        UctIzoom_1DAbs02,
        UctIzoom_1DAbs03,
        UctIzoom_1DAbs04,
        UctIzoom_1DAbs05,
        UctIzoom_1DAbs06,
        UctIzoom_1DAbs07,
        UctIzoom_1DAbs08,
        UctIzoom_1DAbs09,
        UctIzoom_1DAbs10,
        UctIzoom_1DAbs11,
        UctIzoom_1DAbs12,
        UctIzoom_1DAbs13,
        UctIzoom_1DAbs14,
        UctIzoom_1DAbs15
    }
}
