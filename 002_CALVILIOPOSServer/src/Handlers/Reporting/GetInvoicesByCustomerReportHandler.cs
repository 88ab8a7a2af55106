/*
 * Returns the invoices by customer report that the report service builds from the request's date
 * range and POS group ids.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Reporting.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetInvoicesByCustomerReportHandler : AutoCommitMessageHandler<GetInvoicesByCustomerReportRequest>
    {
        private readonly IReportService service;

        public GetInvoicesByCustomerReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetInvoicesByCustomerReportRequest request)
        {
            // No invoice profile is forwarded. Range and group handling are left entirely to the
            // service, and its result goes into the response unchanged.
            var report = this.service.GetInvoicesByCustomerReport(request.From, request.To, request.PosGroupsIds);
            return new GetInvoicesByCustomerReportResponse() {Report = report};
        }
    }
}
