/*
 * Replaces the set of offers on a ticket. Each offer reference in the request is resolved to a
 * stored offer by id, in request order. The resulting array is handed to the ticket in one call,
 * after which an audit event lists the offers as sent.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketOffersHandler : AutoCommitMessageHandler<SetTicketOffersRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IOfferRepository offerRepository;
        private readonly IAuditEventDAO auditory;

        public SetTicketOffersHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory, IOfferRepository offerRepository)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
            this.offerRepository = offerRepository;
        }

        protected override AbstractMessage Process(SetTicketOffersRequest request)
        {
            var ticket = this.ticketRepository.GetForModification(request.TicketId);
            // Makes one FindById call per entry. ToArray forces every lookup to run before
            // SetOffers, and an empty Offers list yields an empty array.
            var offers = request.Offers
                .Select(x => this.offerRepository.FindById(x.Id))
                .ToArray();

            ticket.SetOffers(offers);

            // Details are built from the request's offer entries, not from the offers loaded
            // above.
            this.auditory.Register(Audit.Event(AuditEventType.TICKET_OFFERS_SET, request, request.TicketId).Text(Msg.MSG_TICKET_SET_OFFERS).Details(Audit.Details(request.Offers)));
            return new SetTicketOffersResponse();
        }
    }
}
