/*
 * Adds payments to an existing sales order and audits the change. Process loads the order with
 * GetById, maps the payment DTOs to CollectAmount values and loads the POS. It builds the payments
 * with PaymentsBuilder at the current time truncated to seconds and adds them to the order. The
 * sign of PrepayAmount then decides whether the audit event says a payment was added or removed.
 * The response carries the order mapped as the last sale.
 */
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class AddSalesOrderPaymentsHandler : AutoCommitMessageHandler<AddSalesOrderPaymentsRequest>
    {
        private readonly ISalesOrderRepository repository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ILastSaleMapper saleMapper;

        public AddSalesOrderPaymentsHandler(ISalesOrderRepository repository,
            IAuditEventDAO auditory,
            IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper,
            IPosRepository posRepository,
            ILastSaleMapper saleMapper)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.paymentsMapper = paymentsMapper;
            this.posRepository = posRepository;
            this.saleMapper = saleMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(AddSalesOrderPaymentsRequest request)
        {
            SalesOrder salesOrder = repository.GetById(request.OrderId);
            CollectAmount[] payments = paymentsMapper.Map(request.Payments);
            var pos = posRepository.FindById(request.PosId);
            // The payments are added to the order before the audit below, so the audit details
            // describe the order with the new payments.
            var pb = new PaymentsBuilder(pos, SystemTime.NowTruncToSeconds(), request.PrepayAmount, payments, true);
            salesOrder.AddPayments(pb.Build());
            // Zero or positive logs SalesOrderPaymentAdded and a negative amount logs
            // SalesOrderPaymentRemoved. For example, -15 is recorded as removed with -15 in the
            // text. Both events use the order's ticket id and pass the serial number directly, not
            // through Audit.String.
            if (request.PrepayAmount >= 0)
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.SalesOrderPaymentAdded, request, salesOrder.Ticket.Id)
                        .Text(
                            Res.Msg.MSG_SALES_ORDER_PAYMENT_ADDED,
                            salesOrder.SerialNumber,
                            request.PrepayAmount)
                        .Details(Audit.Details(salesOrder)));
            }
            else
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.SalesOrderPaymentRemoved, request, salesOrder.Ticket.Id)
                        .Text(
                            Res.Msg.MSG_SALES_ORDER_PAYMENT_REMOVED,
                            salesOrder.SerialNumber,
                            request.PrepayAmount)
                        .Details(Audit.Details(salesOrder)));
            }

            // The sale mapper gets both the updated order and the request.
            return new AddSalesOrderPaymentsResponse {Sale = saleMapper.Map(salesOrder, request)};
        }
    }
}
