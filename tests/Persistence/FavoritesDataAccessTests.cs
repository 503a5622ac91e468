/*
 * Runs FavoritesDataAccess against a real SQLite file. TempSqlitePath gives a new temporary path
 * and is registered as the ISqlitePath singleton before the data access is built. The test saves,
 * reads, renames and deletes one favorite, then removes the file.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Persistence;
using Xunit;

namespace Tests.Persistence
{
    public class FavoritesDataAccessTests
    {
        private class TempSqlitePath : ISqlitePath
        {
            /// <summary>
            /// A new GUID file name for each instance, so runs never share a database.
            /// </summary>
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");
            public string PathToFavoritesDb() => Path;
            public void OnManagerSystemShutdown() { }
            public void OnManagerSystemReady() { }
        }

        [Fact]
        public void SavesReadsUpdatesAndDeletesFavoritesInSqlite()
        {
            var path = new TempSqlitePath();
            // The singleton is set first, so the data access built next finds this path.
            Singleton.Set<ISqlitePath>(new LazySingletonFactory(() => path));
            var favorites = new FavoritesDataAccess();

            var id = favorites.SaveFavorite(new FavoriteDb { FriendlyName = "Cafe", ProgramIndex = 2, Created = new DateTime(2020, 1, 2) });
            Assert.NotEqual(0, id);
            var saved = favorites.GetFavorite(id);
            Assert.Equal("Cafe", saved.FriendlyName);
            Assert.Equal(new DateTime(2020, 1, 2), saved.Created);

            saved.FriendlyName = "Office";
            // Saving a favorite that already has an id updates it and returns the same id instead
            // of adding a row, so the list holds only the new name.
            Assert.Equal(id, favorites.SaveFavorite(saved));
            Assert.Equal(new[] { "Office" }, favorites.GetFavorites().Select(f => f.FriendlyName));

            // Delete returns the number of rows removed: 1 the first time and 0 once the favorite
            // is gone. Reading a deleted id gives null.
            Assert.Equal(1, favorites.DeleteFavorite(id));
            Assert.Equal(0, favorites.DeleteFavorite(id));
            Assert.Null(favorites.GetFavorite(id));
            File.Delete(path.Path);
        }
    }
}
