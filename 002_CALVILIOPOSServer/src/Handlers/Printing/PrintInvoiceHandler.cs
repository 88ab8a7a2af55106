/*
 * Prints an invoice on the requesting point of sale and records an audit event for it. After the
 * print job built by the factory runs, the invoice is marked as printed, and its print count
 * decides whether the event is logged as a first print or as a reprint.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Res = CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.Printing
{
	public class PrintInvoiceHandler : AutoCommitMessageHandler<PrintInvoiceRequest>
	{
		private readonly IPrintJobFactory printJobFactory;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

		public PrintInvoiceHandler(IPrintJobFactory printJobFactory, IInvoiceRepository invoiceRepository, IPosRepository posRepository, IAuditEventDAO auditory)
		{
            this.printJobFactory = printJobFactory;
			this.auditory = auditory;
            this.posRepository = posRepository;
            this.invoiceRepository = invoiceRepository;
		}

	    protected override AbstractMessage Process(PrintInvoiceRequest request)
	    {
            var pos = posRepository.FindById(request.PosId);
            var invoice = invoiceRepository.FindById(request.InvoiceId);

            // Print runs before Printed and the audit, so if printing throws, the invoice is not
            // marked and nothing is audited.
            printJobFactory.CreatePrintJob(pos, invoice, false).Print();
	        
            invoice.Printed();

            // PrintCount is read after Printed(), so it reflects whatever Printed() changed; above
            // 1 logs a reprint event, and otherwise a print event is logged.
            if (invoice.PrintCount > 1)
            {
                // First() takes the invoice's first ticket id for the event and throws if the
                // invoice has no ticket ids.
                auditory.Register(Audit.Event(AuditEventType.INVOICE_REPRINTED, request, invoice.GetTicketIds().First())
                    .Text(Res.Msg.MSG_INVOICE_REPRINTED, Audit.String(invoice)));
            }
            else
            {
                auditory.Register(Audit.Event(AuditEventType.PRINT, request, invoice.GetTicketIds().First())
                    .Text(Res.Msg.MSG_INVOICE_PRINTED, Audit.String(invoice)));
            }

	        return new PrintInvoiceResponse();
	    }
	}
}
