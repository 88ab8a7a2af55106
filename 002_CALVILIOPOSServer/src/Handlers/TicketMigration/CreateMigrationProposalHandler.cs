/*
 * Builds a migration proposal without keeping any change. Invoices not yet migrated up to the
 * requested last day are loaded. The migration service turns them and the request options into a
 * proposal. The transaction is then rolled back before the proposal is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.TicketMigration
{
    public class CreateMigrationProposalHandler : AbstractMessageHandler<CreateMigrationProposalRequest>
    {
        private readonly IInvoiceRepository repository;
        private readonly IInvoiceMigrationService service;

        public CreateMigrationProposalHandler(IInvoiceRepository repository, IInvoiceMigrationService service)
        {
            this.repository = repository;
            this.service = service;
        }

        public override AbstractMessage Handle(CreateMigrationProposalRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var invoices = repository.FindNonMigratedUpTo(message.Options.LastDayToMigrate);

                var proposal = service.CreateProposal(invoices, message.Options);

                // Rollback discards anything the service may have altered on the loaded invoices,
                // so only the returned proposal carries the result.
                transaction.Rollback();

                return new CreateMigrationProposalResponse { Proposal = proposal };
            }
        }

    }
}
