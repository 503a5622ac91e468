/*
 * Stats side values; undefined is the zero value, then left and right.
 */
namespace Telriria.LogTracker.Entities.Stats
{
    public enum SideType
    {
        undefined,
        left,
        right
    }

}
