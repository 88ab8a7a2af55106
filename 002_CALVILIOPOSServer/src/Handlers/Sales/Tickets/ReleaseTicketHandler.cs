/*
 * Releases a ticket that is not in use by deleting it together with its sales order drafts and its
 * operations, all inside one explicitly opened transaction. A missing ticket, or one still in use,
 * is left untouched. Every call that does not throw commits and returns the same empty response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class ReleaseTicketHandler : AbstractMessageHandler<ReleaseTicketRequest>
    {
        private readonly ITicketRepository repository;
        private readonly IZapperOperationRepository operationRepository;
        private readonly ISalesOrderDraftRepository salesOrderDraftRepository;


        public ReleaseTicketHandler(ITicketRepository repository, IZapperOperationRepository operationRepository, ISalesOrderDraftRepository salesOrderDraftRepository)
        {
            this.repository = repository;
            this.operationRepository = operationRepository;
            this.salesOrderDraftRepository = salesOrderDraftRepository;
        }

        public override AbstractMessage Handle(ReleaseTicketRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var ticket = GetTicketBy(message.TicketId);
                // A ticket in use is skipped, yet the transaction still commits and the same empty
                // response is returned. The response therefore does not tell the caller whether
                // anything was deleted.
                if (ticket != null && ticket.IsInUse == false)
                {
                    // Both kinds of dependent records are deleted by ticket before the ticket
                    // itself is deleted.
                    salesOrderDraftRepository.DeleteByTicket(ticket);
                    operationRepository.DeleteByTicket(ticket);
                    repository.Delete(ticket);
                }
                t.Commit();
                return new ReleaseTicketResponse();
            }
        }

        /// <summary>
        /// Turns the TicketNotFoundException from GetForModification into null, so an unknown id
        /// produces the empty response instead of failing the request. Any other exception still
        /// propagates and skips the commit.
        /// </summary>
        private Ticket GetTicketBy(int id)
        {
            try
            {
                return repository.GetForModification(id);
            }
            catch (TicketNotFoundException)
            {
                return null;
            }
        }
    }
}
