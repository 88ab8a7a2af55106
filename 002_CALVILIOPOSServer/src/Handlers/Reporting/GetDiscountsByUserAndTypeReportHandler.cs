/*
 * Returns the discounts by user and type report by forwarding the request's date range, POS group
 * ids and invoice profile to the report service.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetDiscountsByUserAndTypeReportHandler : AutoCommitMessageHandler<GetDiscountsByUserAndTypeReportRequest>
    {
        private readonly IReportService service;
        public GetDiscountsByUserAndTypeReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetDiscountsByUserAndTypeReportRequest request)
        {
            // The handler adds no checks of its own; whatever the service returns, including an
            // empty report, becomes the response's Report.
            var report = service.GetDiscountsByUserAndTypeReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetDiscountsByUserAndTypeReportResponse {Report = report};
        }
    }
}
