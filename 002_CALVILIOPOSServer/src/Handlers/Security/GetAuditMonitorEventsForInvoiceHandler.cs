/*
 * Returns the audit events recorded against the tickets of one invoice. The invoice is loaded from
 * its repository, its ticket ids are collected, and the audit store is queried by those ids.
 * Events are found through the invoice's tickets, not through the invoice itself.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class GetAuditMonitorEventsForInvoiceHandler : AutoCommitMessageHandler<GetAuditMonitorEventsForInvoiceRequest>
    {
        private readonly IAuditEventDAO dao;
        private readonly IInvoiceRepository repository;

        public GetAuditMonitorEventsForInvoiceHandler(IAuditEventDAO dao, IInvoiceRepository repository)
        {
            this.dao = dao;
            this.repository = repository;
        }

        protected override AbstractMessage Process(GetAuditMonitorEventsForInvoiceRequest request)
        {
            var invoice = repository.FindById(request.InvoiceId);

            // ToArray runs the query here, so the response carries a fixed array rather than a
            // deferred sequence.
            return new GetAuditMonitorEventsForInvoiceResponse
                       {
                           Events = dao.FindForTickets(invoice.GetTicketIds()).ToArray()
                       };
        }
    }
}
