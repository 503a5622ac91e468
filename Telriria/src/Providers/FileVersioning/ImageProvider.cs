/*
 * Decides whether an image must be fetched by comparing the server's version with the bundled
 * static version and the version recorded for internal storage, then downloads, saves and records
 * it. DownloadQueue holds keys of downloads in progress so an overlapping call for the same key
 * returns early. GetImage prefers a stored file over the app's assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Android.OS;

namespace Telriria.Providers.FileVersioning
{
    public class ImageProvider {

        /// <summary>
        /// Keys are added before the download is awaited and removed once it fails or is saved.
        /// </summary>
        private List<String> DownloadQueue = new List<string>();

        public ImageProvider()
        {
        }

        public static bool IsImageInBundle(string imageName)
        {
            return imageName.GetDrawableResourceId() != 0;
        }

        public static bool IsImageInInternalStorage(string imageName)
        {
            return App.ImageManager.Exists(imageName);
        }

        public async Task CheckImageVersion(string imageName)
        {
            var version = App.VersionProvider.Get(imageName, SettingsProvidersLib.Models.Typology.Image, App.LanguageCodeProvider.LanguageDescriptor.CountryLanguageCode);
            var staticVersion = App.VersionProvider.GetFromStaticAsset(imageName, SettingsProvidersLib.Models.Typology.Image, App.LanguageCodeProvider.LanguageDescriptor.CountryLanguageCode);
            var internalStorageVersion = App.VersionManager.GetVersionDescriptor(imageName, SettingsProvidersLib.Models.Typology.Image, App.LanguageCodeProvider.LanguageDescriptor.CountryLanguageCode);

            if (DownloadQueue.Contains(version.Key))
            {
                return;
            }

            // A bundled copy wins if its static version is at least as recent; static 5 against
            // server 5 returns here.
            if (IsImageInBundle(imageName) && staticVersion != null && staticVersion.LastModified >= version.LastModified)
            {
                return;
            }

            // The stored copy is kept only when a record exists, the server is not newer and the
            // URL is unchanged; a record at 3 against a server at 4 goes on to download.
            if (IsImageInInternalStorage(imageName) && !(internalStorageVersion == null || (version?.LastModified > internalStorageVersion?.LastModified) || version?.ImageUrl != internalStorageVersion?.ImageUrl))
            {
                return;
            }

            byte[] imageByte = null;
            DownloadQueue.Add(version.Key);

            try
            {
                imageByte = await App.ConnectionHandler.DownloadImage(version.ImageUrl);
            }
            catch (Exception ex)
            {
                this.Log($"{ex}");
            }

            if (imageByte == null)
            {
                // Removing the key on failure lets a later call retry.
                DownloadQueue.Remove(version.Key); 
                return;
            }

            App.ImageManager.SaveImage(imageName, imageByte);
            this.Log("Downloaded image " + imageName);
            // The version is recorded only after the bytes are saved.
            App.VersionManager.InsertOrUpdateIfNeeded(version);
            DownloadQueue.Remove(version.Key);
        }

        public ImageDescriptor GetImage(string imageName)
        {
            ImageDescriptor result = new ImageDescriptor();

            var path = App.ImageManager.NormalizePath(imageName);

            // path is already absolute and Exists normalizes it again; Combine returns a rooted
            // second argument unchanged, so the same file is checked.
            if (App.ImageManager.Exists(path))
            {
                result.ImageSource = ImageDescriptor.Source.InternalStorage;
                result.Path = path;
            }
            else
            {
                result.ImageSource = ImageDescriptor.Source.Assets;
                // Without a stored file the bare name is handed back as an asset.
                result.Path = imageName;
            }

            return result;
        }

    }
}
