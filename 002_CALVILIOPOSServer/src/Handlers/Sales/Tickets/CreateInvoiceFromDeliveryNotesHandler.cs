/*
 * Builds one invoice from a set of delivery notes and returns it mapped as the last sale. Two
 * callbacks are registered first, so they are in place before any domain work below runs. A
 * printer failure turns the request into a PrintError carrying the printer's message, and an
 * invoice-created event writes the audit entries. The notes are then loaded, the request
 * parameters mapped, each note's ticket given a chance to update its customer CIF for the
 * requested invoice type, and the invoice created from the mapped parameters and the notes.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Customers;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Ordering.Payments;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets {
    public class CreateInvoiceFromDeliveryNotesHandler
        : AutoCommitMessageHandler<
            CreateInvoiceFromDeliveryNotesRequest> {

        private readonly ILastSaleMapper saleMapper;

        private readonly IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams> paramsMapper;
        private readonly IAuditEventDAO auditory;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly ICustomerRepository customerRepository;

        public CreateInvoiceFromDeliveryNotesHandler(IDeliveryNoteRepository deliveryNoteRepository,
            IAuditEventDAO auditory,
            ILastSaleMapper saleMapper,
            IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams> paramsMapper,
            ICustomerRepository customerRepository) {
            this.paramsMapper = paramsMapper;
            this.customerRepository = customerRepository;
            this.saleMapper = saleMapper;
            this.auditory = auditory;
            this.deliveryNoteRepository = deliveryNoteRepository;
        }
        protected override AbstractMessage Process(CreateInvoiceFromDeliveryNotesRequest request) {
            // Reports a print failure as a PrintError whose Message is the event's ErrorMessage.
            On<PrinterFailedEvent>(x => FailWith<PrintError>(e => e.Message = x.ErrorMessage));
            // The callback closes over the request, so the audit entries are tied to the message
            // that caused them.
            On<InvoiceCreatedEvent>(x => AuditInvoiceCreated(request, x.Invoice));

            DeliveryNote[] deliveryNotes = deliveryNoteRepository.FindByIds(request.DeliveryNoteIds);
            CreateInvoiceParams p = paramsMapper.Map(request.Params);
            // This runs on every ticket before Invoice.Create, so the invoice is built from
            // tickets whose CIF has already been checked against the requested invoice type.
            deliveryNotes.Select(x => x.Ticket).ToList().ForEach(ticket => ticket.UpdateCustomerCifIfNeeded(
                    request.Params.InvoiceType,
                    customerRepository));
            Invoice invoice = Invoice.Create(p, deliveryNotes);

            return new CreateInvoiceFromDeliveryNotesResponse {
                Sale = saleMapper.Map(invoice)
            };
        }

        /// <summary>
        /// Writes an InvoiceCreated event keyed to the invoice's first ticket id, with its net
        /// amount and payment details. A second event is written only when the invoice leaves its
        /// POS below zero.
        /// </summary>
        private void AuditInvoiceCreated(AbstractMessage message, Invoice invoice)
        {
            auditory.Register(Audit.Event(AuditEventType.InvoiceCreated, message, invoice.GetTicketIds()[0])
                      .Text(Res.Msg.MSG_TICKET_CLOSED, Audit.String(invoice), invoice.Amount.Net)
                      .Details(Audit.Details(invoice.Payments)));

            // For example, a POS holding 10 that pays out a refund of 15 ends at -5, so the
            // PosGoingNegative event is also recorded.
            if (invoice.Pos.CurrentAmount < 0)
            {
                auditory.Register(Audit.Event(AuditEventType.PosGoingNegative, message)
                    .Text(Res.Msg.MSG_NEGATIVE_AMOUNT_CAUSED_BY_CLOSED_TICKET,
                      Audit.String(invoice.Pos), invoice.Pos.CurrentAmount, Audit.String(invoice)));
            }
        }
    }
}
