/*
 * File and folder operations behind an interface, so callers can be given FileSystem (direct
 * System.IO calls) or another implementation. The move and copy take a flag that allows replacing
 * an existing destination.
 */
namespace CALVILIO.Common.System
{
    public interface IFileSystem
    {
        bool ExistsFile(string path);
        bool ExistsFolder(string path);
        void EnsureFolderExists(string path);
        string ReadAllText(string path);
        string[] ReadAllLines(string path);
        void WriteAllText(string path, string contents);
        void DeleteFile(string path);
        void MoveFile(string source, string destination, bool overwrite);
        void CopyFile(string source, string destination, bool overwrite);
    }
}
