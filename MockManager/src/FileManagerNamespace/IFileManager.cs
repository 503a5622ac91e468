/*
 * Reads a named file's whole text, used for configs and responses.
 */
namespace MockManager.FileManagerNamespace
{
    public interface IFileManager
    {
        string LoadFile(string fileName);
    }
}
