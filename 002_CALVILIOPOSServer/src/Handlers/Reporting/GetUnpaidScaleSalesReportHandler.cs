/*
 * Returns the unpaid scale sales report for the request's date range. It overrides Handle itself
 * and runs the service call inside a transaction opened on the current unit of work.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetUnpaidScaleSalesReportHandler : AbstractMessageHandler<GetUnpaidScaleSalesReportRequest>
    {
        private readonly IReportService service;

        public GetUnpaidScaleSalesReportHandler(IReportService service)
        {
            this.service = service;
        }

        public override AbstractMessage Handle(GetUnpaidScaleSalesReportRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Commit happens only after the service succeeds. An exception skips it, and the
                // using block then disposes the transaction.
                var report = this.service.GetUnpaidScaleSalesReport(message.From, message.To);
                transaction.Commit();
                return new GetUnpaidScaleSalesReportResponse { Report = report };
            }
        }
    }
}
