/*
 * Builds a print preview of a sales order without printing it. The point of sale and the order are
 * loaded by id, and the print job factory creates a job for that pair. The preview the job
 * produces is mapped to a transport DTO for the response.
 */
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetSalesOrderPreviewHandler : AutoCommitMessageHandler<GetSalesOrderPreviewRequest>
    {
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly IPosRepository posRepository;
        private readonly IPrintJobFactory printJobFactory;
        private readonly IMapper<PrintPreview, Bus.Printing.DTOs.PrintPreviewDTO> mapper;

        public GetSalesOrderPreviewHandler(ISalesOrderRepository salesOrderRepository, IPosRepository posRepository, ITicketPrintJobExecutor executor, IMapper<PrintPreview, Bus.Printing.DTOs.PrintPreviewDTO> mapper, IPrintJobFactory printJobFactory)
        {
            this.salesOrderRepository = salesOrderRepository;
            this.printJobFactory = printJobFactory;
            this.mapper = mapper;
            this.posRepository = posRepository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetSalesOrderPreviewRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var order = salesOrderRepository.GetById(message.OrderId);

            // The job is created only to call GetPrintPreview, and Print is never called on it
            // here, unlike in the other printing handlers. The preview is a domain object, so the
            // mapper is what turns it into the PrintPreviewDTO the bus can carry.
            PrintPreview preview = printJobFactory
                .CreatePrintJob(pos, order)
                .GetPrintPreview();

            return new GetSalesOrderPreviewResponse()
            {
                Preview = mapper.Map(preview)
            };
        }
    }
}
