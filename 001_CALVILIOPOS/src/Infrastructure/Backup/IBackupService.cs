namespace CALVILIO.POS.Infrastructure.Backup
{
    public interface IBackupService
    {
        /// <summary>Backs up the database into the file.</summary>
        void Create(string file);

        /// <summary>The file name (no folder) for a new automatic backup.</summary>
        string GetFileNameForAutomatic();

        /// <summary>True when the folder holds no automatic backup younger than the interval in days.</summary>
        bool IsNecessaryToCreateBacukpIn(string folder, int intervalInDays);

        /// <summary>Deletes the oldest automatic backups of the folder beyond the newest maxBackups.</summary>
        void DeleteLastAutomaticBackupsFrom(string folder, int maxBackups);
    }
}
