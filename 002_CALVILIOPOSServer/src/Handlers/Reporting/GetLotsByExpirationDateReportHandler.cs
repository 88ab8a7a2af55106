/*
 * Returns the lots by expiration date report. Unlike most sibling handlers, it derives from
 * AbstractMessageHandler and opens its own transaction on the current unit of work around the
 * service call.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetLotsByExpirationDateReportHandler : AbstractMessageHandler<GetLotsByExpirationDateReportRequest>
    {
        private readonly IReportService service;

        public GetLotsByExpirationDateReportHandler(IReportService service)
        {
            this.service = service;
        }

        public override AbstractMessage Handle(GetLotsByExpirationDateReportRequest message)
        {
            // Commit runs only after the service returns. If the service throws, the using block
            // disposes the transaction without Commit having run.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var report = this.service.GetLotsByExpirationDateReport(message.From, message.To);
                transaction.Commit();
                return new GetLotsByExpirationDateReportResponse() {Report = report};
            }
        }
    }
}
