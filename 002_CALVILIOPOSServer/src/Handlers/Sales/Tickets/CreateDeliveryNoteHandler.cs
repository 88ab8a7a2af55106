/*
 * Holds the dependencies and helpers of the handler that turns a ticket into a delivery note.
 * Repositories for tickets, points of sale, delivery notes and users, plus system settings, audit,
 * cost price calculation and two mappers, are injected through the constructor and kept in
 * read-only fields. The audit helper records the conversion against the note's ticket. The printer
 * helper turns a printer failure event into a PrintError failure.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Services;
using CALVILIO.POS.Domain.Contexts;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Validation.Rules;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Reflection;
using SaleMapper = CALVILIO.POS.ApplicationCore.Shared.Mappers.Sales.SaleMapper;
using CALVILIO.POS.Domain.Validation.Interfaces;
using CALVILIO.POS.Domain.Validation.Implementations;
using CALVILIO.POS.Common.EntityHelpers.Payment.Interfaces;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CreateDeliveryNoteHandler : AutoCommitMessageHandler<CreateDeliveryNoteRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IPosRepository posRepository;
        private readonly IDeliveryNoteRepository noteRepository;
        private readonly ISystemSettingsDAO systemSettingsDAO;
        private readonly IUserRepository userRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ICostPriceCalculator costPriceCalculator;
        /// <summary>
        /// Maps a whole PaymentDTO array to a CollectAmount array in one call, rather than mapping
        /// each payment separately.
        /// </summary>
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly ILastSaleMapper saleMapper;

        public CreateDeliveryNoteHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory, IDeliveryNoteRepository noteRepository,
                                  IPosRepository posRepository, ISystemSettingsDAO systemSettingsDAO, IUserRepository userRepository, 
                                  ICostPriceCalculator costPriceCalculator, IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper, ILastSaleMapper saleMapper)
        {
            this.ticketRepository = ticketRepository;
            this.userRepository = userRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.paymentsMapper = paymentsMapper;
            this.saleMapper = saleMapper;
            this.systemSettingsDAO = systemSettingsDAO;
            this.posRepository = posRepository;
            this.noteRepository = noteRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// Registers a TicketConverted audit event keyed by the id of the ticket the note was made
        /// from. The text names the note and its customer and includes the total payment amount.
        /// deliveryNote.Ticket and deliveryNote.Payments are dereferenced, so both must be set
        /// before this is called.
        /// </summary>
        private void AuditDeliveryNoteCreated(CreateDeliveryNoteRequest request, DeliveryNote deliveryNote)
        {
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketConverted, request, deliveryNote.Ticket.Id).
                Text(Res.Msg.MSG_DELIVERY_NOTE_CREATED, Audit.String(deliveryNote), Audit.String(deliveryNote.Customer), 
                deliveryNote.Payments.Amount));
        }

        /// <summary>
        /// Adapts a PrinterFailedEvent to the base handler's failure mechanism. It calls FailWith
        /// for a PrintError and copies the event's ErrorMessage into it, so the caller sees the
        /// printer's own message.
        /// </summary>
        private void FailOnPrinterError(PrinterFailedEvent x)
        {
            FailWith<PrintError>(e => e.Message = x.ErrorMessage);
        }
    }
}
