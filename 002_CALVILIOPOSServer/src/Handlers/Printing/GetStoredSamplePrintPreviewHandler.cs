/*
 * Renders a preview of a stored print template filled with a built-in sample invoice, without
 * printing anything. The template is loaded by the request's CustomTemplateId. The document print
 * data for that template is built from SampleDocuments.CreateInvoice(). The template then creates
 * a print job, whose preview is mapped to a DTO for the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetStoredSamplePrintPreviewHandler : AutoCommitMessageHandler<GetStoredSamplePrintPreviewRequest>
	{
		private readonly IDocumentPrintDataFactory printDataFactory;
		private readonly IPrintTemplateRepository templateRepository;
        private readonly ITicketPrintJobExecutor executor;
		private readonly IMapper<PrintPreview, PrintPreviewDTO> mapper;

        public GetStoredSamplePrintPreviewHandler(IPrintTemplateRepository templateRepository, ITicketPrintJobExecutor executor, IMapper<PrintPreview, PrintPreviewDTO> mapper, IDocumentPrintDataFactory printDataFactory)
		{
            this.executor = executor;
			this.printDataFactory = printDataFactory;
			this.mapper = mapper;
			this.templateRepository = templateRepository;
		}

		protected override AbstractMessage Process(GetStoredSamplePrintPreviewRequest message)
		{
		    PrintTemplate printTemplate = templateRepository.FindById(message.CustomTemplateId);

            // Sample data lets the template be previewed without any real invoice existing. The
            // same false flag is passed as in PrintStoredSampleHandler, so both build identical
            // data.
            DocumentPrintData documentData = printDataFactory.CreateFor(SampleDocuments.CreateInvoice(), printTemplate, false);

		    // The printer name is empty because this job is only asked for its preview and is
		    // never printed.
		    PrintJob ticketPrintJob = printTemplate.CreatePrintJob(string.Empty, documentData, 1, executor);
		    PrintPreview preview = ticketPrintJob.GetPrintPreview();
			
            return new GetStoredSamplePrintPreviewResponse { Preview = mapper.Map(preview) };
		}
	}
}
