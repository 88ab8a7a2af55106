/*
 * Produces the daily fiscal summary report by forwarding the date range, POS group ids and invoice
 * profile to the report service and returning its result in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetDailyFiscalSummaryReportHandler : AutoCommitMessageHandler<GetDailyFiscalSummaryReportRequest>
    {
        private readonly IReportService service;
        public GetDailyFiscalSummaryReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetDailyFiscalSummaryReportRequest request)
        {
            // All four request values are passed through unchanged, so any range or profile rules
            // belong to the service.
            var report = this.service.GetDailyFiscalSummaryReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetDailyFiscalSummaryReportResponse { Report = report };
        }
    }
}
