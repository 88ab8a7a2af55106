/*
 * Prints a total balance report for one point of sale and audits it. Process loads the user and
 * the point of sale, builds the total report, sends it to the printer named in the basic invoice
 * options, and then registers an audit event. Unlike the partial-balance handler, it writes
 * nothing back to the point of sale.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class PrintTotalBalanceReportHandler : AutoCommitMessageHandler<PrintTotalBalanceReportRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;

        public PrintTotalBalanceReportHandler(IAuditEventDAO auditory, IUserRepository userRepository,
            IPosRepository posRepository, IBalanceReportGenerator balanceGenerator, IAccountingReportPrintingService reportPrintingService)
        {
            this.auditory = auditory;
            this.userRepository = userRepository;
            this.posRepository = posRepository;
            this.balanceGenerator = balanceGenerator;
            this.reportPrintingService = reportPrintingService;
        }

        /// <summary>
        /// The print call comes before the audit registration. If printing throws, no "total
        /// balance printed" event is recorded.
        /// </summary>
        protected override AbstractMessage Process(PrintTotalBalanceReportRequest request)
        {
            var user = userRepository.FindById(request.UserId);
            var pos = posRepository.FindById(request.PosId);
            // This two-argument GenerateTotal overload takes no counted amount. The day-closing
            // handlers pass one explicitly.
            var report = balanceGenerator.GenerateTotal(pos, user);
            reportPrintingService.PrintTotalBalance(report, pos.BasicInvoiceOptions.PrinterName);
            auditory.Register(Audit
                .Event(AuditEventType.TotalBalancePrinted, request)
                .Text(Res.Msg.MSG_TOTAL_BALANCE_PRINTED, Audit.String(pos))
                .Details(reportPrintingService.GetTotalBalancePrintPreview(report)));

            return new PrintTotalBalanceReportResponse();
        }
    }
}
