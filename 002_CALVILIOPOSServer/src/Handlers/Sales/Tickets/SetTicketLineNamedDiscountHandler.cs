/*
 * Applies a stored named discount to one line of a ticket. The ticket is loaded for modification,
 * the line found by id, and the discount loaded by id and set on the line through the ticket. An
 * audit event tied to the ticket records the discount's name, its rate as a percentage and the
 * line.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineNamedDiscountHandler : AutoCommitMessageHandler<SetTicketLineNamedDiscountRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly INamedDiscountRepository discountRepository;

        public SetTicketLineNamedDiscountHandler(ITicketRepository repository, IAuditEventDAO auditory, INamedDiscountRepository discountRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.discountRepository = discountRepository;
        }

        protected override AbstractMessage Process(SetTicketLineNamedDiscountRequest request)
        {
            Ticket ticket = this.repository.GetForModification(request.TicketId);
            TicketLine line = ticket.GetLineById(request.TicketLineId);
            NamedDiscount discount = this.discountRepository.FindById(request.DiscountId);
            ticket.SetNamedDiscount(line, discount);

            // Rate is multiplied by 100 for the message, so a rate of 0.10 is logged as 10.
            this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_DISCOUNT_ESTABLISHED, request, ticket.Id).Text(Msg.MSG_TICKET_LINE_DISCOUNT_ESTABLISHED, discount.Name, discount.Rate * 100m, Audit.String(line)));
            return new SetTicketLineNamedDiscountResponse();
        }
    }
}
