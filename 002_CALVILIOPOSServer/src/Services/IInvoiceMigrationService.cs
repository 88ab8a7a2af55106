/*
 * Declares the creation of a migration proposal for a set of invoices under the given migration
 * options.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.TicketMigration.DTOs;
using CALVILIO.POS.Domain.Documents;
namespace CALVILIO.POS.Server.Services {
	public interface IInvoiceMigrationService {
		MigrationProposalDTO CreateProposal(IEnumerable<Invoice> invoices, MigrationOptionsDTO options);
	}
}
