/*
 * Prints a sample invoice on the printer named in the request, using an ESC/POS template taken
 * from the request rather than loaded. It maps the template DTO to a domain template and builds
 * print data from a generated sample invoice. It then creates a one-copy job for
 * message.PrinterName and prints it. Finally it rolls back the transaction and returns an empty
 * response.
 */
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintEscPosSampleHandler : AbstractMessageHandler<Bus.Printing.Messages.PrintEscPosSampleRequest>
    {
        private readonly Domain.Services.ITicketPrintJobExecutor executor;
        private readonly Server.Mappers.IMapper<Bus.SystemManagement.DTOs.EscPosTemplateForEditionDTO, Domain.Printing.Tickets.EscPos.EscPosTemplate> mapper;
        private readonly Domain.Factories.IDocumentPrintDataFactory dataFactory;

        public PrintEscPosSampleHandler(Domain.Services.ITicketPrintJobExecutor executor, Mappers.IMapper<Bus.SystemManagement.DTOs.EscPosTemplateForEditionDTO, Domain.Printing.Tickets.EscPos.EscPosTemplate> mapper, Domain.Factories.IDocumentPrintDataFactory dataFactory)
        {
            this.executor = executor;
            this.dataFactory = dataFactory;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Printing.Messages.PrintEscPosSampleRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var template = mapper.Map(message.Template);
                var data = dataFactory.CreateFor(Domain.Documents.SampleDocuments.CreateInvoice(), template, printingTestPage: false);
                var job = template.CreatePrintJob(printerName: message.PrinterName, data: data, copies: 1, executor: executor);
                // Printing happens before the rollback, so only unit-of-work changes are discarded
                // and the printed output is not.
                job.Print();

                var response = new Bus.Printing.Messages.PrintEscPosSampleResponse();
                tx.Rollback();
                return response;
            }
        }
    }
}
