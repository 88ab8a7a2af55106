/*
 * Answers an invoice preview request the same way as the delivery note preview. It loads the point
 * of sale and the invoice by id, builds a print job through the factory, takes its preview and
 * maps it to a PrintPreviewDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetInvoicePreviewHandler : AutoCommitMessageHandler<GetInvoicePreviewRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IPosRepository posRepository;
        private readonly IMapper<Domain.Printing.Tickets.PrintPreview, PrintPreviewDTO> mapper;

        public GetInvoicePreviewHandler(IInvoiceRepository invoiceRepository, IPosRepository posRepository, IMapper<Domain.Printing.Tickets.PrintPreview, PrintPreviewDTO> mapper,
            IPrintJobFactory printJobFactory)
        {
            this.invoiceRepository = invoiceRepository;
            this.printJobFactory = printJobFactory;
            this.mapper = mapper;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetInvoicePreviewRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var invoice = invoiceRepository.FindById(message.InvoiceId);

            // Uses the same factory call and false argument as PrintInvoiceHandler, so the preview
            // comes from the same kind of job that printing would use, with GetPrintPreview called
            // instead of Print.
            var printPreview = printJobFactory.CreatePrintJob(pos, invoice, false).GetPrintPreview();

            return new GetInvoicePreviewResponse
            {
                Preview = mapper.Map(printPreview)
            };
        }
    }
}
