/*
 * Serves the global sales report. It passes the request's date range, point-of-sale group ids and
 * invoice profile unchanged to IReportService.GetGlobalSalesReport and wraps the result in the
 * response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetGlobalSalesReportHandler : AutoCommitMessageHandler<GetGlobalSalesReportRequest>
    {
        private readonly IReportService service;

        public GetGlobalSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetGlobalSalesReportRequest request)
        {
            // The handler checks none of the request values itself.
            return new GetGlobalSalesReportResponse
            {
                Report = this.service.GetGlobalSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile),
            };
        }
    }
}
