/*
 * Builds the supplier purchases report for a date range inside a transaction that the handler
 * opens itself. It overrides Handle of AbstractMessageHandler rather than Process, begins a
 * transaction on the current unit of work, asks the report service for the report, then commits
 * and returns it.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Common.Persistence;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetSupplierPurchasesReportHandler : AbstractMessageHandler<GetSupplierPurchasesReportRequest>
    {
        private readonly IReportService service;

        public GetSupplierPurchasesReportHandler(IReportService service)
        {
            this.service = service;
        }

        public override AbstractMessage Handle(GetSupplierPurchasesReportRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                SupplierPurchasesReportDTO report = service.GetSupplierPurchasesReport(message.From, message.To);

                // Commit is reached only when the report call returns. If that call throws, the
                // using block still disposes the transaction without committing it.
                tx.Commit();

                return new GetSupplierPurchasesReportResponse { Report = report };
            }
        }
    }
}
