using CALVILIO.Common.System;
using CALVILIO.POS.Bus.BusEngine;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelSalesOrderHandler
    {
        /// <summary>
        /// Cancels a pending order: a cancellation records the till, the user, the time and the reason, and the
        /// order is closed for good. An invoiced or already cancelled order is refused.
        /// </summary>
        protected override AbstractMessage Process(CancelSalesOrderRequest request)
        {
            On<PrinterFailedEvent>(OnPrinterFailed);
            On<SalesOrderCancelledEvent>(x => AuditOrderCancelled(request, x.SalesOrder));

            var salesOrder = repository.GetById(request.OrderId);
            if (salesOrder == null)
                throw new DomainException(string.Format("Sales order not found: {0}", request.OrderId));
            var pos = posRepository.FindById(request.PosId);
            Cancellation.Create(new CreateCancellationParams(pos, userRepository.FindById(request.UserId), pos.BusinessDay ?? SystemTime.Today(),
                    SystemTime.Now(), CancellationType.SalesOrder, request.Reason)
                .SaveUsing(cancellationRepository.Save), salesOrder);
            return new CancelSalesOrderResponse();
        }
    }
}
