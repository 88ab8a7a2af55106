/*
 * Assembles a BackupStateDTO through a chain of setters. Callers set the backup interval, the
 * automatic backups and the last result text, then call Build. Build takes the newest backup date
 * and decides whether the user must be warned. Build also writes its localized messages back into
 * the stored lastResult, so a later Build call starts from that rewritten text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Infrastructure.Backup;

namespace CALVILIO.POS.Server.Services {
    public class BackupStateDTOBuilder {
        public BackupStateDTOBuilder TheBackupIntervalInDaysIs(int backupIntervalInDays) {
            this.backupIntervalInDays = backupIntervalInDays;
            return this;
        }

        public BackupStateDTOBuilder TheAutomaticBackupsAre(IEnumerable<BackupInfo> automaticBackups) {
            this.automaticBackups = automaticBackups;
            return this;
        }

        public BackupStateDTOBuilder TheLastResultIs(string lastResult) {
            this.lastResult = lastResult;
            return this;
        }

        public BackupStateDTO Build() {
            // Newest backup date, or null when the list is empty. The list defaults to empty, so
            // Build warns if the backups setter was never called.
            var lastDate = automaticBackups.Any() ? automaticBackups.OrderBy(x => x.Date).Last().Date : (DateTime?) null;

            bool warnUser = false;

            if (!lastDate.HasValue) {
                warnUser = true;
                lastResult = Localize.Text(Msg.MSG_LAST_BACKUP_CANNOT_BE_FOUND, lastResult);
            }

            // A lifted comparison with a null lastDate is false, so a missing backup gets only the
            // first message. The factor 1.1 allows 10% slack: with a 7-day interval, only a backup
            // older than 7.7 days warns.
            if (lastDate < SystemTime.Now().AddDays(-1.1 * backupIntervalInDays)) {
                warnUser = true;
                lastResult = Localize.Text(Msg.MSG_BACKUP_COULD_NOT_BE_CREATED_ON_THE_EXPECTED_PERIOD_OF_TIME, lastResult);
            }

            return new BackupStateDTO {
                LastDate = lastDate,
                WarnUser = warnUser,
                LastResult = lastResult,
            };
        }

        IEnumerable<BackupInfo> automaticBackups = Enumerable.Empty<BackupInfo>();
        string lastResult = string.Empty;
        int backupIntervalInDays = 1;
    }
}
