/*
 * Returns the user logins report for the request's From and To bounds, built by the report
 * service; no POS groups or invoice profile are involved.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Reporting.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetUserLoginsReportHandler : AutoCommitMessageHandler<GetUserLoginsReportRequest>
    {
        private readonly IReportService service;

        public GetUserLoginsReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetUserLoginsReportRequest request)
        {
            return new GetUserLoginsReportResponse() { Report = this.service.GetUserLoginsReport(request.From, request.To) };
        }
    }
}
