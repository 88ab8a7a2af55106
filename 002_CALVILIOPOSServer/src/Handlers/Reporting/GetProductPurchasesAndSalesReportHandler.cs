/*
 * Returns the product purchases and sales report that the report service builds for a From/To
 * range.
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
    public class GetProductPurchasesAndSalesReportHandler : AutoCommitMessageHandler<GetProductPurchasesAndSalesReportRequest>
    {
        private readonly IReportService service;

        public GetProductPurchasesAndSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetProductPurchasesAndSalesReportRequest request)
        {                   
            // Unlike the sales reports, this one passes only the date range. No POS groups or
            // invoice profile from the request reach the service, so the report is not narrowed by
            // them here.
            ProductPurchasesAndSalesReportDTO report = service.GetProductPurchasesAndSalesReport(request.From, request.To);

            return new GetProductPurchasesAndSalesReportResponse { Report = report };
        }
    }
}
