/*
 * Returns the audit events recorded for a sales order by resolving the order to its ticket and
 * querying events for that ticket's id.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class GetAuditMonitorEventsForSalesOrderHandler : AutoCommitMessageHandler<GetAuditMonitorEventsForSalesOrderRequest>
    {
        private readonly IAuditEventDAO dao;
        private readonly ISalesOrderRepository repository;

        public GetAuditMonitorEventsForSalesOrderHandler(IAuditEventDAO dao, ISalesOrderRepository repository)
        {
            this.dao = dao;
            this.repository = repository;
        }

        protected override AbstractMessage Process(GetAuditMonitorEventsForSalesOrderRequest request)
        {
            // The order is loaded by OrderId and its Ticket.Id is passed through AsArray to
            // FindForTickets. ToArray materializes the events into the response. Events are looked
            // up by the order's ticket, not by the order itself.
            return new GetAuditMonitorEventsForSalesOrderResponse
            {
                Events = dao.FindForTickets(repository.GetById(request.OrderId).Ticket.Id.AsArray()).ToArray()
            };
        }
    }
}
