/*
 * Implements IFileSystem by passing each call straight to File or Directory, so their exceptions
 * reach the caller unchanged.
 */
using System.IO;

namespace CALVILIO.Common.System.Impl
{
    public class FileSystem : IFileSystem
    {
        public bool ExistsFile(string path)
        {
            return File.Exists(path);
        }

        public bool ExistsFolder(string path)
        {
            return Directory.Exists(path);
        }

        public void EnsureFolderExists(string path)
        {
            // Also creates any missing parent folders, and does nothing when the folder already
            // exists.
            Directory.CreateDirectory(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public string[] ReadAllLines(string path)
        {
            return File.ReadAllLines(path);
        }

        public void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        /// <summary>A missing file is not an error.</summary>
        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public void MoveFile(string source, string destination, bool overwrite)
        {
            // File.Move throws when the destination exists, so overwrite deletes it first. These
            // are two separate steps, so if the move then fails, nothing is left at the
            // destination.
            if (overwrite && File.Exists(destination))
                File.Delete(destination);
            File.Move(source, destination);
        }

        public void CopyFile(string source, string destination, bool overwrite)
        {
            // With overwrite false, an existing destination makes File.Copy throw an IOException.
            File.Copy(source, destination, overwrite);
        }
    }
}
