/*
 * Returns the user sales by time frame report that the report service builds from the request's
 * date range, POS group ids and invoice profile.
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
    public class GetUserSalesByTimeFrameReportHandler : AutoCommitMessageHandler<GetUserSalesByTimeFrameReportRequest>
    {
        private readonly IReportService service;

        public GetUserSalesByTimeFrameReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetUserSalesByTimeFrameReportRequest request)
        {
            // The report goes into the response exactly as the service returns it, with no further
            // processing or checks in this handler.
            return new GetUserSalesByTimeFrameReportResponse
                       {
                           Report = service.GetUserSalesByTimeFrameReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile)
                       };
        }
    }
}
