/*
 * Prints a stored close-out's balance preview on a POS printer. The close-out and the POS are
 * loaded by separate ids. The close-out supplies what is printed, while the POS supplies only the
 * printer name from its basic invoice options.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;



namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class PrintPosCloseOutHandler : AutoCommitMessageHandler<PrintPosCloseOutRequest>
    {
        private readonly IPosCloseOutRepository closeOutRepository;
        private readonly IPosRepository posRepository;
        private readonly IAccountingReportPrintingService printingService;

        public PrintPosCloseOutHandler(IPosCloseOutRepository closeOutRepository, IPosRepository posRepository, IAccountingReportPrintingService printingService)
        {
            this.closeOutRepository = closeOutRepository;
            this.printingService = printingService;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(PrintPosCloseOutRequest request)
        {
            PosCloseOut closeOut = closeOutRepository.FindById(request.PosCloseOutId);
            Pos pos = posRepository.FindById(request.PosId);

            // The two ids are independent, so a close-out can be sent to the printer of whichever
            // POS the request names, not necessarily one linked to that close-out.
            printingService.PrintPreview(pos.BasicInvoiceOptions.PrinterName, closeOut.BalanceReportPreview);

            return new PrintPosCloseOutResponse();
        }
    }
}
