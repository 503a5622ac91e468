/*
 * Reads text files packaged with the app through Xamarin.Essentials FileSystem, locating each one
 * as the base folder path joined with the filename. Both methods block on the asynchronous open
 * through Result and turn any exception into a plain answer: false from Exists, an empty string
 * from LoadFile.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace FileProviderLib.Implementations
{
    public class StaticAssetManager
    {
        private readonly FileProvider FileProvider;

        public StaticAssetManager(FileProvider fileManger)
        {
            FileProvider = fileManger;
        }

        public bool Exists(string baseFolderPath, string filename)
        {
            var fullFileName = Path.Combine(baseFolderPath, filename);

            bool exists = false;
            StreamReader sr = null;
            try
            {
                // Existence is tested by actually opening the file; a missing file makes the open
                // throw, and the catch reports that as false.
                using (var stream = FileSystem.OpenAppPackageFileAsync(fullFileName).Result)
                {
                    sr = new StreamReader(stream);
                }
                exists = true;
            }
            catch (Exception)
            {
                exists = false;
            }
            finally
            {
                sr?.Close();
            }
            return exists;
        }

        public string LoadFile(string baseFolderPath, string filename)
        {
            try
            {
                var fullFileName = Path.Combine(baseFolderPath, filename);
                var data = string.Empty;
                using (var stream = FileSystem.OpenAppPackageFileAsync(fullFileName).Result)
                {
                    using (var sr = new StreamReader(stream))
                    {
                        data = sr.ReadToEnd();
                    }
                }
                return data;
            }
            catch
            {
                // An empty string is returned both for a missing asset and for an empty one, so
                // callers cannot tell the two apart.
                return string.Empty;
            }
        }
    }
}
