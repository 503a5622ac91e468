using FileProviderLib.Implementations;
using System;
using System.Linq;
using Xamarin.Essentials;

namespace FileProviderLib
{
    /// <summary>
    /// Unified storage for app.
    /// </summary>
    public class FileProvider
    {
        #region " Private "

        internal InternalStorageManager InternalStorage;
        internal StaticAssetManager StaticAsset;
        private string _baseFolderPath;

        #endregion

        #region " Public "

        /*
         * The base folder path to load and save resource files from.
         *
         * Should be a relative path seperated by '/' without a filename, for
         * example, "assets/resources".
         */
        protected virtual string BaseFolderPath
        {
            get
            {
                return _baseFolderPath;
            }
        }

        #endregion 

        #region " Methods "

        public FileProvider(string baseFolderPath = default(string))
        {
            // Normalized here so both storage managers see the same path; null becomes "" and "
            // /assets/res" becomes "assets/res".
            _baseFolderPath = NormalizeBaseFolderPath(baseFolderPath);

            // Both managers hold this instance and read the base path through GetBaseFolderPath,
            // so they are built after the path is set.
            InternalStorage = new InternalStorageManager(this);
            StaticAsset = new StaticAssetManager(this);
        }

        public virtual bool Save(string filename, string content)
        {
            // With the default ShouldSave, an existing file in internal storage or in the app
            // package blocks the write and Save returns false.
            if (ShouldSave(filename, content))
            {
                InternalStorage.SaveText(filename, content);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load content from internal storage or assets folder if not available
        /// in internal storage
        /// </summary>
        /// <returns>Body of the file</returns>
        public virtual string Load(string filename)
        {
            // A file in internal storage shadows the bundled asset of the same name.
            if (InternalStorage.Exists(filename))
                return InternalStorage.LoadText(filename);
            else
                return StaticAsset.LoadFile(BaseFolderPath, filename);
        }

        public virtual string LoadFromStaticAsset(string filename)
        {
            return StaticAsset.LoadFile(BaseFolderPath, filename);
        }

        /// <summary>
        /// Check if a file exists in internal storage or asset folder.
        /// </summary>
        public virtual bool Exists(string filename)
        {
            return InternalStorage.Exists(filename) || 
                    StaticAsset.Exists(BaseFolderPath, filename);
        }

        /// <summary>
        /// Check if a file exists in internal storage
        /// </summary>
        public virtual bool ExistsInInternalStorage(string filename)
        {
            return InternalStorage.Exists(filename);
        }

        /// <summary>
        /// Check if a file exists in assets folder
        /// </summary>
        public virtual bool ExistsInStaticAsset(string filename)
        {
            return StaticAsset.Exists(BaseFolderPath, filename);
        }

        /// <summary>
        /// Clear a file, if file name is null clears all contents
        /// </summary>
        public virtual void Clear(string filename = default(string))
        {
            // Only internal storage is touched; bundled assets stay, so Load falls back to them
            // afterwards.
            InternalStorage.Clear(filename);
        }

        public virtual bool ShouldSave(string filename, string content)
        {
            // Saves only when neither storage has the file, so existing content is never
            // overwritten by Save.
            return !Exists(filename);
        }

        #endregion

        #region " Internal "

        internal static string NormalizeBaseFolderPath(string baseFolderPath)
        {
            baseFolderPath = baseFolderPath ?? "";
            // A leading '/' is removed because Path.Combine would otherwise treat the base as
            // rooted and drop the documents folder.
            return baseFolderPath.Trim().TrimStart('/');
        }

        internal string GetBaseFolderPath()
        {
            // Repeats the normalization because a subclass may override BaseFolderPath and bypass
            // the constructor.
            var baseFolderPath = BaseFolderPath ?? "";
            return baseFolderPath.Trim().TrimStart('/');
        }

        #endregion
    }
}
