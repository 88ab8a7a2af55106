/*
 * Creates a refund for an existing invoice and returns the refund mapped as the latest sale.
 * Process subscribes to printer-failure and invoice-created events first, then loads the invoice,
 * maps the client's refund parameters and calls Invoice.Refund. The invoice-created subscription
 * writes a RefundCreated audit entry that names both the refund and the invoice it relates to.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class RefundInvoiceHandler : AutoCommitMessageHandler<RefundInvoiceRequest>
    {
        readonly IInvoiceRepository invoiceRepository;
        readonly IMapper<Bus.Sales.Tickets.DTOs.CreateInvoiceParamsDTO, CreateRefundParams> paramsMapper;
        readonly ILastSaleMapper saleMapper;
        readonly IAuditEventDAO auditory;

        public RefundInvoiceHandler(IInvoiceRepository invoiceRepository, IMapper<Bus.Sales.Tickets.DTOs.CreateInvoiceParamsDTO, CreateRefundParams> paramsMapper, ILastSaleMapper saleMapper, IAuditEventDAO auditory)
        {
            this.invoiceRepository = invoiceRepository;
            this.auditory = auditory;
            this.saleMapper = saleMapper;
            this.paramsMapper = paramsMapper;
        }



        /// <summary>
        /// The subscriptions come before Invoice.Refund so that events it raises, such as the
        /// refund's creation or a print failure, are handled within this request.
        /// </summary>
        protected override AbstractMessage Process(RefundInvoiceRequest request)
        {
            this.On<Domain.Events.PrinterFailedEvent>(x =>
            {
                this.FailWith<PrintError>(e =>
                {
                    e.Message = x.ErrorMessage;
                });
            });

            this.On<Domain.Events.InvoiceCreatedEvent>(x =>
            {
                AuditInvoiceCreated(request, x.Invoice);
            });

            // The refund parameters are mapped from the request's CreateInvoiceParamsDTO into
            // CreateRefundParams. The domain method then builds the refund against the loaded
            // invoice.
            var invoice = invoiceRepository.FindById(request.InvoiceId);
            var parameters = paramsMapper.Map(request.Params);
            var refund = Invoice.Refund(parameters, invoice);
            return new RefundInvoiceResponse
            {
                Sale = saleMapper.Map(refund)
            };
        }

        /// <summary>
        /// The entry is keyed to the refund's first ticket id and names refund.RelatedInvoice as
        /// the source, with the refund's payments as details. First throws if the refund reports no
        /// tickets.
        /// </summary>
        void AuditInvoiceCreated(RefundInvoiceRequest message, Invoice refund)
        {
            auditory.Register(Audit
                .Event(Bus.Security.DTOs.AuditEventType.RefundCreated, message, refund.GetTicketIds().First())
                .Text(Res.Msg.MSG_REFUND_CREATED, Audit.String(refund), Audit.String(refund.RelatedInvoice))
                .Details(Audit.Details(refund.Payments)));
        }
    }
}
