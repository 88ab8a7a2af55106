/*
 * Prints the balance report of the current system close-out and writes an audit event for it. A
 * current close-out must exist; otherwise a localized DomainException ends the request before
 * anything is loaded or printed. The generator builds the report from that close-out and the
 * requesting user, and the report is printed on the POS's basic invoice printer. The audit entry
 * records the POS, the report number and a text preview of the same report.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;
    using AuditEventType = CALVILIO.POS.Bus.Security.DTOs.AuditEventType;

    public class PrintSystemCloseOutReportHandler : AutoCommitMessageHandler<PrintSystemCloseOutReportRequest>
    {
        private readonly ISystemCloseOutRepository closeOutRepository;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IBalanceReportGenerator generator;
        private readonly IAccountingReportPrintingService printingService;
        private readonly IAuditEventDAO audit;

        public PrintSystemCloseOutReportHandler(ISystemCloseOutRepository closeOutRepository,
                                                IBalanceReportGenerator generator,
                                                IAuditEventDAO audit,
                                                IUserRepository userRepository,
                                                IPosRepository posRepository,
                                                IAccountingReportPrintingService printingService)
        {
            this.closeOutRepository = closeOutRepository;
            this.printingService = printingService;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.audit = audit;
            this.generator = generator;
        }

        protected override AbstractMessage Process(PrintSystemCloseOutReportRequest request)
        {
            // GetCurrent takes no argument, so the report always covers whichever close-out the
            // repository treats as current, not one chosen by the request.
            var closeOut = closeOutRepository.GetCurrent();
            if (closeOut == null)
            {
                // The exception is thrown before the POS and user are loaded, so nothing is
                // generated, printed or audited in that case.
                throw new DomainException(Localize.Text(Res.Msg.MSG_THERE_IS_NOT_OPENED_DAY));
            }
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);

            // The report depends on both the close-out and the requesting user; its Number is used
            // again below in the audit text.
            var report = generator.GenerateSystem(closeOut, user);
            printingService.PrintSystemCloseOutReport(report, pos.BasicInvoiceOptions.PrinterName);

            // The audit entry is written only after printing returns, so a failed print leaves no
            // audit event; the preview is built from the same report object that was printed.
            audit.Register(Audit
                .Event(AuditEventType.PrintSystemCloseOutReport, request)
                .Text(Res.Msg.MSG_SYSTEM_REPORT_PRINTED,
                      Audit.String(pos),
                      report.Number)
                .Details(printingService.GetSystemCloseOutPreview(report)));

            return new PrintSystemCloseOutReportResponse();
        }
    }
}
