/*
 * Records the server's lifecycle in two files next to the executing assembly. If the flag file
 * exists, the server counts as started. The state file holds the latest report or stop reason.
 * Every file access goes through SafeIO, which retries on IOException as set by Retry(10, 10).
 */
using System;
using System.IO;
using System.Reflection;
using CALVILIO.Common.ExceptionHandling;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Services.Impl {

    public class ServerState : IServerState {

        public const string STATE_FILE = "server.state";
        public const string FLAG_FILE = "server.ok";

        private readonly IFileSystem fileSystem;
        public ServerState(IFileSystem fileSystem) {
            this.fileSystem = fileSystem;
        }

        private static string GetFlagFileName() {
            return GetFileNameWithPath(FLAG_FILE);
        }

        private static string GetStateFileName() {
            return GetFileNameWithPath(STATE_FILE);
        }

        protected static string GetFileNameWithPath(string fileNameWithoutPath) {
            string base_dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(base_dir, fileNameWithoutPath);
        }

        private static void SafeIO(Action action) {
            Try.To(action, And.On<IOException>().Retry(10, 10));
        }

        private static T SafeIO<T>(Func<T> func) {
            // result keeps default(T) until func returns, and only a completed call's value is
            // stored and returned.
            var result = default(T);
            Try.To(() => result = func(), And.On<IOException>().Retry(10, 10));
            return result;
        }

        public bool IsStarted() {
            return SafeIO(() => fileSystem.ExistsFile(GetFlagFileName()));
        }

        public string GetLastReport() {
            return SafeIO(() => fileSystem.ReadAllText(GetStateFileName()));
        }

        public void Started() {
            // The flag file is written empty, because IsStarted only checks that it exists.
            SafeIO(() => fileSystem.WriteAllText(GetFlagFileName(), string.Empty));
        }

        public void Report(string message) {
            SafeIO(() => fileSystem.WriteAllText(GetStateFileName(), message));
        }

        public void Stopped(string reason) {
            // The flag is removed before the reason is written, so the server already reads as
            // stopped even if the reason cannot be written afterwards.
            SafeIO(() => fileSystem.DeleteFile(GetFlagFileName()));
            SafeIO(() => fileSystem.WriteAllText(GetStateFileName(), reason));
        }
    }
}
