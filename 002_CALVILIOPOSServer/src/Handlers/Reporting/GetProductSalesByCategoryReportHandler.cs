/*
 * Answers a product sales by category report request by forwarding its date range, POS group ids
 * and invoice profile to the report service.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetProductSalesByCategoryReportHandler : AutoCommitMessageHandler<GetProductSalesByCategoryReportRequest>
    {
        private readonly IReportService service;

        public GetProductSalesByCategoryReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductSalesByCategoryReportRequest request)
        {
            // No validation happens here; an empty or reversed range reaches the service exactly
            // as the client sent it.
            var report = this.service.GetProductSalesByCategoryReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetProductSalesByCategoryReportResponse() { Report = report };
        }
    }
}
