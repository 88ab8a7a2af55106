/*
 * Renders a batch of invoices to PDF files with a single print template and returns them as file
 * contents. Invoices are loaded by id. Each one goes with the template to the print-job factory,
 * the job is switched to PDF preview, and the preview bytes become a file named after the
 * invoice's serial number. The files come out in the order the repository returns the invoices.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using NHibernate.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Invoices
{
    public class GenerateInvoicePdfsHandler : AutoCommitMessageHandler<GenerateInvoicePdfsRequest>
    {
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IPrintTemplateRepository repository;
        private readonly IPrintJobFactory printJobFactory;

        public GenerateInvoicePdfsHandler(IInvoiceRepository invoiceRepository, 
                                          IPrintTemplateRepository repository, 
                                          IPrintJobFactory printJobFactory)
        {
            this.invoiceRepository = invoiceRepository;
            this.repository = repository;
            this.printJobFactory = printJobFactory;
        }

        protected override AbstractMessage Process(GenerateInvoicePdfsRequest request)
        {
            var invoices = this.invoiceRepository.FindByIds(request.InvoiceIds);
            var template = this.repository.FindById<RdlTemplate>(request.TemplateId);
            var files = invoices.Select(invoice =>
                {
                    // The factory is asked for a "PDF" job and the result is used as an RDL job.
                    // The PDF preview type is set before GetPrintPreview is called, so the preview
                    // can be taken as a PdfPrintPreview.
                    var job = this.printJobFactory.CreatePrintJob("PDF", template, invoice).As<RdlPrintJob>();
                    job.PrintPreviewType = RdlPrintPreviewType.PDF;
                    var preview = job.GetPrintPreview().As<PdfPrintPreview>();
                    // An invoice with serial number A-17 yields A-17.pdf. Two invoices with the
                    // same serial number give two files with the same name.
                    return new FileContentDTO 
                        { 
                            FileName = string.Format("{0}.pdf", invoice.SerialNumber), 
                            Data = preview.Content 
                        };
                }
            ).ToArray();
            return new GenerateInvoicePdfsResponse
            {
                Files = files
            };
        }
    }
}
