using System;
using System.IO;
using Xamarin.Essentials;

namespace MockManager.FileManagerNamespace
{
    public class FileManager : IFileManager
    {
        private readonly string BasePath;

        /// <summary>
        /// basePath is prepended to every name; the empty default resolves from the package root.
        /// </summary>
        public FileManager(string basePath = "")
        {
            BasePath = basePath;
        }

        public string LoadFile(string fileName)
        {
            // Any failure is raised as an IOException naming the file, so callers can tell a
            // missing file from an empty one.
            try
            {
                string filePath = Path.Combine(BasePath, fileName);
                // Blocks on the async open with .Result.
                using (var stream = FileSystem.OpenAppPackageFileAsync(filePath).Result)
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new IOException($"Could not load file '{fileName}'.", ex);
            }
        }
    }
}
