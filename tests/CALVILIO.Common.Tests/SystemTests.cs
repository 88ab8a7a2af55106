/*
 * These tests exercise FileSystem and ProcessManager against a real temporary folder and
 * /bin/sleep. xUnit builds a new instance for each test, so each test gets its own uniquely named
 * folder, and Dispose removes it with all its contents.
 */
using System;
using System.Diagnostics;
using System.IO;
using CALVILIO.Common.System.Impl;
using Xunit;

namespace CALVILIO.Common.Tests
{
    public class SystemTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps the folders of separate test instances, and of parallel runs,
        /// apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "calvilio-common-tests-" + Guid.NewGuid().ToString("N"));
        private readonly FileSystem fileSystem = new FileSystem();

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void MoveFile_with_overwrite_replaces_the_destination_and_DeleteFile_accepts_a_missing_file()
        {
            var nested = Path.Combine(folder, "a", "b");
            fileSystem.EnsureFolderExists(nested);
            // Calling it again on a folder that already exists must not fail.
            fileSystem.EnsureFolderExists(nested);
            var source = Path.Combine(nested, "x.xml");
            var target = Path.Combine(nested, "x.tmp");
            fileSystem.WriteAllText(source, "new");
            fileSystem.WriteAllText(target, "old");

            // With overwrite set to true, the existing "old" target is replaced by the source's
            // "new" content.
            fileSystem.MoveFile(source, target, true);

            Assert.False(fileSystem.ExistsFile(source));
            Assert.Equal("new", fileSystem.ReadAllText(target));
            fileSystem.WriteAllText(source, "newer");
            // Without overwrite, an existing target makes the move throw IOException.
            Assert.Throws<IOException>(() => fileSystem.MoveFile(source, target, false));
            fileSystem.DeleteFile(source);
            // The file is already gone, so this second delete shows that a missing file is
            // accepted.
            fileSystem.DeleteFile(source);
        }

        [Fact]
        public void RunAndWait_waits_for_the_program_unless_the_timeout_ends_first()
        {
            var processManager = new ProcessManager();
            var watch = Stopwatch.StartNew();
            // A timeout of -1 ms is the usual "wait without limit"; the call returns true once the
            // program has ended.
            Assert.True(processManager.RunAndWait("/bin/sleep", "0.5", TimeSpan.FromMilliseconds(-1)));
            // The 400 ms threshold sits below the 0.5 s sleep to leave slack for timer precision.
            Assert.True(watch.ElapsedMilliseconds >= 400);

            watch.Restart();
            // A 200 ms timeout ends before the 3 s sleep, so the call returns false.
            Assert.False(processManager.RunAndWait("/bin/sleep", "3", TimeSpan.FromMilliseconds(200)));
            // Under 2500 ms shows that the call returned at the timeout rather than after the
            // program ended.
            Assert.True(watch.ElapsedMilliseconds < 2500);
        }
    }
}
