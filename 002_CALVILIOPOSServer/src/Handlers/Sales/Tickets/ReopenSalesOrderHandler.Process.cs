using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenSalesOrderHandler
    {
        /// <summary>
        /// Takes a pending order back for changes: its ticket is open again, a draft keeps the order's number,
        /// delivery date and notes for when it is ordered again, and the order is deleted.
        /// </summary>
        protected override AbstractMessage Process(ReopenSalesOrderRequest request)
        {
            var salesOrder = salesOrderRepository.GetById(request.OrderId);
            if (salesOrder == null)
                throw new DomainException(string.Format("Sales order not found: {0}", request.OrderId));
            var ticket = ticketRepository.GetForModification(salesOrder.Ticket.Id);
            var draft = salesOrder.Reopen();
            draftRepository.DeleteByTicket(ticket);
            draftRepository.Save(draft);
            salesOrderRepository.Delete(salesOrder);

            audit.Register(Audit.Event(AuditEventType.Sell_Cancel, request, ticket.Id)
                .Text(Res.Msg.MSG_SALES_ORDER_REOPENED, Audit.String(salesOrder.SerialNumber), Audit.String(ticket.Customer)));
            return new ReopenSalesOrderResponse { Ticket = mapper.Map(ticket) };
        }
    }
}
