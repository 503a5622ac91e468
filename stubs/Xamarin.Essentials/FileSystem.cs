// Stand-in for Xamarin.Essentials.FileSystem: the app package's files are the app's Assets folder,
// copied beside the running program.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", filename.Replace('\\', '/'));
            return Task.FromResult<Stream>(File.OpenRead(path));
        }
    }
}
