/*
 * Prints a gift ticket for an existing invoice and records an audit event for it. The point of
 * sale and the invoice are loaded by id, and the factory builds a gift print job for them. Once
 * Print returns, the event is registered against the invoice's first ticket id with the
 * gift-ticket message.
 */
using System.Linq;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintGiftInvoiceHandler : AutoCommitMessageHandler<PrintGiftInvoiceRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

        public PrintGiftInvoiceHandler(IPrintJobFactory printJobFactory, IInvoiceRepository invoiceRepository, IPosRepository posRepository, IAuditEventDAO auditory)
        {
            this.printJobFactory = printJobFactory;
            this.invoiceRepository = invoiceRepository;
            this.posRepository = posRepository;
            this.auditory = auditory;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(PrintGiftInvoiceRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var invoice = invoiceRepository.FindById(message.InvoiceId);
            printJobFactory.CreatePrintGiftJob(pos, invoice)
                           .Print();

            // First() needs the invoice to have at least one ticket id and throws when there is
            // none. By that point the gift ticket has already been printed.
            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.PrintedGiftTicket, message, invoice.GetTicketIds().First())
                    .Text(Msg.MSG_GIFT_TICKET_PRINTED));
            return new PrintGiftTicketResponse();
        }
    }
}
