/*
 * Reads migration options up to a last day, migrates one invoice using another invoice's body, and
 * deletes migrated data for a business day.
 */
using System;
using CALVILIO.POS.Bus.TicketMigration.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface IMigrationDAO {
		MigrationOptionsDTO GetMigrationOptions(DateTime lastDayToMigrate);
		void Migrate(int invoiceIdToMigrate, int invoiceIdToCopyBodyFrom);
		void DeleteMigratedFrom(DateTime businessDay);
	}
}
