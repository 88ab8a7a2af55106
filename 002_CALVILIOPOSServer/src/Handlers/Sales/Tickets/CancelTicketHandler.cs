/*
 * Declares what the cancel-ticket handler needs: the point-of-sale, ticket, user and cancellation
 * repositories, plus the audit-event store. It is an auto-committing handler for
 * CancelTicketRequest messages. It also defines a callback that turns a printer failure into a
 * PrintError outcome. The fields are set once by the constructor and never reassigned.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Exceptions;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Specifications;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Errors.Warnings;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Mappers.Printing;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelTicketHandler : AutoCommitMessageHandler<CancelTicketRequest>
    {
        readonly IPosRepository posRepository;
        readonly ITicketRepository ticketRepository;
        /// <summary>
        /// Audit-event store; the other handlers in this folder write to an IAuditEventDAO held
        /// under this same name.
        /// </summary>
        readonly IAuditEventDAO auditory;
        readonly IUserRepository userRepository;
        readonly ICancellationRepository cancellationRepository;

        public CancelTicketHandler(
            IPosRepository posRepository,
            ITicketRepository ticketRepository,
            IAuditEventDAO auditory,
            IUserRepository userRepository,
            ICancellationRepository cancellationRepository)
        {
            this.posRepository = posRepository;
            this.cancellationRepository = cancellationRepository;
            this.userRepository = userRepository;
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// Fails the request with a PrintError whose Message is copied from the event's
        /// ErrorMessage. The other handlers here get the same reaction by registering an equivalent
        /// lambda with On&lt;PrinterFailedEvent&gt;.
        /// </summary>
        void OnPrinterFailed(PrinterFailedEvent x) => FailWith<PrintError>(e => e.Message = x.ErrorMessage);
    }
}
