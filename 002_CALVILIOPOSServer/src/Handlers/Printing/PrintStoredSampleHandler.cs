/*
 * Sends a stored print template, filled with the built-in sample invoice, to a printer. It loads
 * the template by CustomTemplateId and builds document print data for it from
 * SampleDocuments.CreateInvoice(). It then creates a job on the requested printer, prints it and
 * returns an empty response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintStoredSampleHandler : AutoCommitMessageHandler<PrintStoredSampleRequest>
	{
		private readonly IPrintTemplateRepository repository;
        private readonly ITicketPrintJobExecutor executor;
        private readonly IDocumentPrintDataFactory dataFactory;

		public PrintStoredSampleHandler(IPrintTemplateRepository repository, ITicketPrintJobExecutor executor, IDocumentPrintDataFactory dataFactory)
		{
			this.repository = repository;
			this.dataFactory = dataFactory;
            this.executor = executor;
		}

		protected override AbstractMessage Process(PrintStoredSampleRequest message)
		{
			PrintTemplate printTemplate = repository.FindById(message.CustomTemplateId);

            var documentData = dataFactory.CreateFor(SampleDocuments.CreateInvoice(), printTemplate, false);

			// Apart from the printer name and the final Print call, this follows the same steps as
			// GetStoredSamplePrintPreviewHandler, so the printed sample matches the previewed one.
			PrintJob ticketPrintJob = printTemplate.CreatePrintJob(message.PrinterName, documentData, 1, executor);
			
            ticketPrintJob.Print();
			
            return new PrintStoredSampleResponse();
		}
	}
}
