/*
 * Saves and reads whole text files by name in the app's personal folder, which is resolved once in
 * the constructor. A missing file loads as an empty string, so callers cannot tell it apart from
 * an empty file.
 */
using System.IO;

using Taltalin.Core.Data;
using Android.App;

using SystemEnvironment = System.Environment;

namespace Taltalin.Droid.Data
{
    internal class FileManager : IFileManager
    {
        private readonly string _localPath;

        public FileManager()
        {
            _localPath = SystemEnvironment.GetFolderPath(SystemEnvironment.SpecialFolder.Personal);
        }

        public void SaveFile(string fileName, string fileContent)
        {
            var filePath = Path.Combine(_localPath, fileName);
            // WriteAllText replaces the content of an existing file with the same name.
            File.WriteAllText(filePath, fileContent);
        }

        public string LoadFile(string fileName)
        {
            var filePath = Path.Combine(_localPath, fileName);
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }

            return File.ReadAllText(filePath);
        }
    }
}
