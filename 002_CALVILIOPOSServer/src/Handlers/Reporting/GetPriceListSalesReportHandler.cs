/*
 * Returns the price-list sales report that the report service produces for the request's date
 * range, POS groups and invoice profile.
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
    public class GetPriceListSalesReportHandler : AutoCommitMessageHandler<GetPriceListSalesReportRequest>
    {
        private readonly IReportService service;

        public GetPriceListSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetPriceListSalesReportRequest request)
        {
            // This call takes the same four filters as the other sales reports. No checks are
            // applied to them here, so an empty group list or a reversed range reaches the service
            // as it is.
            PriceListSalesReportDTO report = service.GetPriceListSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            
            return new GetPriceListSalesReportResponse {  Report = report };
        }
    }
}
