/*
 * Prints an invoice on the printer named in the request using the chosen print template, marks the
 * invoice as printed and records an audit event. Whether the event counts as a first print or a
 * reprint depends on the invoice's print count after marking. Both kinds of event are keyed to the
 * invoice's first ticket id and describe the invoice in their text.
 */
using System.Linq;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization.Res;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintInvoiceOnPrinterHandler : AutoCommitMessageHandler<PrintInvoiceOnPrinterRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IPrintTemplateRepository templateRepository;

        public PrintInvoiceOnPrinterHandler(IPrintJobFactory printJobFactory, IInvoiceRepository invoiceRepository, IAuditEventDAO auditory, IPrintTemplateRepository templateRepository)
        {
            this.printJobFactory = printJobFactory;
            this.auditory = auditory;
            this.templateRepository = templateRepository;
            this.invoiceRepository = invoiceRepository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(PrintInvoiceOnPrinterRequest request)
        {
            var template = templateRepository.FindById(request.TemplateId);
            var invoice = invoiceRepository.FindById(request.InvoiceId);
            printJobFactory.CreatePrintJob(request.Printer, template, invoice)
                           .Print();
            // Printed() runs after the job has printed and before PrintCount is read below. Moving
            // it after the check would change which audit event is chosen.
            invoice.Printed();

            // Example: if PrintCount is 1 after Printed() runs, the first-print event is logged.
            // At 2 or more, the event is logged as a reprint.
            if (invoice.PrintCount > 1)
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.SalesInvoiceReprinted,
                                request, invoice.GetTicketIds().First())
                        .Text(Msg.MSG_INVOICE_REPRINTED, Audit.String(invoice)));
            }
            else
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.SalesInvoicePrinted,
                                request, invoice.GetTicketIds().First())
                        .Text(Msg.MSG_INVOICE_PRINTED, Audit.String(invoice)));
            }

            return new PrintInvoiceOnPrinterResponse();
        }
    }
}
