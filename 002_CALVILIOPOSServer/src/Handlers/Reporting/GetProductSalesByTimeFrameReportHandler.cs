/*
 * Returns the product sales by time frame report that the report service builds from the request's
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
    public class GetProductSalesByTimeFrameReportHandler : AutoCommitMessageHandler<GetProductSalesByTimeFrameReportRequest>
    {
        private readonly IReportService service;

        public GetProductSalesByTimeFrameReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductSalesByTimeFrameReportRequest request)
        {
            // No time frame is taken from the request. Only the date range, the group ids and the
            // invoice profile reach the service, which works out the time-frame split itself.
            ProductSalesByTimeFrameReportDTO report = service.GetProductSalesByTimeFrameReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);

            return new GetProductSalesByTimeFrameReportResponse { Report = report };
        }
    }
}
