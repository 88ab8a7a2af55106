/*
 * Serves the product sales report. It passes the request's date range, point-of-sale group ids and
 * invoice profile unchanged to IReportService.GetProductSalesReport and wraps the result in the
 * response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetProductSalesReportHandler : AutoCommitMessageHandler<GetProductSalesReportRequest>
    {
        private readonly IReportService service;
        
        public GetProductSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductSalesReportRequest request)
        {
            // The handler validates none of the request values itself.
            return new GetProductSalesReportResponse
            {
                Report = this.service.GetProductSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile)
            };
        }
    }
}
