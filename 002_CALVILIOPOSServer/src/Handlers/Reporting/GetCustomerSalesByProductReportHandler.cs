/*
 * Answers a customer sales by product report request by handing the date range and POS group ids
 * to the report service and returning its report unchanged.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Reporting.Messages;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetCustomerSalesByProductReportHandler : AutoCommitMessageHandler<GetCustomerSalesByProductReportRequest>
    {
        private readonly IReportService service;

        public GetCustomerSalesByProductReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetCustomerSalesByProductReportRequest request)
        {
            // No invoice profile is passed to the service, and the handler does no checking of the
            // range or group ids.
            var report = this.service.GetCustomerSalesByProductReport(request.From, request.To, request.PosGroupsIds);
            return new GetCustomerSalesByProductReportResponse(){Report = report};
        }
    }
}
