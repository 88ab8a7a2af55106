/*
 * Switches a ticket to another price list, audits the change and returns an empty
 * ChangePriceListResponse. When the price-list scheduler module is off, the same list also becomes
 * the point of sale's current one. Process loads the POS, the ticket for modification and the
 * price list, then reads the server settings before applying the change.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class ChangePriceListHandler : AutoCommitMessageHandler<ChangePriceListRequest>
    {
        private readonly IPriceListRepository priceListRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IPosRepository posRepository;
        private readonly IObjectPersister<ServerSettings> persister;

        public ChangePriceListHandler(IPriceListRepository priceListRepository, ITicketRepository ticketRepository,
                                      IAuditEventDAO auditory, IPosRepository posRepository, IObjectPersister<ServerSettings> persister)
        {
            this.priceListRepository = priceListRepository;
            this.persister = persister;
            this.posRepository = posRepository;
            this.auditory = auditory;
            this.ticketRepository = ticketRepository;
        }

        protected override AbstractMessage Process(ChangePriceListRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var ticket = ticketRepository.GetForModification(request.TicketId);
            var priceList = priceListRepository.FindById(request.PriceListId);

            // Settings are reloaded through the persister on every request. With the scheduler
            // module enabled, the POS keeps its current list and only the ticket is changed.
            if (!persister.Load().EnablePriceListSchedulerModule)
            {
                pos.SetCurrentPriceList(priceList);
            }

            // The ticket takes the new list whichever branch was taken above.
            ticket.ChangePriceList(priceList);

            // The audit entry is tied to the ticket id and names the new list through
            // Audit.String.
            auditory.Register(Audit.Event(AuditEventType.Sell_ChangePriceLists, request, ticket.Id)
                                .Text(Res.Msg.MSG_TICKET_PRICE_LIST_CHANGED, Audit.String(priceList)));
            return new ChangePriceListResponse();
        }
    }
}
