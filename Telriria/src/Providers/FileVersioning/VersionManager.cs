/*
 * Keeps a local SQLite table of version descriptors and keeps it in step with the version
 * collections held by App.VersionProvider. The static constructor sets the database path in the
 * user's personal folder and creates the table before any static member is used. Each read and
 * write opens its own short-lived connection. Most of them swallow exceptions, which then show
 * only as a null or -1 result. Static descriptors are inserted or updated, and a changed image has
 * its cached file deleted; server images are handed one by one to the image provider for checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Helpers;
using LogTracker;
using SettingsProvidersLib.Models;
using SQLite;

namespace Telriria.Providers.FileVersioning
{
    /// <summary>
    /// Table form of VersionDescriptor, with an auto-increment primary key added.
    /// </summary>
    [Table("DbVersionDescriptor")]
    public class DbVersionDescriptor : VersionDescriptor
    {
        [PrimaryKey, AutoIncrement, NotNull]
        public int Id { get; set; }

        public DbVersionDescriptor()
        {
        }

        public DbVersionDescriptor(VersionDescriptor parent)
        {
            // copy from parent all but not "Id"
            var parentProps = parent.GetType().GetProperties();
            foreach (var prop in parentProps)
            {
                // Properties are matched by name between the parent's runtime type and this type,
                // and only writable ones are set; a plain VersionDescriptor has no Id, so Id stays
                // 0 for the auto-increment key.
                var currPropInfo = GetType().GetProperty(prop.Name);
                if (currPropInfo.CanWrite)
                {
                    currPropInfo.SetValue(this, prop.GetValue(parent, null), null);
                }
            }
        }
    }

    public class VersionManager
    {
        public VersionManager()
        {
        }

        static VersionManager()
        {
            // Runs once before any static member is used. PathToDatabase must be set before
            // Register runs, because Register goes on only when Connection can be created, which
            // needs a non-null path.
            var localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            var pathToDatabase = System.IO.Path.Combine(localAppDataFolder, "Telriria_Versioning_DB.sqlite");
            PathToDatabase = pathToDatabase;

            Register<DbVersionDescriptor>();
        }

        static SQLiteConnection _connection;

        static SQLiteConnection Connection
        {
            get
            {
                // Created on the first read and kept afterwards; in this class Register reads it
                // only as a readiness check, and queries open their own connections.
                if (_connection == null && PathToDatabase != null)
                    _connection = new SQLiteConnection(PathToDatabase, true);
                return _connection;
            }
        }

        public static SQLiteConnection CreateConnection()
        {
            return new SQLiteConnection(PathToDatabase, true);
        }

        public static string PathToDatabase { get; set; }

        // This line will actually create the table if it does not exits.
        // There is no need to check manually.
        // See the method SQLite.CreateTable (option can be specified)
        public static void Register<T>()
        {
            if (Connection != null)
            {
                using (var conn = new SQLiteConnection(PathToDatabase, true))
                {
                    int retval = 0;

                    try
                    {
                        // An exception here is swallowed; GetVersionDescriptors then finds no
                        // table and returns null.
                        retval = (int)conn.CreateTable<T>();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        public VersionDescriptor GetVersionDescriptor(VersionDescriptor versionDescriptor)
        {
            return GetVersionDescriptor(versionDescriptor.Key, versionDescriptor.Type, versionDescriptor.Lang);
        }

        public VersionDescriptor GetVersionDescriptor(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            var dbKey = VersionDescriptorDictConverter.GetVersionKey(VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);

            return GetVersionDescriptor(dbKey);
        }

        public VersionDescriptor GetVersionDescriptor(string key)
        {
            // DBKey is the key VersionDescriptorDictConverter builds from name, type and language.
            // The result is the first matching row, or null when there is no match or the query
            // failed.
            var list = GetVersionDescriptors<DbVersionDescriptor>(x => x.DBKey == key);

            if (list == null)
                return null;
            return list.FirstOrDefault();
        }

        public List<T> GetVersionDescriptors<T>(Func<T, bool> whereCond = null, Func<T, IComparable> orderBy = null) where T : new()
        {
            List<T> qry = null;
            using (var conn = new SQLiteConnection(PathToDatabase, true))
            {
                // A null filter matches every row.
                if (whereCond == null)
                    whereCond = arg => true;
                if (conn.TableExists<T>())
                {
                    try
                    {
                        // whereCond is a Func, not an expression tree, so Where binds to LINQ to
                        // Objects and the whole table is read and filtered in memory.
                        var query = conn.Table<T>().Where(whereCond);
                        if (orderBy != null)
                        {
                            query = query.OrderBy(orderBy);
                        }
                        qry = query.ToList();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }

            // Null when the table is missing or the query threw; an empty list when no row
            // matched.
            return qry;
        }

        private int InsertVersionDescriptor(VersionDescriptor versionDescriptor)
        {
            int retval;
            using (var conn = CreateConnection())
            {
                // Stays -1 if the transaction throws; otherwise it holds the value returned by
                // Insert.
                retval = -1;

                try
                {
                    conn.RunInTransaction(() =>
                    {
                        // Copied into the row type so that the stored record gets its own
                        // auto-increment Id.
                        var dbVersionDescriptor = new DbVersionDescriptor(versionDescriptor);

                        retval = conn.Insert(dbVersionDescriptor);
                    });
                }
                catch (Exception)
                {
                }
            }

            return retval;
        }

        private int UpdateVersionDescriptor(DbVersionDescriptor dbVersionDescriptor)
        {
            int retval;
            using (var conn = CreateConnection())
            {
                retval = -1;

                try
                {
                    conn.RunInTransaction(() =>
                    {
                        retval = conn.Update(dbVersionDescriptor);
                    });
                }
                catch (Exception)
                {
                }
            }

            return retval;
        }

        public bool InsertOrUpdateIfNeeded(VersionDescriptor versionDescriptor)
        {
            var dbVersionDescriptor = GetVersionDescriptor(versionDescriptor) as DbVersionDescriptor;

            if (dbVersionDescriptor != null)
            {
                // Example: a stored LastModified earlier than the incoming one updates
                // LastModified and ImageUrl and returns true; a stored value that is equal or
                // later returns false and leaves the row unchanged.
                bool isNewer = dbVersionDescriptor.LastModified < versionDescriptor.LastModified;

                if (isNewer)
                {
                    // copy the new "LastModified" and "Image Url"

                    dbVersionDescriptor.LastModified = versionDescriptor.LastModified;
                    dbVersionDescriptor.ImageUrl = versionDescriptor.ImageUrl;
                    // The update result is not checked, so true means only that a write was
                    // attempted.
                    UpdateVersionDescriptor(dbVersionDescriptor);

                    return true;
                }
                else return false;
            }
            else
            {
                // No row has this key yet: it is inserted and reported as changed, so the caller
                // treats an image seen for the first time as updated.
                InsertVersionDescriptor(versionDescriptor);

                return true;
            }
        }

        public async Task InitFromServerVersionCollectionAsync()
        {
            VersionCollection versionModel = App.VersionProvider.GetServerAsset();
            // Images are checked one after another; an exception is logged and the loop goes on to
            // the next entry.
            foreach (var currVersionDescriptor in versionModel.Images)
            {
                var type = currVersionDescriptor.Value.Type;
                // Image
                if (type == Typology.Image)
                {
                    try
                    {
                        await App.ImageProvider.CheckImageVersion(currVersionDescriptor.Value.Key);
                    }
                    catch (Exception ex)
                    {
                        this.Log(ex.Message);
                    }
                }
            }
        }

        public void InitFromStaticVersionCollection()
        {
            VersionCollection versionModel = App.VersionProvider.GetStaticAsset();
            if (versionModel.Images == null)
                // nothing to do
                return;

            foreach (var currVersionDescriptor in versionModel.Images)
            {
                // update if necessary...
                var retval = InsertOrUpdateIfNeeded(currVersionDescriptor.Value);

                // A changed row means the cached file for that key no longer matches the recorded
                // LastModified, so the file is deleted.
                if (retval) // db has been updated, then delete the cached Image file
                {
                    var type = currVersionDescriptor.Value.Type;

                    // Image
                    if (type == Typology.Image)
                    {
                        App.ImageManager.DeleteFile(currVersionDescriptor.Value.Key);
                    }
                }
            }
        }

        public void ClearImages()
        {
            using (var conn = CreateConnection())
            {
                // clears the table containing Downloaded Images version descriptors.
                var sql = string.Format($"DELETE FROM {conn.TableName<DbVersionDescriptor>()} WHERE {nameof(DbVersionDescriptor.Type)} = {0};");
                // The interpolated string already turns {0} into a literal 0, so the statement
                // deletes the rows whose Type column equals 0; the number of deleted rows goes
                // into cnt.
                int cnt = conn.Execute(sql);
            }
        }
    }
}
