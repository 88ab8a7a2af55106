/*
 * Returns the product stocks report that the report service builds for the request's From/To
 * range, placed directly into the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Common.Persistence;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetProductStocksReportHandler : AutoCommitMessageHandler<GetProductStocksReportRequest>
    {
        private readonly IReportService service;

        public GetProductStocksReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductStocksReportRequest request)
        {
            // Only the two dates reach the service, so the report is not filtered by POS group or
            // invoice profile here.
            return new GetProductStocksReportResponse
            {
                Report = service.GetProductStocksReport(request.From, request.To)
            };
        }
    }
}
