using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Exceptions;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelTicketHandler
    {
        /// <summary>
        /// Closes an open ticket without a sale: a cancellation records the till, the user, the time and the
        /// reason. A ticket with money taken for it can't be cancelled until the money is given back.
        /// </summary>
        protected override AbstractMessage Process(CancelTicketRequest request)
        {
            On<PrinterFailedEvent>(OnPrinterFailed);

            var ticket = ticketRepository.GetForModification(request.TicketId);
            if (ticket == null || ticket.IsFrozen)
                throw new DomainException(string.Format("The ticket {0} is closed or does not exist", request.TicketId));
            if (ticket.Payments.Amount != 0)
                throw new DomainException(string.Format("The ticket {0} has payments and can not be cancelled", request.TicketId));

            var pos = posRepository.FindById(request.PosId);
            Cancellation.Create(new CreateCancellationParams(pos, userRepository.FindById(request.UserId), pos.BusinessDay ?? SystemTime.Today(),
                    SystemTime.Now(), CancellationType.Ticket, request.Reason)
                .SaveUsing(cancellationRepository.Save), ticket);

            auditory.Register(Audit.Event(AuditEventType.Sell_Cancel, request, ticket.Id)
                .Text(Res.Msg.MSG_TICKET_CANCELLED, ticket.Id, request.Reason));
            return new CancelTicketResponse();
        }
    }
}
