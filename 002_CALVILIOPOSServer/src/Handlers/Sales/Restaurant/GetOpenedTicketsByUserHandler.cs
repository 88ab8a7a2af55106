/*
 * Lists one user's opened tickets as summary DTOs. This handler overrides Handle directly and
 * manages its own transaction on UnitOfWork.Current. It loads the user, asks the ticket repository
 * for that user's opened tickets, maps each one to a summary, and then rolls the transaction back
 * instead of committing it.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Repositories;
using CALVILIO.Stack.Utils;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetOpenedTicketsByUserHandler : AbstractMessageHandler<GetOpenedTicketsByUserRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IMapper<OpenTicket, TicketSummaryDTO> mapper;
        private readonly IUserRepository userRepository;

        public GetOpenedTicketsByUserHandler(ITicketRepository repository, 
            IMapper<OpenTicket, TicketSummaryDTO> mapper,
            IUserRepository userRepository)
        {
            this.repository = repository;
            this.userRepository = userRepository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(GetOpenedTicketsByUserRequest message)
        {
            using (var tr = UnitOfWork.Current.BeginTransaction())
            {
                var user = userRepository.FindById(message.UserId);
                IList<OpenTicket> tickets = repository.FindOpened(user);
                // Select is lazy. The ToArray on the next line forces every mapping before
                // Rollback, so the mapper reads the tickets while the transaction is still open.
                var summaries = tickets.Select(t => mapper.Map(t));
                var result = new GetOpenedTicketsByUserResponse { Tickets = summaries.ToArray() };
                // The response is fully built before the rollback. The using block disposes the
                // transaction on return or when an exception is thrown.
                tr.Rollback();
                return result;
            }
        }
    }
}
