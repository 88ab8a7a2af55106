/*
 * Partial handler for ReopenDeliveryNoteRequest. The part here holds its injected collaborators
 * and the audit step for a delivery note that a reopen cancels. The constructor keeps its
 * dependencies in readonly fields for the class's request processing. The audit helper writes one
 * cancellation event against each of the two tickets involved, so the trail can be followed from
 * either document.
 */
using System;
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenDeliveryNoteHandler : AutoCommitMessageHandler<ReopenDeliveryNoteRequest>
    {
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly IAuditEventDAO audit;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IMapper<Ticket, TicketDTO> mapper;
        private readonly ICostPriceCalculator costPriceCalculator;

        /// <summary>
        /// Each argument is assigned as given; nothing here checks for null, so a missing
        /// dependency shows up only when it is first used.
        /// </summary>
        public ReopenDeliveryNoteHandler(ISystemSettingsDAO settingsDAO, IAuditEventDAO audit, IDeliveryNoteRepository deliveryNoteRepository, IUserRepository userRepository, IPosRepository posRepository, ITicketRepository ticketRepository, ITicketFactory ticketFactory, IMapper<Ticket, TicketDTO> mapper, ICostPriceCalculator costPriceCalculator)
        {
            this.settingsDAO = settingsDAO;
            this.mapper = mapper;
            this.costPriceCalculator = costPriceCalculator;
            this.ticketRepository = ticketRepository;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.audit = audit;
        }

        /// <summary>
        /// Records the cancellation twice under the same event type. The first event is on the
        /// original note's ticket and names the cancellation document. The second is on the
        /// cancellation's own ticket and names both documents and the original's customer.
        /// original.Ticket and cancellation.Ticket are dereferenced for their ids, so both must be
        /// set before this is called.
        /// </summary>
        private void AuditDeliveryNoteCancelled(ReopenDeliveryNoteRequest request, DeliveryNote original, DeliveryNote cancellation)
        {
            this.audit.Register(
                Audit.Event(AuditEventType.DELIVERY_NOTE_CANCELLED, request, original.Ticket.Id).Text(Msg.MSG_DELIVERY_NOTE_ORIGINAL_CANCELLED, Audit.String(cancellation))
            );

            this.audit.Register(
                Audit.Event(AuditEventType.DELIVERY_NOTE_CANCELLED, request, cancellation.Ticket.Id).Text(Msg.MSG_DELIVERY_NOTE_CANCELLED, Audit.String(cancellation), Audit.String(original), Audit.String(original.Customer))
            );
        }
    }
}
