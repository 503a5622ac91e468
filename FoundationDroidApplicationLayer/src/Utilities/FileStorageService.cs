/*
 * Writes text files to a chosen folder, the MyDocuments special folder by default, or to the
 * public Downloads directory, and reads them back from MyDocuments only.
 */
using System;
using System.IO;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    public class FileStorageService : IFileStorageService
    {
        public void StoreText(string fileName, string text, string path = null)
        {
            string folder = path ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            string filePath = Path.Combine(folder, fileName);

            // Replaces any existing file of the same name.
            File.WriteAllText(filePath, text);
        }

        public void StoreTextToDownloadFolder(string fileName, string text)
        {
            StoreText(fileName, text, Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath);
        }

        /// <summary>
        /// The folder is fixed here, so files stored with a custom path or through
        /// StoreTextToDownloadFolder are not found.
        /// </summary>
        public string ReadText(string fileName)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string filePath = Path.Combine(folder, fileName);
            return File.ReadAllText(filePath);
        }
     }
}
