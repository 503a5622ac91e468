/*
 * Tip layouts: plain tips or an image at the top, bottom, or bottom full.
 */
namespace Telriria.Models
{
    public enum TipType
    {
        Tips,
        ImageAtTop,
        ImageAtBottom,
        ImageAtBottomFull
    }
}
