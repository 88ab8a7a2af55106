/*
 * Applies a batch of invoice replacements. Each pair of invoice id and substitute id is passed to
 * the migration DAO in array order. Then one audit event summarises the whole batch. Migration
 * runs before auditing, so the summary is written only if every DAO call succeeded.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.TicketMigration
{
    public class ReplaceTicketsHandler : AutoCommitMessageHandler<ReplaceTicketsRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IMigrationDAO dao;

        public ReplaceTicketsHandler(IAuditEventDAO auditory, IMigrationDAO dao)
        {
            this.auditory = auditory;
            this.dao = dao;
        }

        protected override AbstractMessage Process(ReplaceTicketsRequest request)
        {
            MigrateInvoices(request);
            AuditMigration(request);

            return new ReplaceTicketsResponse();
        }

        private void MigrateInvoices(ReplaceTicketsRequest request)
        {
            foreach (var replacement in request.Replacements)
            {
                dao.Migrate(replacement.InvoiceId, replacement.SubstituteId);
            }
        }

        private void AuditMigration(ReplaceTicketsRequest request)
        {
            // Min and Max throw InvalidOperationException on an empty Replacements array. A
            // request with no replacements therefore fails here, after the loop has made no DAO
            // calls.
            int fromTicket = request.Replacements.Min(r => r.InvoiceId);
            int toTicket = request.Replacements.Max(r => r.InvoiceId);

            // Four values go into the audit text: the count of pairs, the lowest and highest
            // invoice id, and how many pairs have a substitute different from the invoice. For
            // example, pairs (10,10), (12,30) and (11,31) give 3, 10, 12 and 2.
            auditory.Register(Audit.Event(AuditEventType.MigrateTicket, request).Text(Res.Msg.MSG_TICKETS_MIGRATED, 
                request.Replacements.Length, fromTicket, toTicket, request.Replacements.Count(r => r.InvoiceId != r.SubstituteId)));
        }
    }
}
