/*
 * Returns the payment-method sales report that the report service builds for the request's From/To
 * range, POS group ids and invoice profile.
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
    public class GetPaymentMethodSalesReportHandler : AutoCommitMessageHandler<GetPaymentMethodSalesReportRequest>
    {
        private readonly IReportService service;

        public GetPaymentMethodSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(GetPaymentMethodSalesReportRequest request)
        {
            // Nothing is adjusted after the call, so the response carries exactly what
            // GetPaymentMethodSalesReport returns, including null if the service returns null.
            PaymentMethodSalesReportDTO report = service.GetPaymentMethodSalesReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile);

            return new GetPaymentMethodSalesReportResponse { Report = report };
        }
    }
}
