/*
 * Supplies the file path that FavoritesDataAccess opens as its favorites database.
 */
using Common;

namespace Persistence
{
    public interface ISqlitePath : IManager
    {
        string PathToFavoritesDb();
    }
}
