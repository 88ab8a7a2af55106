/*
 * Returns the lots in stock report for the request's From and To bounds. It overrides Handle
 * directly and wraps the service call in a transaction taken from the current unit of work.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetLotsInStockReportHandler : AbstractMessageHandler<GetLotsInStockReportRequest>
    {
        private readonly IReportService service;

        public GetLotsInStockReportHandler(IReportService service)
        {
            this.service = service;
        }

        public override AbstractMessage Handle(GetLotsInStockReportRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Only the date range is forwarded; there are no POS groups or invoice profile.
                // Commit follows the service call, so an exception skips it.
                var report = this.service.GetLotsInStockReport(message.From, message.To);
                transaction.Commit();
                return new GetLotsInStockReportResponse() {Report = report};
            }
        }
    }
}
