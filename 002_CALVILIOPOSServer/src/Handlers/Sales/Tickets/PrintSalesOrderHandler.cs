/*
 * Prints a sales order on the requesting point of sale and audits it as a first print or a
 * reprint. Process loads the POS and the order, and the print job factory builds and prints a job.
 * The print is then recorded on the order, and the audit event is chosen from the order's print
 * count.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class PrintSalesOrderHandler : AutoCommitMessageHandler<PrintSalesOrderRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly IAuditEventDAO audit;
        private readonly IPrintJobFactory printJobFactory;

        public PrintSalesOrderHandler(IPosRepository posRepository, ISalesOrderRepository salesOrderRepository,
                                      IAuditEventDAO audit, IPrintJobFactory printJobFactory)
        {
            this.posRepository = posRepository;
            this.printJobFactory = printJobFactory;
            this.salesOrderRepository = salesOrderRepository;
            this.audit = audit;
        }

        protected override AbstractMessage Process(PrintSalesOrderRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var salesOrder = salesOrderRepository.GetById(request.OrderId);

            printJobFactory.CreatePrintJob(pos, salesOrder).Print();
            // Printed is reached only after Print returns, so an exception from printing skips
            // recording the print and the audit entry.
            salesOrder.Printed();

            // PrintCount is checked after Printed. A value of 1 is audited as
            // Sell_PrintSalesOrder, and 2 or more as Sell_ReprintSalesOrder. Both entries carry
            // the serial number and the ticket id.
            if (salesOrder.PrintCount > 1)
            {
                audit.Register(Audit.Event(AuditEventType.Sell_ReprintSalesOrder, request, salesOrder.Ticket.Id)
                                   .Text(Res.Msg.MSG_SALES_ORDER_REPRINTED, salesOrder.SerialNumber));
            }
            else
            {
                audit.Register(Audit.Event(AuditEventType.Sell_PrintSalesOrder, request, salesOrder.Ticket.Id)
                                       .Text(Res.Msg.MSG_SALES_ORDER_PRINTED, salesOrder.SerialNumber));
            }
            
            return new PrintSalesOrderResponse();
        }
    }
}
