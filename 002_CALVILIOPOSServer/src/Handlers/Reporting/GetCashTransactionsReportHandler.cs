/*
 * Answers a cash transactions report request by passing its From and To bounds and its POS group
 * ids to the report service, then wrapping the result in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Reporting;
using CALVILIO.POS.Bus.Reporting.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetCashTransactionsReportHandler : AutoCommitMessageHandler<GetCashTransactionsReportRequest>
    {
        private readonly IReportService service;
        public GetCashTransactionsReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetCashTransactionsReportRequest request)
        {
            // No invoice profile is passed here, unlike several sibling report handlers, and no
            // validation or filtering happens in this handler.
            var result = this.service.GetCashTransactionsReport(request.From, request.To, request.PosGroupsIds);
            return new GetCashTransactionsReportResponse {Report = result};
        }
    }
}
