/*
 * Builds a print preview of a sample invoice laid out with an ESC/POS template sent in the
 * request, and keeps nothing. The template DTO is mapped to a domain template, and the data
 * factory fills print data from a generated sample invoice. The template then creates a one-copy
 * print job, and the job's preview is mapped back into the response DTO. All of it runs inside a
 * unit-of-work transaction that is rolled back at the end.
 */
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetEscPosSamplePrintPreviewHandler : AbstractMessageHandler<Bus.Printing.Messages.GetEscPosSamplePrintPreviewRequest>
    {
        private readonly Domain.Services.ITicketPrintJobExecutor executor;
        private readonly Server.Mappers.IMapper<Bus.SystemManagement.DTOs.EscPosTemplateForEditionDTO, Domain.Printing.Tickets.EscPos.EscPosTemplate> templateMapper;
        private readonly Server.Mappers.IMapper<Domain.Printing.Tickets.PrintPreview, Bus.Printing.DTOs.PrintPreviewDTO> previewMapper;
        private readonly Domain.Factories.IDocumentPrintDataFactory dataFactory;

        public GetEscPosSamplePrintPreviewHandler(Domain.Services.ITicketPrintJobExecutor executor, Mappers.IMapper<Bus.SystemManagement.DTOs.EscPosTemplateForEditionDTO, Domain.Printing.Tickets.EscPos.EscPosTemplate> templateMapper, Mappers.IMapper<Domain.Printing.Tickets.PrintPreview, Bus.Printing.DTOs.PrintPreviewDTO> previewMapper, Domain.Factories.IDocumentPrintDataFactory dataFactory)
        {
            this.executor = executor;
            this.dataFactory = dataFactory;
            this.previewMapper = previewMapper;
            this.templateMapper = templateMapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Printing.Messages.GetEscPosSamplePrintPreviewRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var template = templateMapper.Map(message.Template);
                var data = dataFactory.CreateFor(Domain.Documents.SampleDocuments.CreateInvoice(), template, printingTestPage: false);
                // The job is only asked for a preview and never printed, so no printer name is
                // given.
                var job = template.CreatePrintJob(printerName: string.Empty, data: data, copies: 1, executor: executor);
                var preview = job.GetPrintPreview();

                var response = new Bus.Printing.Messages.GetEscPosSamplePrintPreviewResponse { Preview = previewMapper.Map(preview) };

                // Rollback discards whatever the mapping, data factory or job wrote through the
                // unit of work; the response is already built, so it is returned unchanged.
                tx.Rollback();
                return response;
            }
        }
    }
}
