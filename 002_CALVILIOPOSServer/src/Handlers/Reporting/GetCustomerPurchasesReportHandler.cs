/*
 * Fetches the customer purchases report from the report service for the requested date range, POS
 * groups and invoice profile, and returns it unchanged in the response.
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
    public class GetCustomerPurchasesReportHandler : AutoCommitMessageHandler<GetCustomerPurchasesReportRequest>
    {
        private readonly IReportService service;

        public GetCustomerPurchasesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetCustomerPurchasesReportRequest request)
        {
            // The handler computes nothing itself. It passes the four request values to
            // IReportService in the order the service method takes them.
            CustomerPurchasesReportDTO report = service.GetCustomerPurchasesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);
            
            return new GetCustomerPurchasesReportResponse { Report = report };
        }
    }
}
