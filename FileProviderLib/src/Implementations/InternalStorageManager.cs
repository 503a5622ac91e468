/*
 * Reads, writes, checks and deletes text files in a folder under the documents directory, where
 * the folder is the owning FileProvider's base folder path. Every operation resolves its filename
 * through NormalizePath, which also creates that folder, so even Exists and Clear leave the folder
 * behind.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace FileProviderLib.Implementations
{
    public class InternalStorageManager
    {
        private readonly FileProvider FileProvider;

        public InternalStorageManager(FileProvider fileManger)
        {
            FileProvider = fileManger;
        }

        public void SaveText(string filename, string text)
        {
            string localPath = NormalizePath(filename);
            File.WriteAllText(localPath, text);
        }

        public string LoadText(string filename)
        {
            string localPath = NormalizePath(filename);
            return File.ReadAllText(localPath);
        }

        public bool Exists(string filename)
        {
            string localPath = NormalizePath(filename);
            return File.Exists(localPath);
        }

        /// <summary>
        /// The base folder is read from the FileProvider on each call, so an overridden
        /// BaseFolderPath applies; e.g. base "assets/resources" and "a.txt" give
        /// "&lt;documents&gt;/assets/resources/a.txt".
        /// </summary>
        public string NormalizePath(string filename)
        {
            string libFolderPath =
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            string localFolderPath = Path.Combine(libFolderPath, FileProvider.GetBaseFolderPath());
            Directory.CreateDirectory(localFolderPath);

            return Path.Combine(localFolderPath, filename);
        }

        public void Clear(string fileName = default(string))
        {
            if (fileName != null)
            {
                var localPath = NormalizePath(fileName);
                File.Delete(localPath);
            }
            else
            {
                // A null name removes the whole base folder; resolving "" yields the folder
                // itself, which NormalizePath has just created, so the delete always finds it.
                var localFolderPath = NormalizePath("");
                Directory.Delete(localFolderPath, recursive: true);
            }
        }
    }
}
