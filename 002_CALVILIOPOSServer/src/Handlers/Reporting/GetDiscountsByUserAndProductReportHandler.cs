/*
 * Returns the discounts by user and product report, built by the report service from the request's
 * date range, POS group ids and invoice profile, with no processing in the handler.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetDiscountsByUserAndProductReportHandler : AutoCommitMessageHandler<GetDiscountsByUserAndProductReportRequest>
    {
        private readonly IReportService service;
        public GetDiscountsByUserAndProductReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetDiscountsByUserAndProductReportRequest request)
        {
            // The service result is placed in the response as is, and an empty report is passed
            // through like any other.
            var report = service.GetDiscountsByUserAndProductReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetDiscountsByUserAndProductReportResponse {Report = report};
        }
    }
}
