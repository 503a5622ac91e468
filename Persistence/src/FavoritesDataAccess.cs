/*
 * Keeps favorites in a SQLite file whose path comes from the registered ISqlitePath. The
 * constructor blocks until that lookup finishes, opens the connection with DateTime values stored
 * as ticks, and ensures the FavoriteDb table exists. Each read, save and delete then runs under
 * one static lock. The manager lifecycle callbacks do nothing.
 */
using System.Linq;
using System.Collections.Generic;
using Common;

namespace Persistence
{
    public class FavoritesDataAccess : IFavoritesDataAccess
    {
        /// <summary>
        /// Static, so every instance takes the same lock even though each instance opens its own
        /// connection.
        /// </summary>
        static readonly object _locker = new object();

		private readonly SQLite.SQLiteConnection Database;

		public FavoritesDataAccess ()
		{
		    var sqlitePathTask = Singleton.Get<ISqlitePath>();
            // Blocks the constructing thread until the path lookup has completed, because Result
            // is read on the next line.
            sqlitePathTask.Wait();
            var favoritesDbPath = sqlitePathTask.Result.PathToFavoritesDb();

			Database = new SQLite.SQLiteConnection ( favoritesDbPath, storeDateTimeAsTicks:true );
			Database.CreateTable<FavoriteDb> ();
		}

        public IEnumerable<FavoriteDb> GetFavorites()
        {
            lock (_locker) {
                // ToList runs the query while the lock is still held; returning the lazy table
                // query would run it after the lock is released.
                return Database.Table<FavoriteDb>().Select(i=>i).ToList();
            }
        }

        public FavoriteDb GetFavorite(int id)
        {
            lock (_locker) {
                return Database.Table<FavoriteDb>().FirstOrDefault(x=>x.Id == id);
            }
        }

        public int SaveFavorite(FavoriteDb item)
        {
            lock (_locker) {
                // A non-zero Id updates the existing row. Zero inserts a new row, and sqlite-net
                // writes the auto-increment key back into item.Id, so both branches return the
                // stored id.
                if (item.Id != 0) {
                    Database.Update(item);
                    return item.Id;
                } else {
					Database.Insert(item);
					return item.Id;
                }
            }
        }

        public int DeleteFavorite(int id)
        {
            lock (_locker) {
                // Returns the number of rows removed, which is 0 when no favorite has that id.
                return Database.Delete<FavoriteDb>(id);
            }
        }

        public void DeleteAllFavorites()
        {
            lock (_locker)
            {
                Database.DeleteAll<FavoriteDb>();
            }
        }
	    
        public void OnManagerSystemShutdown()
		{
		}

		public void OnManagerSystemReady()
		{
		}
    }
}
