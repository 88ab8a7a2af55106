/*
 * Replaces the payments of an existing invoice and answers with the invoice mapped as a last-sale
 * DTO. Process first registers two event reactions. A payment change writes an audit entry, and a
 * printer failure fails the request with a PrintError. It then loads the invoice by id and maps
 * the incoming CreateInvoiceParamsDTO into domain CreateInvoiceParams. Last, it calls
 * ChangePayments, the step from which those events can arrive, and maps the updated invoice into
 * the response.
 */
using System.Linq;

using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class ChangeInvoicePaymentHandler : AutoCommitMessageHandler<ChangeInvoicePaymentRequest>
    {
        readonly IInvoiceRepository invoiceRepository;
        readonly ILastSaleMapper saleMapper;
        readonly IAuditEventDAO auditory;
        readonly IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams> paramsMapper;

        public ChangeInvoicePaymentHandler(
            IInvoiceRepository invoiceRepository,
            IAuditEventDAO auditory,
            ILastSaleMapper saleMapper,
            IMapper<CreateInvoiceParamsDTO,
            CreateInvoiceParams> paramsMapper)
        {
            this.paramsMapper = paramsMapper;
            this.saleMapper = saleMapper;
            this.auditory = auditory;
            this.invoiceRepository = invoiceRepository;
        }

        protected override AbstractMessage Process(ChangeInvoicePaymentRequest request)
        {
            // Both reactions are registered before ChangePayments runs, because that call is what
            // can raise the events they listen for.
            On<InvoicePaymentChangedEvent>(x => AuditPaymentChanged(request, x.Invoice));
            On<PrinterFailedEvent>(x => FailWith(new PrintError { Message = x.ErrorMessage }));

            var invoice = invoiceRepository.FindById(request.InvoiceId);
            var parameters = paramsMapper.Map(request.Params);

            // The whole new parameter set goes to the invoice, which applies the payment change
            // itself.
            invoice.ChangePayments(parameters);

            return new ChangeInvoicePaymentResponse { Sale = saleMapper.Map(invoice) };
        }

        /// <summary>
        /// The event is keyed on the invoice's first ticket id. First() throws
        /// InvalidOperationException if GetTicketIds yields nothing. The text names the invoice,
        /// and the details list its payments after the change.
        /// </summary>
        void AuditPaymentChanged(AbstractMessage message, Invoice invoice)
        {
            auditory.Register(Audit
                .Event(AuditEventType.ChangeInvoicePayment, message, invoice.GetTicketIds().First())
                .Text(Msg.MSG_TICKET_PAYMENT_CHANGED, Audit.String(invoice))
                .Details(Audit.Details(invoice.Payments)));
        }
    }
}
