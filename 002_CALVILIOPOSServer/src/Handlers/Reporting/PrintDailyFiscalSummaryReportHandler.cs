/*
 * Prints a daily fiscal summary for a date range on a point of sale's printer. The report service
 * builds the summary from the request's range, POS group ids and invoice profile. When the summary
 * holds at least one entry, it is wrapped together with the request's PrintTickets flag and sent
 * to the ESC/POS printing service.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Domain.Enums;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;


    public class PrintDailyFiscalSummaryReportHandler
        : AutoCommitMessageHandler<PrintDailyFiscalSummaryReportRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IReportService reportService;
        private readonly IEscPosReportPrintingService printingService;

        public PrintDailyFiscalSummaryReportHandler(IPosRepository posRepository, IReportService reportService, IEscPosReportPrintingService printingService)
        {
            this.posRepository = posRepository;
            this.reportService = reportService;
            this.printingService = printingService;
        }

        protected override AbstractMessage Process(PrintDailyFiscalSummaryReportRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var daily = reportService.GetDailyFiscalSummaryReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            // With no summaries nothing is printed, yet the same empty response is returned, so
            // the response alone does not tell the caller whether anything was printed.
            if (daily.Summaries.Length > 0)
            {
                var data = new FiscalReportPrintData(daily, request.PrintTickets);
                printingService.PrintDailyFiscalSummary(data, pos.BasicInvoiceOptions.PrinterName);
            }
            return new PrintDailyFiscalSummaryReportResponse();
        }
    }
}
