/*
 * Creates PostgreSQL backups by running pg_dump with the connection string read from the stored
 * HibernateSettings, and keeps track of automatic backups purely by file name.
 * GetFileNameForAutomatic stamps the current SystemTime into the name. GetAutomaticBackups parses
 * that stamp back and sorts newest first, and both IsNecessaryToCreateBacukpIn and
 * DeleteLastAutomaticBackupsFrom depend on that list. A renamed file, or one written under a
 * different DATE_FORMAT, is invisible to both.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using Npgsql;

namespace CALVILIO.POS.Infrastructure.Backup
{
    /// <summary>
    /// Backs up the server's database, the PostgreSQL replacement of SQL Server, with PostgreSQL's
    /// own dump tool (pg_dump, custom format). Automatic backups are named
    /// Auto_yyyyMMdd_HHmmss.backup, so their date is read from the name.
    /// </summary>
    public class PostgreSqlBackupService : IBackupService
    {
        private const string AUTOMATIC_PREFIX = "Auto_";
        private const string EXTENSION = ".backup";
        private const string DATE_FORMAT = "yyyyMMdd_HHmmss";

        private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;

        public PostgreSqlBackupService(IObjectPersister<HibernateSettings> hibernateSettingsStore)
        {
            this.hibernateSettingsStore = hibernateSettingsStore;
        }

        public void Create(string file)
        {
            // The settings are reloaded on each call, so a changed connection string applies to
            // the next backup.
            var connection = new NpgsqlConnectionStringBuilder(hibernateSettingsStore.Load().ConnectionString);
            var info = new ProcessStartInfo("pg_dump")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
            // -Fc writes the custom archive format. The values are quoted so spaces in the host,
            // user, path or database name survive, and the invariant culture keeps group
            // separators out of the port.
            info.Arguments = string.Format(CultureInfo.InvariantCulture, "-Fc -h \"{0}\" -p {1} -U \"{2}\" -f \"{3}\" \"{4}\"",
                                           connection.Host, connection.Port, connection.Username, file, connection.Database);
            // The password is passed through the environment rather than the command line, so
            // pg_dump does not prompt for it; a null password becomes empty.
            info.EnvironmentVariables["PGPASSWORD"] = connection.Password ?? "";
            using (var process = Process.Start(info))
            {
                // Standard error is read to the end before waiting, so a full pipe cannot stall
                // pg_dump while this call waits for it to exit.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    // The partial file from a failed dump is removed before throwing, and the
                    // IOException carries pg_dump's exit code and error text.
                    if (File.Exists(file)) File.Delete(file);
                    throw new IOException(string.Format("pg_dump terminó con código {0}: {1}", process.ExitCode, error.Trim()));
                }
            }
        }

        public string GetFileNameForAutomatic()
        {
            return AUTOMATIC_PREFIX + SystemTime.Now().ToString(DATE_FORMAT, CultureInfo.InvariantCulture) + EXTENSION;
        }

        public bool IsNecessaryToCreateBacukpIn(string folder, int intervalInDays)
        {
            var last = GetAutomaticBackups(folder).FirstOrDefault();
            // Example: with an interval of 7, a last backup from 8 days ago gives true and one
            // from 3 days ago gives false. No automatic backup at all also gives true.
            return last == null || last.Date <= SystemTime.Now().AddDays(-intervalInDays);
        }

        public void DeleteLastAutomaticBackupsFrom(string folder, int maxBackups)
        {
            // The list is newest first, so skipping maxBackups keeps the newest ones. With 5
            // backups and maxBackups 3, the two oldest are deleted; a negative maximum counts as 0
            // and deletes them all.
            foreach (var old in GetAutomaticBackups(folder).Skip(Math.Max(maxBackups, 0)))
                File.Delete(old.FileName);
        }

        /// <summary>The automatic backups of the folder, newest first.</summary>
        private static BackupInfo[] GetAutomaticBackups(string folder)
        {
            // A missing folder means no backups rather than an exception.
            if (!Directory.Exists(folder))
                return new BackupInfo[0];
            return Directory.GetFiles(folder, AUTOMATIC_PREFIX + "*" + EXTENSION)
                .Select(x => new { File = x, Stamp = Path.GetFileNameWithoutExtension(x).Substring(AUTOMATIC_PREFIX.Length) })
                .Select(x =>
                    {
                        DateTime date;
                        // Files that match the pattern but whose stamp does not parse exactly,
                        // such as Auto_copy.backup, are dropped, so they are never counted or
                        // deleted.
                        return DateTime.TryParseExact(x.Stamp, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                                   ? new BackupInfo { FileName = x.File, Date = date }
                                   : null;
                    })
                .Where(x => x != null)
                .OrderByDescending(x => x.Date)
                .ToArray();
        }
    }
}
