/*
 * Prints an RDL ticket template that is still being edited against a built-in sample invoice, so
 * the template can be tried on a real printer. Handle maps the template DTO to a domain
 * RdlTemplate and asks the data factory for print data built from the sample invoice and that
 * template. It then creates a print job for the named printer through the injected executor,
 * prints it, and rolls the transaction back.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    using Domain.Documents;

    public class PrintRdlSampleHandler : AbstractMessageHandler<PrintRdlSampleRequest>
    {
        private readonly ITicketPrintJobExecutor executor;
        private readonly IMapper<RdlTemplateForEditionDTO, RdlTemplate> mapper;
        private readonly IDocumentPrintDataFactory dataFactory;

        public PrintRdlSampleHandler(ITicketPrintJobExecutor executor, IMapper<RdlTemplateForEditionDTO, RdlTemplate> mapper, IDocumentPrintDataFactory dataFactory)
        {
            this.executor = executor;
            this.dataFactory = dataFactory;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(PrintRdlSampleRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var template = this.mapper.Map(message.Template);
                var data = this.dataFactory.CreateFor(SampleDocuments.CreateInvoice(), template, false);
                var printer = template.CreatePrintJob(message.PrinterName, data, 1, this.executor);
                printer.Print();
                // Rolling back discards anything written inside this transaction while the sample
                // was mapped and printed.
                tx.Rollback();

                return new PrintRdlSampleResponse();
            }
        }
    }
}
