/*
 * Sets which user created a ticket line. It loads the ticket for modification, finds the line on
 * it by id, loads the user by id, and sets the creator through the ticket. It then registers an
 * audit event tied to the ticket that names the user and the line.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetTicketLineCreatorHandler : AutoCommitMessageHandler<SetTicketLineCreatorRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IUserRepository userRepository;

        public SetTicketLineCreatorHandler(ITicketRepository repository, IAuditEventDAO auditory, IUserRepository userRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.userRepository = userRepository;
        }

        protected override AbstractMessage Process(SetTicketLineCreatorRequest message)
        {
            Ticket ticket = this.repository.GetForModification(message.TicketId);
            TicketLine line = ticket.GetLineById(message.TicketLineId);
            // Loading the user record gives the audit text its Name; the creator is then set from
            // the loaded record's Id, not from message.UserId directly.
            User user = this.userRepository.FindById(message.UserId);
            ticket.SetLineCreator(line, user.Id);

            this.auditory.Register(Audit.Event(AuditEventType.TICKET_LINE_USER_ESTABLISHED, message, ticket.Id).Text(Msg.MSG_TICKET_LINE_USER_ESTABLISHED, user.Name, Audit.String(line)));
            return new SetTicketLineCreatorResponse();
        }
    }
}
