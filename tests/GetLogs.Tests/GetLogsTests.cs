/*
 * Runs GetLogs.exe as a separate Mono process, with HOME, XDG_CONFIG_HOME and TMPDIR pointed into
 * a fresh scratch folder. Each test plants log and non-log files there, then checks which names
 * end up in the zip the program writes and what it prints. LogFolder builds the per-user
 * application-data layout that the program searches. Run starts the process and returns the zip's
 * entry names, and Dispose deletes the whole scratch folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GetLogs.Tests
{
    /// <summary>
    /// Runs GetLogs.exe under Mono with its application-data and temp folders pointed at a scratch
    /// folder, and reads the zip it writes.
    /// </summary>
    public class GetLogsTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps repeated or parallel test runs from sharing files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "getlogs-" + Guid.NewGuid().ToString("N"));

        private string AppData { get { return Path.Combine(root, "appdata"); } }
        private string Temp { get { return Path.Combine(root, "temp"); } }

        public GetLogsTests()
        {
            // Creating the temp folder also creates root, so Dispose can delete root even when a
            // test plants nothing.
            Directory.CreateDirectory(Temp);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string LogFolder(string user, string product)
        {
            // Logs sit per user under the vendor folder, for example
            // appdata/AGORA_SERVICE/CALVILIO Microelectronics/Agora Retail.
            var folder = Path.Combine(AppData, user, "CALVILIO Microelectronics", product);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private string[] Run(out string output, params string[] args)
        {
            // With no product given, the zip goes to the desktop of the (scratch) home folder.
            var zip = args.Length == 0 ? Path.Combine(root, "Desktop", "Logs.zip") : Path.Combine(root, "Logs.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            // Each argument is quoted, and with a product named the zip path follows it. So "Agora
            // Mini" gives GetLogs.exe "Agora Mini" "root/Logs.zip", while with no product only
            // GetLogs.exe is passed.
            var info = new ProcessStartInfo("mono", string.Join(" ", new[] { "GetLogs.exe" }.Concat(args.Concat(args.Length == 0 ? new string[0] : new[] { zip }).Select(a => "\"" + a + "\""))))
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            };
            info.EnvironmentVariables["HOME"] = root;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = AppData;
            info.EnvironmentVariables["TMPDIR"] = Temp;
            // MONO_IOMAP=all lets Mono match paths regardless of letter case and separator style.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                // Closing standard input means a console read in the program gets end of input
                // instead of blocking the test.
                process.StandardInput.Close();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            using (var file = new ZipFile(zip))
                return file.Cast<ZipEntry>().Select(e => Path.GetFileName(e.Name)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void Zips_the_application_logs_of_both_users_and_the_installer_logs_of_the_product()
        {
            File.WriteAllText(Path.Combine(LogFolder("AGORA_SERVICE", "Agora Retail"), "server.log.txt"), "server");
            var userFolder = LogFolder(Environment.UserName, "Agora Retail");
            File.WriteAllText(Path.Combine(userFolder, "admin.log.txt.1"), "admin");
            File.WriteAllText(Path.Combine(userFolder, "notes.txt"), "not a log");
            File.WriteAllText(Path.Combine(Temp, "Ágora Retail - Instalador.log"), "installer");
            File.WriteAllText(Path.Combine(Temp, "Agora Retail.Msi.Update.log"), "msi");

            string output;
            var entries = Run(out output);

            // notes.txt is left out, while the rotated admin.log.txt.1, the logs of both users and
            // both installer logs are kept, giving the count of 4.
            Assert.Equal(new[] { "Agora Retail.Msi.Update.log", "admin.log.txt.1", "server.log.txt", "Ágora Retail - Instalador.log" }, entries);
            Assert.Contains("Buscando ficheros de log de Agora Retail", output);
            Assert.Contains("encontrados 4 ficheros de log", output);
        }

        [Fact]
        public void A_mini_edition_reads_the_log_folder_of_the_full_product_and_its_own_installer_logs()
        {
            File.WriteAllText(Path.Combine(LogFolder(Environment.UserName, "Agora"), "pos.log.txt"), "pos");
            File.WriteAllText(Path.Combine(Temp, "Ágora Mini - Actualizador.log"), "update");
            File.WriteAllText(Path.Combine(Temp, "Agora - Actualizador.log"), "other product");

            string output;
            // Agora Mini reads the user's Agora folder and its own installer log, but not the
            // installer log of plain Agora.
            Assert.Equal(new[] { "pos.log.txt", "Ágora Mini - Actualizador.log" }, Run(out output, "Agora Mini"));
        }

        [Fact]
        public void A_product_without_log_folders_gives_an_empty_zip()
        {
            string output;
            Assert.Empty(Run(out output, "Nothing"));
            Assert.Contains("encontrados 0 ficheros de log", output);
            Assert.Contains("Proceso finalizado con éxito", output);
        }
    }
}
