/*
 * Prints a cash control status report for a user at a point of sale and records it in the audit
 * log with a text copy of the report. The user, POS and company are loaded. A
 * CashControlStatusReport is filled from the company's fiscal name and CIF, the current time, the
 * user and POS names, and the coin, note, change and total figures sent in the request. It is
 * printed on the POS's basic invoice printer, and the audit event then stores the printing
 * service's preview of that same report object as its details.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain.Accounting;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;
    using CALVILIO.Common.System;
    using AuditEventType = CALVILIO.POS.Bus.Security.DTOs.AuditEventType;

    public class PrintCashControlStatusHandler : AutoCommitMessageHandler<PrintCashControlStatusRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly ICompanyRepository companyRepository;
        private readonly IAccountingReportPrintingService printingService;

        public PrintCashControlStatusHandler(IAuditEventDAO auditory,
                                             IUserRepository userRepository,
                                             IPosRepository posRepository,
                                             IAccountingReportPrintingService printingService,
                                             ICompanyRepository companyRepository)
        {
            this.auditory = auditory;
            this.userRepository = userRepository;
            this.posRepository = posRepository;
            this.printingService = printingService;
            this.companyRepository = companyRepository;
        }

        protected override AbstractMessage Process(PrintCashControlStatusRequest request)
        {
            var user = userRepository.FindById(request.UserId);
            var pos = posRepository.FindById(request.PosId);
            // Get takes no id, so the report always carries the one company record this repository
            // returns.
            var company = companyRepository.Get();

            // The cash figures are copied from request.Status as sent and are not recalculated or
            // checked here; only the names and the fiscal identity are looked up on the server.
            var report = new CashControlStatusReport()
                {
                    FiscalName = company.FiscalName,
                    Cif = company.Cif,
                    Date = SystemTime.NowTruncToSeconds(),
                    UserName = user.Name,
                    PosName = pos.Name,
                    CoinsValues = request.Status.CoinsValues,
                    NotesValues = request.Status.NotesValues,
                    RemainingChange = request.Status.RemainingChange,
                    TotalValues = request.Status.TotalValues,
                };
            // The printer name comes from the POS's BasicInvoiceOptions, so the report prints
            // wherever that POS prints basic invoices.
            printingService.PrintCashControlStatus(report, pos.BasicInvoiceOptions.PrinterName);

            // The audit is registered only after printing returns, and its details are produced
            // from the same report instance, so they match the printed date and figures.
            auditory.Register(Audit
                                  .Event(AuditEventType.PrintCashControlStatusReport, request)
                                  .Text(Res.Msg.MSG_CASH_CONTROL_REPORT_PRINTED,
                                        Audit.String(pos))
                                  .Details(printingService.GetCashControlStatusPreview(report)));

            return new PrintCashControlStatusResponse();
        }
    }
}
