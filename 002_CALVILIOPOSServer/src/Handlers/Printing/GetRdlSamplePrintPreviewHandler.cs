/*
 * Renders a preview of an RDL template sent by the client, filled with a sample invoice, and keeps
 * nothing from the work. The template DTO is mapped to a domain RdlTemplate, and print data is
 * built for a freshly created sample invoice. A print job made from that template is asked only
 * for its preview, which is mapped back to a DTO for the response. All of this runs inside one
 * transaction, which is rolled back at the end.
 */
namespace CALVILIO.POS.Server.Handlers.Printing
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Printing.DTOs;
    using CALVILIO.POS.Bus.Printing.Messages;
    using CALVILIO.POS.Bus.SystemManagement.DTOs;
    using CALVILIO.POS.Domain.Documents;
    using CALVILIO.POS.Domain.Factories;
    using CALVILIO.POS.Domain.Printing.Custom;
    using CALVILIO.POS.Domain.Printing.Data;
    using CALVILIO.POS.Domain.Printing.Tickets;
    using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Mappers;
    using CALVILIO.Stack.Persistence;

    public class GetRdlSamplePrintPreviewHandler : AbstractMessageHandler<GetRdlSamplePrintPreviewRequest>
    {
        private readonly ITicketPrintJobExecutor executor;
        private readonly IMapper<RdlTemplateForEditionDTO, RdlTemplate> templateMapper;
        private readonly IMapper<PrintPreview, PrintPreviewDTO> previewMapper;
        private readonly IDocumentPrintDataFactory printDataFactory;

        public GetRdlSamplePrintPreviewHandler(ITicketPrintJobExecutor executor,
                                               IMapper<RdlTemplateForEditionDTO, RdlTemplate> templateMapper,
                                               IMapper<PrintPreview, PrintPreviewDTO> previewMapper,
                                               IDocumentPrintDataFactory printDataFactory)
        {
            this.executor = executor;
            this.printDataFactory = printDataFactory;
            this.previewMapper = previewMapper;
            this.templateMapper = templateMapper;
        }

        public override AbstractMessage Handle(GetRdlSamplePrintPreviewRequest message)
        {
            // The transaction is opened by hand rather than through the auto-commit base, so that
            // it can end in a rollback and any changes made while mapping the template or building
            // the sample data are discarded.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                RdlTemplate template = templateMapper.Map(message.Template);
                DocumentPrintData data = printDataFactory.CreateFor(SampleDocuments.CreateInvoice(), template, false);
                // The job is created with an empty string, a count of 1 and the injected executor;
                // here it is only asked for its preview and never printed.
                var ticket = template.CreatePrintJob(string.Empty, data, 1, executor);
                var preview = ticket.GetPrintPreview();

                var response = new GetRdlSamplePrintPreviewResponse {Preview = previewMapper.Map(preview)};
                // Rollback comes after the preview has been mapped, so the response is complete
                // before the transaction ends; if an earlier step throws, this line is skipped and
                // the using block disposes the transaction.
                transaction.Rollback();
                return response;
            }
        }
    }
}
