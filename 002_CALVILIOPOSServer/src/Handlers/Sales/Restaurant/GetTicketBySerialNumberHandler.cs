/*
 * Looks up one ticket by series name, ticket number and invoice profile and returns it as a
 * TicketDTO. The lookup and mapping run in one transaction, which is committed before the response
 * is returned.
 */
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetTicketBySerialNumberHandler : AbstractMessageHandler<Bus.Sales.Restaurant.Messages.GetTicketBySerialNumberRequest>
    {
        private readonly Domain.Repositories.ITicketRepository ticketRepository;
        private readonly Mappers.IMapper<Domain.Ordering.Ticket, Bus.Sales.Tickets.DTOs.TicketDTO> mapper;

        public GetTicketBySerialNumberHandler(Domain.Repositories.ITicketRepository ticketRepository, Mappers.IMapper<Domain.Ordering.Ticket, Bus.Sales.Tickets.DTOs.TicketDTO> mapper)
        {
            this.ticketRepository = ticketRepository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Sales.Restaurant.Messages.GetTicketBySerialNumberRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var ticket = ticketRepository.FindBySerialNumber(message.SerieName, message.TicketNumber, message.InvoiceProfile);
                // When no ticket matches, the response carries a null Ticket instead of raising an
                // error, so callers must check for null.
                var response = new Bus.Sales.Restaurant.Messages.GetTicketBySerialNumberResponse { Ticket = ticket == null ? null : mapper.Map(ticket) };

                tx.Commit();
                return response;
            }
        }
    }
}
