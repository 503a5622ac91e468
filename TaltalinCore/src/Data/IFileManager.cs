/*
 * Contract for saving text content under a file name and loading it back.
 */
namespace Taltalin.Core.Data
{
    public interface IFileManager
    {
        void SaveFile(string fileName, string fileContent);
        string LoadFile(string fileName);
    }
}
