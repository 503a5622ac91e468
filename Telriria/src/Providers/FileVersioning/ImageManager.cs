/*
 * Stores and checks downloaded images as files in a folder under the Personal special folder,
 * named by the current country code plus a base folder name. Every per-file call goes through
 * NormalizePath, which also creates that folder, so saving, loading, checking and deleting all use
 * the same per-country location. The parameterless checks compare the server asset's image entries
 * against this storage, and ClearInternalStorage clears version records before removing the
 * folder.
 */
using System;
using System.IO;
using Telriria.Helpers;
using Telriria.Providers;
using Telriria.Providers.Base;
using SettingsProvidersLib.Models;

namespace Telriria.Providers.FileVersioning {
    public class ImageManager : IDynamicFileProvider
    {
        private DateTime _LastUpdate;
        private readonly string _baseFolderPath;

        public ProviderConfig Config => new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, false);

        /// <summary>
        /// The setter discards any value, so reads always return _LastUpdate.
        /// </summary>
        DateTime IDynamicFileProvider.LastUpdate { get => _LastUpdate; set { } }

        /// <summary>
        /// Recomputed on each access, so a country change sends later calls to another folder;
        /// country code IT with the default name gives IT/imageStorage.
        /// </summary>
        private string BaseFolderPath => App.LanguageCodeProvider.LanguageDescriptor.CountryCode + "/"+ _baseFolderPath;

        public ImageManager(string baseFolderPath = "imageStorage")
        {
            _baseFolderPath = baseFolderPath;
        }

        public void SaveImage(string filename, byte[] arrayByteImage)
        {
            var path = NormalizePath(filename);

            this.Log($"Saving in {path}");
            // WriteAllBytes replaces any file already at this path.
            File.WriteAllBytes(path, arrayByteImage);
        }

        public byte[] LoadImage(string filename)
        {
            var path = NormalizePath(filename);
            this.Log($"Loading from {path}");
            // Throws if the file is missing, so callers can check Exists first.
            return File.ReadAllBytes(path);
        }

        public bool Exists(string filename)
        {
            var path = NormalizePath(filename);
            this.Log($"[ImageManager] Exists {path} ?");
            return File.Exists(path);
        }

        public string NormalizePath(string filename)
        {
            string directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string directoryToCreate = System.IO.Path.Combine(directory, BaseFolderPath);
            // Runs on every call, so even a lookup or delete creates the folder; a rooted filename
            // makes Combine return it unchanged.
            System.IO.Directory.CreateDirectory(directoryToCreate);

            return System.IO.Path.Combine(directoryToCreate, filename);
        }

        public void DeleteFile(string fileName)
        {
            var path = NormalizePath(fileName);
            this.Log($"[ImageManager] Delete {path}");
            // File.Delete does nothing when the file is absent.
            File.Delete(path);
        }

        public bool ExistsInInternalStorage()
        {
            var version = App.VersionProvider.GetServerAsset();
            foreach ( var image in version.Images)
            {
                // Only image entries are checked; an empty list yields true, and the first missing
                // file returns false.
                if(image.Value.Type == Typology.Image)
                {
                    if (!Exists(image.Value.Key))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool Exists()
        {
            var serverAsset = App.VersionProvider.GetServerAsset();
            var staticAsset = App.VersionProvider.GetStaticAsset();
            foreach (var image in serverAsset.Images)
            {
                if (image.Value.Type == Typology.Image)
                {
                    // Images shipped in the static asset need no stored copy, so only the others
                    // must exist on disk.
                    if (!staticAsset.Images.ContainsKey(image.Value.Key))
                    {
                        if (!Exists(image.Value.Key))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void ClearInternalStorage()
        {
            // Version records are cleared before the folder, and only the current country's folder
            // is removed.
            App.VersionManager.ClearImages();

            var directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var directoryToDelete = System.IO.Path.Combine(directory, BaseFolderPath);

            this.Log($"[ImageManager] Delete {directoryToDelete}");

            if (System.IO.Directory.Exists(directoryToDelete))
            {
                try
                {
                    // Recursive delete; a failure is logged and swallowed rather than thrown.
                    System.IO.Directory.Delete(directoryToDelete, true);
                }
                catch (Exception ex)
                {
                    this.Log($"[ImageManager] Could not delete folder: {directoryToDelete} - {ex}");
                }

            }
            else
            {
                this.Log($"[ImageManager] Folder not found: {directoryToDelete}");
            }
        }

        public void ClearModel()
        { 
        }
    }
}
