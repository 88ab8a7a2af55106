/*
 * Returns the tickets by time frame report that the report service builds from the request's date
 * range, POS group ids and invoice profile.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetTicketsByTimeFrameReportHandler : AutoCommitMessageHandler<GetTicketsByTimeFrameReportRequest>
    {
        private readonly IReportService service;
        public GetTicketsByTimeFrameReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetTicketsByTimeFrameReportRequest request)
        {
            // The values are forwarded unchanged and the result is returned as is; any time-slot
            // grouping is done by the service.
            var report = service.GetTicketsByTimeFrameReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetTicketsByTimeFrameReportResponse {Report = report};
        }
    }
}
