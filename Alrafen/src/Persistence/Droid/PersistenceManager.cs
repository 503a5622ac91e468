/*
 * Provides Android implementations of the persistence interface. User settings pass straight
 * through to PreferenceUtil, feature rows come from a SQLite database file in the personal folder,
 * and firmware data is read as text from files in a fixed directory. Feature queries run
 * GetFeatures, then GetFeaturesForCriteria, then GetConnectionAndroid, which copies the bundled
 * raw resource to the database path whenever the file is missing, so the query runs against an
 * existing file. A factory hands out the manager wrapped in a completed task and declares lazy
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Common;
using Android.Content;
using Android.OS;
using Alrafen;
using Alrafen.Droid;
using System.IO;

namespace Persistence.Droid
{
    // Not strongly typed
    public partial class Resource
    {
        public partial class Raw
        {
            /// <summary>
            /// Resource id opened by GetConnectionAndroid to seed the feature database.
            /// </summary>
            public static int featuredbP5D1= 2130837504;
        }
    }

    /// <summary>
    /// Persistence manager.
    /// Access to persistence store
    /// </summary>
    internal class PersistenceManager : Persistence.IPersistenceManager
    {
        /// <summary>
        /// Context used for the preference calls, the raw resource and the package name; it is set
        /// once by the constructor.
        /// </summary>
        Android.Content.Context mContext = null;
        public PersistenceManager(Android.Content.Context mContext)
        {
            this.mContext = mContext;
        }

        public string MainBundleIdentifier { get { return this.mContext.PackageName; } }

        #region Read/Write of user settings

        public event UserSettingChanged OnUserSettingChanged;

        /// <summary>
        /// Gets the user settings for a given string wildCard
        /// </summary>
        /// <returns>The user settings for wild card.</returns>
        /// <param name="wildCard">Wild card.</param>
        public KeyValuePair<string, object>[] GetUserSettingsForStringWildCard(string wildCard)
        {
            // Matches the wildcard as a case-sensitive substring of each stored key; for example
            // "vol" picks both "main.volume" and "volLevel". Values keep their stored types.
            return (from x in Alrafen.Droid.PreferenceUtil.GetPreferences(mContext) where x.Key.Contains(wildCard) select new KeyValuePair<string, object>(x.Key.ToString(), x.Value)).ToArray();
        }
        public string GetUserSettingAsString(string preferenceName)
        {
            return PreferenceUtil.GetPreferenceAsString(mContext, preferenceName);
        }

        /// <summary>
        /// Gets the user setting as int.
        /// </summary>
        /// <returns>The user setting as int.</returns>
        /// <param name="preferenceName">Preference name.</param>
        public int GetUserSettingAsInt(string preferenceName)
        {
            return PreferenceUtil.GetPreferenceAsInt(mContext, preferenceName);
        }

        /// <summary>
        /// Gets the user setting as bool.
        /// </summary>
        /// <returns>The user setting as bool.</returns>
        /// <param name="preferenceName">Preference name.</param>
        public bool GetUserSettingAsBool(string preferenceName)
        {
            return PreferenceUtil.GetPreferenceAsBool(mContext,preferenceName);
        }
        /// <summary>
        /// Gets the user setting as bool when a bool setting can be not set.
        /// </summary>
        /// <returns>
        ///      -true  -false
        ///      -or null if the setting has not been set.
        /// </returns>
        /// <param name="preferenceName">Preference name.</param>
        public bool? GetUserSettingAsBoolNullable(string preferenceName)
        {
            return PreferenceUtil.GetPreferenceAsBoolNullable(mContext,preferenceName);
        }

        public void SetUserSetting(string preferenceName, string preferenceValue)
        {
            PreferenceUtil.SavePreference(mContext,preferenceName, preferenceValue);
        }


        public void SetUserSetting(string preferenceName, int preferenceValue)
        {
            PreferenceUtil.SavePreference(mContext,preferenceName, preferenceValue);
        }

        public void SetUserSetting(string preferenceName, bool preferenceValue)
        {
            PreferenceUtil.SavePreference(mContext,preferenceName, preferenceValue);
        }

        #endregion

        public void FlushUserSettings()
        {
        }

        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }


        private List<Feature> GetFeaturesForCriteria(string criteria, params object[] args)
        {
            // Called first so the database file is copied from the raw resource if it is absent;
            // this connection is then closed and a fresh one is opened on the same path for the
            // query.
            SQLiteConnection conn = GetConnectionAndroid();
            if (conn != null)
            {
                conn.Close();
                // The criteria text goes into the SQL built by PersistenceGlobals, while args fill
                // its ? placeholders in order.
                var sql = PersistenceGlobals.GetFeaturesSQL(criteria);
                SQLiteConnection   conn2 = new SQLiteConnection(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), PersistenceGlobals.FeatureDatabaseFilename), true);

                var genericlist = conn2.Query<Feature>(sql, args);
                conn2.Close();
                return genericlist;
            }
            return null;//we could not get the database file
        }

        public List<Feature> GetFeatures(string platform, string pricePoint, uint[] environmentIds)
        {

            // The ids are joined straight into the SQL text: {3, 7} gives "(3,7)", and an empty
            // array gives "()".
            var environments = "(" + string.Join(",", environmentIds) + ")";
            string query =
                $"Platform.Name=? and Environment.EnvironmentId in {environments} and PricePoint.Name= ?";


            // The arguments bind to the two placeholders in order, platform first and then price
            // point; null becomes an empty string.
            return GetFeaturesForCriteria(query, platform ?? "", pricePoint ?? "");
        }



        private SQLiteConnection GetConnectionAndroid()
        {
            var filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), PersistenceGlobals.FeatureDatabaseFilename);
            System.Console.WriteLine(filePath);
            // Copies the bundled database only when no file exists, so a file already on disk is
            // kept as it is, including any changes made to it.
            if (!File.Exists(filePath))
            {
                var dataStream = this.mContext.Resources.OpenRawResource(Resource.Raw.featuredbP5D1);

                var fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write);

                ReadWriteStream(dataStream, fileStream);
            }
            // The true flag is SQLite-net's storeDateTimeAsTicks setting.
            return new SQLiteConnection(filePath, true);
        }

        /// <summary>
        /// Copies in 256-byte chunks, writing only the bytes each Read returned: a 600-byte stream
        /// goes out as 256, 256 and 88 bytes, and the loop ends when Read gives 0. Both streams are
        /// closed at the end.
        /// </summary>
        void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            int bytesRead = readStream.Read(buffer, 0, Length);
            // write the required bytes
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead);
                bytesRead = readStream.Read(buffer, 0, Length);
            }
            readStream.Close();
            writeStream.Close();
        }

        #region Firmware


        /// <summary>
        /// Reads the whole file from a fixed directory as text. A missing file gives null, while
        /// other I/O errors are thrown to the caller.
        /// </summary>
        private string GetFirmwareData(string filename)
        {
            string firmware_path = "/data/local/tmp/";
            try
            {
                return File.ReadAllText(Path.Combine(firmware_path, filename));
            }
            catch (FileNotFoundException)
            {
            }
            return null;
        }

        public string GetFirmwareUpdateData()
        {
            return GetFirmwareData("update.rfu");
        }

        public string GetFirmwareRestoreData()
        {
            return GetFirmwareData("restore.rfu");
        }

        #endregion
    }

    #region Creation

    public class PersistenceDroidManagerFactory : IManagerFactory, ICreator<IManager>
    {
        Android.Content.Context context = null;

        public PersistenceDroidManagerFactory(Android.Content.Context context)
        {
            this.context = context;
        }

        #region IManagerFactory implementation

        /// <summary>
        /// Builds the manager synchronously and returns it in an already-completed task.
        /// </summary>
        public System.Threading.Tasks.Task<IManager> CreateInstance()
        {
            return System.Threading.Tasks.Task.FromResult<IManager>(new PersistenceManager(context));
        }

        public List<Type> Dependencies { get { return null; } }

        public ManagerInitializationMode InitializationMode { get { return ManagerInitializationMode.Lazy; } }

        #endregion
    }

    #endregion
}
