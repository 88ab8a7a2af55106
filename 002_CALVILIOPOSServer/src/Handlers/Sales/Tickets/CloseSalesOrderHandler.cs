/*
 * Closes a sales order by issuing an invoice for it. The order is loaded by the id in the request
 * parameters, and the ticket's customer CIF is brought up to date for the requested invoice type.
 * The parameters DTO is then mapped to CreateInvoiceParams, and Invoice.Create builds the invoice
 * from them and the order. The invoice is added to its repository, the closing is audited with the
 * order's details, and the response carries the invoice mapped as the last sale.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class CloseSalesOrderHandler : AutoCommitMessageHandler<CloseSalesOrderRequest>
    {
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly IAuditEventDAO audit;
        private readonly ILastSaleMapper saleMapper;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IMapper<Bus.Sales.Tickets.DTOs.CloseSalesOrderParamsDTO, CALVILIO.POS.Domain.Documents.CreateInvoiceParams> paramsMapper;
        private readonly ICustomerRepository customerRepository;

        public CloseSalesOrderHandler(ISalesOrderRepository salesOrderRepository, IAuditEventDAO audit, ILastSaleMapper saleMapper,
                                         IMapper<Bus.Sales.Tickets.DTOs.CloseSalesOrderParamsDTO, CreateInvoiceParams> paramsMapper,
                                         IInvoiceRepository invoiceRepository, ICustomerRepository customerRepository)
        {
            this.salesOrderRepository = salesOrderRepository;
            this.invoiceRepository = invoiceRepository;
            this.customerRepository = customerRepository;
            this.audit = audit;
            this.saleMapper = saleMapper;
            this.paramsMapper = paramsMapper;
        }

        protected override AbstractMessage Process(CloseSalesOrderRequest request)
        {
            var salesOrder = salesOrderRepository.GetById(request.Params.OrderId);

            // This runs before the invoice is built, so Invoice.Create sees the customer data as
            // updated for this invoice type.
            salesOrder.Ticket.UpdateCustomerCifIfNeeded(request.Params.InvoiceType, customerRepository);
            
            var parameters = paramsMapper.Map(request.Params);
            var invoice = Invoice.Create(parameters, salesOrder);
            invoiceRepository.Add(invoice);

            // The audit is keyed by the ticket id. It records the serial number, the customer, and
            // the order's PendingAmount as read after the invoice was created and added.
            audit.Register(Audit.Event(AuditEventType.Sell_CloseSalesOrder, request, salesOrder.Ticket.Id)
                               .Text(Res.Msg.MSG_CLOSE_SALES_ORDER, salesOrder.SerialNumber,
                                                                Audit.String(salesOrder.Ticket.Customer),
                                                                salesOrder.PendingAmount)
                               .Details(Audit.Details(salesOrder)));

            // The sale returned to the client is built from the new invoice, not from the order.
            return new CloseSalesOrderResponse { Sale = saleMapper.Map(invoice) };
        }
    }
}
