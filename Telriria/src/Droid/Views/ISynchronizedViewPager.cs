/*
 * Exposes a read-write IsSynchronizing flag for view pagers kept in sync.
 */
namespace Telriria.Droid.Views
{
    public interface ISynchronizedViewPager
    {
        bool IsSynchronizing { set; get; }
    }
}
