/*
 * Prints a ticket for a point of sale and records an audit event for it. The POS and the ticket
 * are loaded by id, and the print job factory builds the job. After printing, the ticket is marked
 * as printed, and its print count then decides which audit event is registered.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Printing
{
	public class PrintTicketHandler : AutoCommitMessageHandler<PrintTicketRequest>
	{
		private readonly IPrintJobFactory printJobFactory;
		private readonly ITicketRepository ticketRepository;
		private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

		public PrintTicketHandler(IPrintJobFactory printJobFactory, ITicketRepository ticketRepository, IPosRepository posRepository, 
            IAuditEventDAO auditory)
		{
			this.printJobFactory = printJobFactory;
			this.ticketRepository = ticketRepository;
			this.posRepository = posRepository;
            this.auditory = auditory;
		}

		protected override AbstractMessage Process(PrintTicketRequest message)
		{
			var pos = posRepository.FindById(message.PosId);
			var ticket = ticketRepository.GetForReadOnly(message.TicketId);

			PrintJob ticketPrintJob = printJobFactory.CreatePrintJob(pos, ticket);

			ticketPrintJob.Print();
			
            // Printed() runs before the PrintCount check, so the count read below reflects the
            // state after this print, not before it.
            ticket.Printed();

		    // A count above 1 is logged as a reprint. For example, a count of 2 registers
		    // TicketReprinted, while a count of 1 registers PrintedTicket.
		    if (ticket.PrintCount>1)
		    {
                auditory.Register(Audit
                    .Event(AuditEventType.TicketReprinted, message, ticket.Id)
                    .Text(Msg.MSG_TICKET_REPRINTED));
            }
            else
            {
                auditory.Register(Audit
                .Event(AuditEventType.PrintedTicket, message, ticket.Id)
                .Text(Msg.MSG_TICKET_PRINTED));
            }
            

			return new PrintTicketResponse();
		}
	}
}
