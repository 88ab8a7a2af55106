/*
 * Pairs a backup file's path with the date taken from its name.
 */
using System;

namespace CALVILIO.POS.Infrastructure.Backup
{
    public class BackupInfo
    {
        public string FileName { get; set; }
        public DateTime Date { get; set; }
    }
}
