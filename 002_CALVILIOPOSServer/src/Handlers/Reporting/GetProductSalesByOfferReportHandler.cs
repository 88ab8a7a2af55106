/*
 * Returns the product sales by offer report that the report service builds from the request's date
 * range, POS group ids and invoice profile.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetProductSalesByOfferReportHandler : AutoCommitMessageHandler<GetProductSalesByOfferReportRequest>
    {
        private readonly IReportService service;

        public GetProductSalesByOfferReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductSalesByOfferReportRequest request)
        {
            // The handler is a pass-through: the service result is placed in the response's Report
            // without any change or checks.
            var report = this.service.GetProductSalesByOfferReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            return new GetProductSalesByOfferReportResponse { Report = report };
        }
    }
}
