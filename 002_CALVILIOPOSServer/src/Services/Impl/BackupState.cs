/*
 * Persists the last backup report as formatted text in the file backup.state, stored in the folder
 * of the executing assembly, and reads it back. Both reading and writing go through the file
 * system abstraction and retry when an IOException occurs.
 */
namespace CALVILIO.POS.Server.Services.Impl
{
    using System.IO;
    using System.Reflection;
    using CALVILIO.Common.ExceptionHandling;
    using CALVILIO.Common.System;

    public class BackupState : IBackupState
    {
        public const string FILE = "backup.state";

        private readonly IFileSystem fileSystem;

        public BackupState(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        private static string GetFileName()
        {
            return GetFileNameWithPath(FILE);
        }

        public void Report(string message, params object[] args)
        {
            // message is a composite format string whose placeholders are filled from args. For
            // example, "{0}" with a time argument gives that time as text. Only IOException is
            // retried, using Retry(10, 10).
            Try.To(() => fileSystem.WriteAllText(GetFileName(), string.Format(message, args)),
                And.On<IOException>().Retry(10, 10));
        }

        public string GetLastReport()
        {
            // Starts as an empty string, so that value is returned if the read never assigns
            // result.
            string result = string.Empty;
            Try.To(() => result = fileSystem.ReadAllText(GetFileName()),
                And.On<IOException>().Retry(10, 10));
            return result;
        }

        protected static string GetFileNameWithPath(string fileNameWithoutPath)
        {
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string fileName = Path.Combine(assemblyFolder, fileNameWithoutPath);
            return fileName;
        }
    }
}
