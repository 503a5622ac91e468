using System.Collections.Generic;
using Common;

namespace Persistence
{
    /// <summary>
    ///     Handles management of favorites in a database.
    /// </summary>
	public interface IFavoritesDataAccess : IManager
    {
        /// <summary>
        ///     Gets all favorites.
        /// </summary>
        /// <returns>List of all favorites in the database.</returns>
        IEnumerable<FavoriteDb> GetFavorites();

        /// <summary>
        /// Gets single favorite by id
        /// </summary>
        /// <returns>Matched favorite or null</returns>
        FavoriteDb GetFavorite(int id);

        /// <summary>
        ///     Save a favroite item to database.
        /// </summary>
        /// <param name="item">Favorite item to save to database.</param>
        /// <returns>Id of the new database entry.</returns>
        int SaveFavorite(FavoriteDb item);

        /// <summary>
        ///     Deletes the favorite.
        /// </summary>
        /// <returns>Number of records deleted</returns>
        /// <param name="id">Id of favorite to delete.</param>
		int DeleteFavorite(int id);


        /// <summary>
        ///     Deletes all favorites.
        /// </summary>
        void DeleteAllFavorites();
    }
}
