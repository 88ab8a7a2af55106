/*
 * Reprints an existing system close-out by sending its stored preview to the printer of the
 * requesting point of sale. The close-out is found by its number, not by an id. No report is
 * generated again and no audit event is written; what gets printed is whatever the stored
 * close-out holds in Preview.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;

    public class PrintSystemCloseOutHandler : AutoCommitMessageHandler<PrintSystemCloseOutRequest>
    {
        private readonly ISystemCloseOutRepository closeOutRepository;
        private readonly IPosRepository posRepository;
        private readonly IAccountingReportPrintingService printingService;

        public PrintSystemCloseOutHandler(ISystemCloseOutRepository closeOutRepository,
                                          IPosRepository posRepository,
                                          IAccountingReportPrintingService printingService)
        {
            this.closeOutRepository = closeOutRepository;
            this.printingService = printingService;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(PrintSystemCloseOutRequest request)
        {
            var closeOut = closeOutRepository.FindByNumber(request.SystemCloseOutNumber);
            var pos = posRepository.FindById(request.PosId);

            // Unlike the report-specific print methods, PrintPreview takes the printer name first
            // and the already rendered preview second.
            printingService.PrintPreview(pos.BasicInvoiceOptions.PrinterName, closeOut.Preview);
            return new PrintSystemCloseOutResponse();
        }
    }
}
