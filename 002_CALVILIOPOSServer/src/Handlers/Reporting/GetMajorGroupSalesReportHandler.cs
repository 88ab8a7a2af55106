/*
 * Returns the major group sales report, built by the report service from the request's date range,
 * POS group ids and invoice profile.
 */
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetMajorGroupSalesReportHandler : AutoCommitMessageHandler<GetMajorGroupSalesReportRequest>
    {
        private readonly IReportService service;

        public GetMajorGroupSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetMajorGroupSalesReportRequest request)
        {
            // The four request values are forwarded unchanged, and the report object is returned
            // as the service produced it.
            var report = this.service.GetMajorGroupSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetMajorGroupSalesReportResponse() {Report = report};
        }
    }
}
