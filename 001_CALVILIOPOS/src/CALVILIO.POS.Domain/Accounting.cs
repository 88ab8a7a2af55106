/*
 * Holds the accounting entities of a point of sale: VAT rates, cash movements, the closing of one
 * drawer, the closing of the business day, and training sessions. A CashTransaction changes its
 * Pos's drawer amount only when Register is called, and it then raises
 * CashTransactionRegisteredEvent. A SystemCloseOut is created open, and Close, allowed once,
 * copies the totals of a SystemCloseOutReport and raises SystemDayClosedEvent. PosCloseOut and
 * SystemCloseOut take their close and open moments from SystemTime.Now rather than from the
 * caller. The report, summary and training classes only carry values.
 */
using System;
using System.Collections.Generic;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Accounting
{
    public class Vat : Entity<Vat>
    {
        /// <summary>
        /// A disabled VAT with id 0 and zero rates, shared by every user of this field.
        /// </summary>
        public static readonly Vat Null = new Vat(0, string.Empty, 0m, 0m, false);

        protected Vat()
        {
        }

        /// <summary>
        /// Creates an enabled VAT; the five-argument form sets Enabled explicitly.
        /// </summary>
        public Vat(int id, string name, decimal vatRate, decimal surchargeRate)
            : this(id, name, vatRate, surchargeRate, true)
        {
        }

        public Vat(int id, string name, decimal vatRate, decimal surchargeRate, bool enabled)
        {
            this.SetId(id);
            Name = name;
            VatRate = vatRate;
            SurchargeRate = surchargeRate;
            Enabled = enabled;
        }

        public virtual string Name { get; set; }
        public virtual decimal VatRate { get; set; }
        public virtual decimal SurchargeRate { get; set; }
        public virtual bool Enabled { get; set; }

        /// <summary>
        /// VatRate is a fraction and this is its percent view: a rate of 0.21 reads 21, and setting
        /// 10 stores 0.10.
        /// </summary>
        public virtual decimal VatPercentage
        {
            get { return VatRate * 100m; }
            set { VatRate = value / 100m; }
        }

        /// <summary>
        /// Same conversion for the surcharge: setting 5.2 stores 0.052.
        /// </summary>
        public virtual decimal SurchargePercentage
        {
            get { return SurchargeRate * 100m; }
            set { SurchargeRate = value / 100m; }
        }
    }

    public interface IMachineIdGenerator
    {
        string Generate();
    }

    public class CashTransaction : Entity<CashTransaction>
    {
        protected CashTransaction()
        {
        }

        /// <summary>
        /// Only records the values; the drawer amount is untouched until Register.
        /// </summary>
        public CashTransaction(DateTime businessDay, DateTime date, string provider, string description, decimal amount, User user, Pos pos)
        {
            BusinessDay = businessDay;
            Date = date;
            Provider = provider;
            Description = description;
            Amount = amount;
            User = user;
            Pos = pos;
        }

        /// <summary>
        /// Setters are protected, so after construction the values change only through subclasses.
        /// </summary>
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual string Provider { get; protected set; }
        public virtual string Description { get; protected set; }
        public virtual decimal Amount { get; protected set; }
        public virtual User User { get; protected set; }
        public virtual Pos Pos { get; protected set; }

        // Moves the drawer's amount (negative amounts take money out) and tells the listeners.
        public virtual void Register()
        {
            // Nothing stops a second call, which passes Amount to the Pos again and raises another
            // event; the Pos is updated before the event goes out.
            Pos.AddToCurrentAmount(Amount);
            DomainEvents.Raise(new CashTransactionRegisteredEvent(this));
        }
    }

    public class PosCloseOut : Entity<PosCloseOut>
    {
        protected PosCloseOut()
        {
        }

        /// <summary>
        /// Opening data comes from the arguments and closing data from parameters; the close date
        /// is not passed in but read from the clock.
        /// </summary>
        public PosCloseOut(Pos pos, DateTime businessDay, DateTime openDate, User openerUser, decimal initialAmount,
            decimal expectedEndAmount, CloseDayParams parameters)
        {
            Pos = pos;
            BusinessDay = businessDay;
            OpenDate = openDate;
            OpenerUser = openerUser;
            InitialAmount = initialAmount;
            ExpectedEndAmount = expectedEndAmount;
            // What parameters report as counted; DiscrepancyAmount compares it with
            // expectedEndAmount.
            ActualEndAmount = parameters.Amount;
            CloserUser = parameters.User;
            CloseDate = SystemTime.Now();
            BalanceReportPreview = parameters.BalanceReportPreview;
            Incident = parameters.Incident;
            IsForced = parameters.IsForced;
        }

        public virtual Pos Pos { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual DateTime OpenDate { get; protected set; }
        public virtual DateTime CloseDate { get; protected set; }
        public virtual User OpenerUser { get; protected set; }
        public virtual User CloserUser { get; protected set; }
        public virtual decimal InitialAmount { get; protected set; }
        public virtual decimal ExpectedEndAmount { get; protected set; }
        public virtual decimal ActualEndAmount { get; protected set; }
        public virtual string BalanceReportPreview { get; protected set; }
        public virtual string Incident { get; protected set; }
        public virtual bool IsForced { get; protected set; }

        /// <summary>
        /// Counted minus expected: 95 counted against 100 expected gives -5, so a shortage is
        /// negative and a surplus positive.
        /// </summary>
        public virtual decimal DiscrepancyAmount
        {
            get { return ActualEndAmount - ExpectedEndAmount; }
        }

        public virtual bool HasIncident
        {
            // A null or empty incident text counts as no incident.
            get { return !string.IsNullOrEmpty(Incident); }
        }
    }

    public class SystemCloseOut : Entity<SystemCloseOut>
    {
        protected SystemCloseOut()
        {
        }

        /// <summary>
        /// Starts open: CloseDate stays null and OpenDate is the clock's time at creation.
        /// </summary>
        public SystemCloseOut(int number, DateTime businessDay, User openerUser)
        {
            Number = number;
            BusinessDay = businessDay;
            OpenerUser = openerUser;
            OpenDate = SystemTime.Now();
        }

        public virtual int Number { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual DateTime OpenDate { get; protected set; }
        public virtual DateTime? CloseDate { get; protected set; }
        public virtual User OpenerUser { get; protected set; }
        public virtual User CloserUser { get; protected set; }
        public virtual string Preview { get; protected set; }
        public virtual decimal TotalGrossAmount { get; protected set; }
        public virtual decimal TotalNetAmount { get; protected set; }
        public virtual decimal TotalSurchargeAmount { get; protected set; }
        public virtual decimal TotalTaxAmount { get; protected set; }

        public virtual bool IsOpened
        {
            // Open means no close date; in this class, Close is the method that sets one.
            get { return !CloseDate.HasValue; }
        }

        public virtual void Close(User closer, SystemCloseOutReport report, string preview)
        {
            // A second Close throws DomainException naming the number, so the totals and closer
            // are set once.
            if (!IsOpened)
                throw new DomainException(string.Format("The system close-out {0} is already closed", Number));
            // Every field is set before the event is raised, so its handlers see a closed
            // close-out with its totals.
            CloserUser = closer;
            CloseDate = SystemTime.Now();
            Preview = preview;
            TotalGrossAmount = report.TotalGrossAmount;
            TotalNetAmount = report.TotalNetAmount;
            TotalSurchargeAmount = report.TotalSurchargeAmount;
            TotalTaxAmount = report.TotalTaxAmount;
            DomainEvents.Raise(new SystemDayClosedEvent(this));
        }
    }

    /// <summary>
    /// A row of SystemCloseOutReport.DocumentSummaries; it holds plain values with no checks.
    /// </summary>
    public class DocumentSummary
    {
        public string Serie { get; set; }
        public int FirstNumber { get; set; }
        public int LastNumber { get; set; }
        public int Counter { get; set; }
        public decimal NetAmount { get; set; }
    }

    /// <summary>
    /// One description-and-amount line of the report's payment lists.
    /// </summary>
    public class PaymentSummary
    {
        public string Description { get; set; }
        public decimal Amount { get; set; }
    }

    public class SystemCloseOutReport
    {
        /// <summary>
        /// All five lists start empty, so a new report can be filled by Add without null checks;
        /// the setters can still replace them.
        /// </summary>
        public SystemCloseOutReport()
        {
            DocumentSummaries = new List<DocumentSummary>();
            TicketPayments = new List<PaymentSummary>();
            InvoicePayments = new List<PaymentSummary>();
            DeliveryNotePayments = new List<PaymentSummary>();
            SalesOrderPayments = new List<PaymentSummary>();
        }

        public int Number { get; set; }
        public IList<DocumentSummary> DocumentSummaries { get; set; }
        /// <summary>
        /// Payments are kept apart per document kind, one list each.
        /// </summary>
        public IList<PaymentSummary> TicketPayments { get; set; }
        public IList<PaymentSummary> InvoicePayments { get; set; }
        public IList<PaymentSummary> DeliveryNotePayments { get; set; }
        public IList<PaymentSummary> SalesOrderPayments { get; set; }
        public decimal TotalGrossAmount { get; set; }
        public decimal TotalNetAmount { get; set; }
        public decimal TotalSurchargeAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
    }
}

namespace CALVILIO.POS.Domain.Accounting
{
    /// <summary>
    /// Documents and Payments start as empty lists through their initializers; every property is
    /// publicly settable.
    /// </summary>
    public class TrainingSession : Entity<TrainingSession>
    {
        public virtual Pos Pos { get; set; }
        public virtual DateTime BusinessDay { get; set; }
        public virtual DateTime OpenDate { get; set; }
        public virtual DateTime CloseDate { get; set; }
        public virtual IList<TrainingSessionDocuments> Documents { get; set; } = new List<TrainingSessionDocuments>();
        public virtual IList<TrainingSessionPayment> Payments { get; set; } = new List<TrainingSessionPayment>();
        public virtual string Preview { get; set; }
    }

    // How many documents of one type a training session made.
    public class TrainingSessionDocuments
    {
        public virtual CALVILIO.POS.Common.Documents.DocumentType Type { get; set; }
        public virtual int Quantity { get; set; }
    }

    // What a training session took with one payment method (paid less change).
    public class TrainingSessionPayment
    {
        public virtual string PaymentMethod { get; set; }
        public virtual decimal Amount { get; set; }
    }
}
