/*
 * Records cancellations of sales orders in the audit log and reports printer failures as print
 * errors for the CancelSalesOrderRequest handler, which is built with repositories for points of
 * sale, users, sales orders and cancellations plus an audit store. The audit helper writes a
 * Sell_Cancel event tied to the order's ticket, and the printer callback turns a
 * PrinterFailedEvent into a PrintError failure carrying the printer's message.
 */
using CALVILIO.POS.Bus.BusEngine;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Collections;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelSalesOrderHandler : AutoCommitMessageHandler<CancelSalesOrderRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly ISalesOrderRepository repository;
        private readonly ICancellationRepository cancellationRepository;
        private readonly IAuditEventDAO audit;

        public CancelSalesOrderHandler(IPosRepository posRepository,
                                       IUserRepository userRepository,
                                       ISalesOrderRepository repository,
                                       IAuditEventDAO audit,
                                       ICancellationRepository cancellationRepository)
        {
            this.posRepository = posRepository;
            this.cancellationRepository = cancellationRepository;
            this.userRepository = userRepository;
            this.repository = repository;
            this.audit = audit;
        }
 

        /// <summary>
        /// The audit text carries the order's serial number and the ticket customer as rendered by
        /// Audit.String, and the event is keyed by the ticket id rather than the order.
        /// </summary>
        private void AuditOrderCancelled(AbstractMessage request, SalesOrder salesOrder)
        {
            audit.Register(Audit.Event(AuditEventType.Sell_Cancel, request, salesOrder.Ticket.Id)
                                .Text(Res.Msg.MSG_CANCEL_SALES_ORDER,
                                      salesOrder.SerialNumber, Audit.String(salesOrder.Ticket.Customer)));
        }

        /// <summary>
        /// Converts the printer event into a PrintError failure of this handler, copying only
        /// ErrorMessage onto it.
        /// </summary>
        private void OnPrinterFailed(PrinterFailedEvent x)
        {
            FailWith<PrintError>(e =>
            {
                e.Message = x.ErrorMessage;
            });
        }
    }
}
