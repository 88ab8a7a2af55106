/*
 * Opens a new ticket for a point of sale and a user. Process looks both up by the ids in the
 * request, asks the ticket repository to create a ticket for them, and returns that ticket mapped
 * to a TicketDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using CreateTicketForPosResponse = CALVILIO.POS.Bus.Sales.Tickets.Messages.CreateTicketForPosResponse;
using TicketDTO = CALVILIO.POS.Bus.Sales.Tickets.DTOs.TicketDTO;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class CreateTicketForPosHandler : AutoCommitMessageHandler<CreateTicketForPosRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IMapper<Ticket, TicketDTO> ticketMapper;

        public CreateTicketForPosHandler(IPosRepository posRepository, IUserRepository userRepository, 
                                         ITicketRepository ticketRepository, IMapper<Ticket, TicketDTO> ticketMapper)
        {
            this.posRepository = posRepository;
            this.ticketMapper = ticketMapper;
            this.ticketRepository = ticketRepository;
            this.userRepository = userRepository;
        }
 
        protected override AbstractMessage Process(CreateTicketForPosRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);

            // Creation goes through the repository, which receives the POS and user objects rather
            // than their ids; no audit event is registered here.
            var ticket = ticketRepository.CreateFor(pos, user);

            // The client receives the whole mapped ticket, not just its id.
            return new CreateTicketForPosResponse{Ticket = ticketMapper.Map(ticket)};
        }
    }
}
