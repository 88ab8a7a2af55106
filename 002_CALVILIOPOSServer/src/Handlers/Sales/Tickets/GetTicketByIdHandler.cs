/*
 * Fetches one ticket by id for reading and returns it mapped to a TicketDTO. The load, the mapping
 * and the response are all built inside a transaction the handler opens and commits itself.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class GetTicketByIdHandler : AbstractMessageHandler<GetTicketByIdRequest>
    {
        readonly ITicketRepository repository;
        readonly IMapper<Ticket, TicketDTO> mapper;

        public GetTicketByIdHandler(ITicketRepository repository, IMapper<Ticket, TicketDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetTicketByIdRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Uses the read-only load, whereas the handlers that change tickets use
                // GetForModification.
                var ticket = repository.GetForReadOnly(message.TicketId);
                var dto = mapper.Map(ticket);

                // The DTO is built before Commit, so the mapping runs while the transaction is
                // still open.
                var response = new GetTicketByIdResponse { Ticket = dto };
                transaction.Commit();
                return response;
            }
        }
    }
}
