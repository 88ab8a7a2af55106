/*
 * Applies a stored named discount to a whole ticket rather than to one line. It loads the ticket
 * for modification and the discount by id, then sets the discount through the ticket. A
 * ticket-level audit event records the discount's name and its rate shown as a percentage.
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
    public class SetTicketNamedDiscountHandler : AutoCommitMessageHandler<SetTicketNamedDiscountRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly INamedDiscountRepository discountRepository;

        public SetTicketNamedDiscountHandler(ITicketRepository repository, IAuditEventDAO auditory, INamedDiscountRepository discountRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.discountRepository = discountRepository;
        }

        protected override AbstractMessage Process(SetTicketNamedDiscountRequest request)
        {
            Ticket ticket = this.repository.GetForModification(request.TicketId);
            NamedDiscount discount = this.discountRepository.FindById(request.DiscountId);
            ticket.SetNamedDiscount(discount);

            // As in the line-level handler, Rate is scaled by 100 for display, so 0.05 appears as
            // 5.
            this.auditory.Register(Audit.Event(AuditEventType.TICKET_DISCOUNT_ESTABLISHED, request, ticket.Id).Text(Msg.MSG_TICKET_DISCOUNT_ESTABLISHED, discount.Name, discount.Rate * 100m));
            return new SetTicketNamedDiscountResponse();
        }
    }
}
