/*
 * Builds a training session report for a point of sale, prints it and writes an audit event. The
 * training session service builds the report from the POS alone, and the report is printed on the
 * POS's basic invoice printer. The audit entry names the POS and stores the printing service's
 * preview of the same report as its details.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;
    using AuditEventType = CALVILIO.POS.Bus.Security.DTOs.AuditEventType;

    public class PrintTrainingSessionReportHandler : AutoCommitMessageHandler<PrintTrainingSessionReportRequest>
    {
        private readonly IAuditEventDAO dao;
        private readonly IPosRepository posRepository;
        private readonly ITrainingSessionService service;
        private readonly IAccountingReportPrintingService printingService;

        public PrintTrainingSessionReportHandler(IAuditEventDAO dao,
                                                 IPosRepository posRepository,
                                                 ITrainingSessionService service,
                                                 IAccountingReportPrintingService printingService)
        {
            this.dao = dao;
            this.posRepository = posRepository;
            this.service = service;
            this.printingService = printingService;
        }

        protected override AbstractMessage Process(PrintTrainingSessionReportRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            // BuildReport receives only the POS; nothing else from the request is passed to it, so
            // the report content depends on the POS and the service's own state.
            var report = service.BuildReport(pos);
            printingService.PrintTrainingSessionReport(report, pos.BasicInvoiceOptions.PrinterName);

            // The audit is registered only after printing returns, so a failed print leaves no
            // audit entry; the details come from the same report object that was printed.
            dao.Register(Audit
                             .Event(AuditEventType.PrintTrainingSessionReport, request)
                             .Text(Res.Msg.MSG_TRAINING_SESSION_PRINTED,
                                   Audit.String(pos))
                             .Details(printingService.GetTrainingSessionPreview(report)));

            return new PrintPartialBalanceReportResponse();
        }
    }
}
