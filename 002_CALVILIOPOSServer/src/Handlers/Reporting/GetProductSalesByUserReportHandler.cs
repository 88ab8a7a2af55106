/*
 * Returns the product sales by user report by forwarding the request's date range, POS group ids
 * and invoice profile to the report service.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Reporting.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetProductSalesByUserReportHandler : AutoCommitMessageHandler<GetProductSalesByUserReportRequest>
    {
        private readonly IReportService service;

        public GetProductSalesByUserReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductSalesByUserReportRequest request)
        {
            // Nothing is filtered or checked here, so all range and grouping rules are whatever
            // the service applies.
            var report = this.service.GetProductSalesByUserReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetProductSalesByUserReportResponse() { Report = report };
        }
    }
}
