/*
 * Counts a terminal's training-series documents for its current business day and sums their
 * payments by method. Collect does all the work. BuildReport keeps only the totals. CloseSession
 * also keeps the per-type and per-method lists and stores them in a TrainingSession entity. The
 * session window runs from SessionStart to one "now" read from SystemTime. CloseSession saves
 * through UnitOfWork.CurrentSession rather than through a repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// A terminal's training session: the documents it made with training series (invoices,
    /// delivery notes and sales orders) since its day opened or its last training session closed,
    /// and the money they took. Closing the session records it, takes that money out of the
    /// terminal's current amount and, when asked, prints its report.
    /// </summary>
    public class TrainingSessionService : ITrainingSessionService
    {
        private readonly ISerieRepository serieRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly ITrainingSessionRepository trainingSessionRepository;
        private readonly IAccountingReportPrintingService printingService;

        public TrainingSessionService(ISerieRepository serieRepository, IInvoiceRepository invoiceRepository, IDeliveryNoteRepository deliveryNoteRepository,
            ISalesOrderRepository salesOrderRepository, ITrainingSessionRepository trainingSessionRepository, IAccountingReportPrintingService printingService)
        {
            this.serieRepository = serieRepository;
            this.invoiceRepository = invoiceRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.salesOrderRepository = salesOrderRepository;
            this.trainingSessionRepository = trainingSessionRepository;
            this.printingService = printingService;
        }

        public TrainingSessionReport BuildReport(Pos pos)
        {
            return Collect(pos, out _, out _);
        }

        /// <summary>
        /// Both out lists are always assigned, and they stay empty when the terminal has no
        /// business day. The returned report still carries the name, the day and the dates.
        /// </summary>
        private TrainingSessionReport Collect(Pos pos, out IList<TrainingSessionDocuments> documents, out IList<TrainingSessionPayment> payments)
        {
            // A single "now" serves as the close date, the upper bound of the document filter and
            // the end of the SessionStart lookup, so all three agree.
            var now = SystemTime.Now();
            var report = new TrainingSessionReport { PosName = pos.Name, BusinessDay = pos.BusinessDay, OpenDate = SessionStart(pos, now), CloseDate = now };
            documents = new List<TrainingSessionDocuments>();
            payments = new List<TrainingSessionPayment>();
            // With no business day the report has zero documents and payments. CloseSession then
            // returns without saving.
            if (!pos.BusinessDay.HasValue)
                return report;

            var series = new HashSet<string>(serieRepository.FindAll().Where(x => x.IsForTraining).Select(x => x.Name));
            // A document counts only when it belongs to this terminal by Id, has a serial number
            // in a training series, and is dated from OpenDate to now. A null terminal or number
            // excludes it.
            Func<Pos, SerialNumber, DateTime, bool> inSession = (p, number, date) =>
                p != null && p.Id == pos.Id && number != null && series.Contains(number.SerieName) && date >= report.OpenDate && date <= now;
            var day = pos.BusinessDay.Value;
            var invoices = invoiceRepository.FindByBusinessDay(day).Where(x => inSession(x.Pos, x.SerialNumber, x.CreationDate)).ToList();
            var notes = deliveryNoteRepository.FindByBusinessDay(day).Where(x => inSession(x.Pos, x.SerialNumber, x.CreationDate)).ToList();
            // Sales orders are filtered on Date, where invoices and delivery notes use
            // CreationDate.
            var orders = salesOrderRepository.FindByBusinessDay(day).Where(x => inSession(x.Pos, x.SerialNumber, x.Date)).ToList();

            // Gives one entry per document type with its count. Invoices keep their own Type, so
            // different invoice types stay apart. For example, two invoices of one type and one
            // note give quantities 2 and 1.
            documents = invoices.Select(x => x.Type).Concat(notes.Select(x => DocumentType.DeliveryNote)).Concat(orders.Select(x => DocumentType.SalesOrder))
                .GroupBy(x => x).Select(g => new TrainingSessionDocuments { Type = g.Key, Quantity = g.Count() }).ToList();
            // Payments are limited to this terminal from OpenDate on, grouped by method name, with
            // an empty name when there is no method. For example, cash paid 50 with change 5, plus
            // cash paid 20, gives 65.
            payments = invoices.SelectMany(x => x.Payments).Concat(notes.SelectMany(x => x.Payments)).Concat(orders.SelectMany(x => x.Payments))
                .Where(x => x.Pos != null && x.Pos.Id == pos.Id && x.Date >= report.OpenDate)
                .GroupBy(x => x.Method == null ? string.Empty : x.Method.Name)
                .Select(g => new TrainingSessionPayment { PaymentMethod = g.Key, Amount = g.Sum(x => x.PaidAmount - x.ChangeAmount) }).ToList();
            report.Documents = documents.Sum(x => x.Quantity);
            report.Payments = payments.Sum(x => x.Amount);
            return report;
        }

        /// <summary>A session without documents leaves nothing to record.</summary>
        public void CloseSession(Pos pos, bool print)
        {
            var report = Collect(pos, out var documents, out var payments);
            // Documents above zero implies Collect passed its business-day check, so
            // BusinessDay.Value below cannot be empty.
            if (report.Documents == 0)
                return;

            // The training takings come off the terminal's current amount. A total of 65 lowers it
            // by 65.
            pos.AddToCurrentAmount(-report.Payments);
            // The preview is built once, so the stored preview and the printed one are the same.
            var preview = printingService.GetTrainingSessionPreview(report);
            UnitOfWork.CurrentSession.Save(new TrainingSession
                {
                    Pos = pos,
                    BusinessDay = report.BusinessDay.Value,
                    OpenDate = report.OpenDate,
                    CloseDate = report.CloseDate,
                    Documents = documents,
                    Payments = payments,
                    Preview = preview
                });
            if (print)
                printingService.PrintPreview(pos.BasicInvoiceOptions.PrinterName, preview);
        }

        /// <summary>
        /// Returns the latest close date of this terminal's training sessions between its open date
        /// and now. For example, opened at 9:00 with sessions closed at 10:00 and 12:00 gives
        /// 12:00, and none gives 9:00. With no open date the window shrinks to now itself.
        /// </summary>
        private DateTime SessionStart(Pos pos, DateTime now)
        {
            var start = pos.OpenDate ?? now;
            var last = trainingSessionRepository.GetBetweenCloseDates(start, now).Where(x => x.Pos != null && x.Pos.Id == pos.Id)
                .Select(x => (DateTime?)x.CloseDate).Max();
            return last ?? start;
        }
    }
}
