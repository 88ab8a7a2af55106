/*
 * Lists the open tickets as summary DTOs. It reads them through the ticket repository with an
 * empty user value and maps each one. It then rolls the transaction back, so any change made
 * during the read is discarded.
 */
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetOpenedTicketsHandler : AbstractMessageHandler<Bus.Sales.Restaurant.Messages.GetOpenedTicketsRequest>
    {
        private readonly Domain.Repositories.ITicketRepository repository;
        private readonly Mappers.IMapper<Domain.Ordering.OpenTicket, Bus.Sales.Restaurant.DTOs.TicketSummaryDTO> mapper;

        public GetOpenedTicketsHandler(Domain.Repositories.ITicketRepository repository, Mappers.IMapper<Domain.Ordering.OpenTicket, Bus.Sales.Restaurant.DTOs.TicketSummaryDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Sales.Restaurant.Messages.GetOpenedTicketsRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                // Maybe<User>.Empty is passed instead of a user, so the call names no specific
                // user.
                var tickets = repository.FindOpened(CALVILIO.POS.Common.Maybe<Domain.Restaurant.User>.Empty);
                var dtos = tickets.Select(t => mapper.Map(t));
                // ToArray maps every ticket before the rollback ends the transaction.
                var response = new Bus.Sales.Restaurant.Messages.GetOpenedTicketsResponse { Tickets = dtos.ToArray() };

                tx.Rollback();
                return response;
            }
        }
    }
}
