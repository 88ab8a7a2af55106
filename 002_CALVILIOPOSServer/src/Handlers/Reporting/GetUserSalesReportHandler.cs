/*
 * Serves the user sales report. It passes the request's date range, point-of-sale group ids and
 * invoice profile unchanged to IReportService.GetUserSalesReport and wraps the result in the
 * response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetUserSalesReportHandler : AutoCommitMessageHandler<GetUserSalesReportRequest>
    {
        private readonly IReportService service;

        public GetUserSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetUserSalesReportRequest request)
        {
            // The handler validates none of the request values itself.
            return new GetUserSalesReportResponse
            {
                Report = this.service.GetUserSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile)
            };
        }
    }
}
