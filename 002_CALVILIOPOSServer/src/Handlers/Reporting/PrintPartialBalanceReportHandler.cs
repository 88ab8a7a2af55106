/*
 * Prints a partial balance report for one point of sale and records that it was printed. Process
 * loads the point of sale and the user named in the request and builds the partial report for
 * them. It sends the report to the printer set in the point of sale's basic invoice options,
 * stamps the point of sale with the print time, and registers an audit event.
 */
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    
    public class PrintPartialBalanceReportHandler : AutoCommitMessageHandler<PrintPartialBalanceReportRequest>
    {
        private readonly IAuditEventDAO dao;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IBalanceReportGenerator balanceGenerator;

        public PrintPartialBalanceReportHandler(IAuditEventDAO dao, IPosRepository posRepository, IUserRepository userRepository, IAccountingReportPrintingService reportPrintingService, IBalanceReportGenerator balanceGenerator)
        {
            this.dao = dao;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.reportPrintingService = reportPrintingService;
            this.balanceGenerator = balanceGenerator;
        }

        /// <summary>
        /// The steps run in order, so a failure part-way leaves the later steps undone. If
        /// generating or printing throws, the point of sale is not stamped and no audit event is
        /// registered.
        /// </summary>
        protected override AbstractMessage Process(PrintPartialBalanceReportRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);

            var report = balanceGenerator.GeneratePartial(pos, user);
            reportPrintingService.PrintPartialBalance(report, pos.BasicInvoiceOptions.PrinterName);
            // The timestamp is set only after the print call has returned, so it records a
            // completed print rather than an attempt.
            pos.LastPartialBalanceWasAt(SystemTime.Now());

            // The audit details hold a print preview built from the same report object. The
            // audited text therefore matches what was sent to the printer.
            dao.Register(Audit
                .Event(AuditEventType.PartialBalancePrinted, request)
                .Text(Res.Msg.MSG_PARTIAL_BALANCE_PRINTED, Audit.String(pos))
                .Details(reportPrintingService.GetPartialBalancePrintPreview(report)));

            return new PrintPartialBalanceReportResponse();
        }
    }
}
