/*
 * Partial handler for ReopenSalesOrderRequest whose part here only wires its dependencies. The
 * constructor keeps the audit log, the sales order, ticket and draft repositories, and the
 * ticket-to-DTO mapper in readonly fields for the class's request processing.
 */
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Helpers;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Notifications;
using CALVILIO.POS.Server.Security;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenSalesOrderHandler : AutoCommitMessageHandler<ReopenSalesOrderRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IMapper<Ticket, TicketDTO> mapper;
        private readonly ISalesOrderDraftRepository draftRepository;

        /// <summary>
        /// Arguments are stored unchanged and in no particular order. None is checked for null
        /// here, so a missing dependency shows up only when it is first used.
        /// </summary>
        public ReopenSalesOrderHandler(IAuditEventDAO audit, ISalesOrderRepository salesOrderRepository, ITicketRepository ticketRepository, IMapper<Ticket, TicketDTO> mapper, ISalesOrderDraftRepository draftRepository)
        {
            this.mapper = mapper;
            this.draftRepository = draftRepository;
            this.ticketRepository = ticketRepository;
            this.salesOrderRepository = salesOrderRepository;
            this.audit = audit;
        }
    }
}
