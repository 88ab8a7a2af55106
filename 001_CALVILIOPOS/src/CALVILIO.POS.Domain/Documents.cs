/*
 * Builds and changes the sale documents issued from tickets: invoices, refunds and
 * basic-to-standard conversions, delivery notes and cancellations. Documents are made by static
 * factories reading a fluent parameter object, whose delegate supplies the serial number and whose
 * creation date is forced or taken from SystemTime. Most factories freeze the tickets they cover,
 * record payments (CollectAmount entries turned into DocumentPayment records, with change worked
 * out for methods that give it), pass the document to the optional save action and then raise a
 * domain event. Invoice items wrap a ticket or a delivery note, and refund items negate its
 * amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Documents
{
    /// <summary>
    /// An amount collected with one method, before any change is worked out; ToPayment records it
    /// as it is, with no change.
    /// </summary>
    public class CollectAmount
    {
        public CollectAmount(PaymentMethod method, decimal amount, string extraInformation)
        {
            Method = method;
            Amount = amount;
            ExtraInformation = extraInformation;
        }

        public PaymentMethod Method { get; private set; }
        public decimal Amount { get; private set; }
        public string ExtraInformation { get; private set; }

        public DocumentPayment ToPayment(Pos pos, DateTime date, bool isPrepayment)
        {
            return new DocumentPayment(pos, date, Method, Amount, 0m, isPrepayment, ExtraInformation);
        }
    }

    /// <summary>
    /// The payments taken at a till for an amount due (the prepay amount): cash beyond what is due is
    /// given back as change on the first payment whose method gives change.
    /// </summary>
    public class PaymentsBuilder
    {
        private readonly Pos pos;
        private readonly DateTime date;
        private readonly decimal amountDue;
        private readonly CollectAmount[] amounts;
        private readonly bool isPrepayment;

        public PaymentsBuilder(Pos pos, DateTime date, decimal amountDue, IEnumerable<CollectAmount> amounts, bool isPrepayment)
        {
            this.pos = pos;
            this.date = date;
            this.amountDue = amountDue;
            // A null sequence counts as no payments; the amounts are copied now, so later changes
            // to the caller's sequence do not matter.
            this.amounts = (amounts ?? Enumerable.Empty<CollectAmount>()).ToArray();
            this.isPrepayment = isPrepayment;
        }

        public DocumentPayment[] Build()
        {
            var pending = amountDue;
            var result = new List<DocumentPayment>();
            foreach (var amount in amounts)
            {
                // Change is given only by a method that gives change, while the amount still due
                // is not negative, and only for the excess. Example: 12 due, cash 20 gives change
                // 8 and leaves 0 due; a card of 15 for 12 due gives no change and leaves -3, after
                // which no later payment gives change.
                var change = amount.Method != null && amount.Method.GiveChange && pending >= 0 && amount.Amount > pending
                    ? amount.Amount - pending
                    : 0m;
                result.Add(new DocumentPayment(pos, date, amount.Method, amount.Amount, change, isPrepayment, amount.ExtraInformation));
                // Only what is kept (paid minus change) lowers the amount due.
                pending -= amount.Amount - change;
            }
            return result.ToArray();
        }
    }

    public class DocumentPayment
    {
        protected DocumentPayment()
        {
        }

        public DocumentPayment(Pos pos, DateTime date, PaymentMethod method, decimal paidAmount, decimal changeAmount, bool isPrepayment,
            string extraInformation)
        {
            Pos = pos;
            Date = date;
            Method = method;
            PaidAmount = paidAmount;
            ChangeAmount = changeAmount;
            IsPrepayment = isPrepayment;
            ExtraInformation = extraInformation;
        }

        public virtual Pos Pos { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual PaymentMethod Method { get; protected set; }
        public virtual decimal PaidAmount { get; protected set; }
        public virtual decimal ChangeAmount { get; protected set; }
        public virtual bool IsPrepayment { get; protected set; }
        public virtual string ExtraInformation { get; protected set; }
    }

    /// <summary>
    /// Fluent parameter base: each setter returns the derived type through TSelf, so calls chain
    /// without casts.
    /// </summary>
    public abstract class CreateDocumentParams<TSelf, TDocument> where TSelf : CreateDocumentParams<TSelf, TDocument>
    {
        protected CreateDocumentParams(Func<SerialNumber> serialNumber, DateTime businessDay, Pos pos, User user, IEnumerable<CollectAmount> payments)
        {
            // A delegate, called by the factories that number a document only when they build it.
            SerialNumber = serialNumber;
            BusinessDay = businessDay;
            Pos = pos;
            User = user;
            Payments = (payments ?? Enumerable.Empty<CollectAmount>()).ToArray();
        }

        public Func<SerialNumber> SerialNumber { get; private set; }
        public DateTime BusinessDay { get; private set; }
        public Pos Pos { get; private set; }
        public User User { get; private set; }
        public CollectAmount[] Payments { get; private set; }
        /// <summary>
        /// Null unless ForceCreationDate was called.
        /// </summary>
        public DateTime? CreationDate { get; private set; }
        public Action<TDocument> Save { get; private set; }

        public TSelf ForceCreationDate(DateTime date)
        {
            CreationDate = date;
            return (TSelf)this;
        }

        // The document is handed to this action as soon as it is built, before the events are raised.
        public TSelf SaveUsing(Action<TDocument> save)
        {
            Save = save;
            return (TSelf)this;
        }

        /// <summary>
        /// The forced date when one was set, else the current SystemTime; factories use it for
        /// creation dates and some payment dates.
        /// </summary>
        internal DateTime Now()
        {
            return CreationDate ?? SystemTime.Now();
        }
    }

    public class CreateInvoiceParams : CreateDocumentParams<CreateInvoiceParams, Invoice>
    {
        public CreateInvoiceParams(DocumentType type, Func<SerialNumber> serialNumber, DateTime businessDay, Pos pos, User user,
            IEnumerable<CollectAmount> payments)
            : base(serialNumber, businessDay, pos, user, payments)
        {
            Type = type;
        }

        public DocumentType Type { get; private set; }
    }

    public class CreateRefundParams : CreateDocumentParams<CreateRefundParams, Invoice>
    {
        public CreateRefundParams(DocumentType type, Func<SerialNumber> serialNumber, DateTime businessDay, Pos pos, User user,
            IEnumerable<CollectAmount> payments)
            : base(serialNumber, businessDay, pos, user, payments)
        {
            Type = type;
        }

        public DocumentType Type { get; private set; }
    }

    public class CreateDeliveryNoteParams : CreateDocumentParams<CreateDeliveryNoteParams, DeliveryNote>
    {
        public CreateDeliveryNoteParams(Func<SerialNumber> serialNumber, Pos pos, User user, DateTime businessDay,
            IEnumerable<CollectAmount> payments, decimal prepayAmount)
            : base(serialNumber, businessDay, pos, user, payments)
        {
            PrepayAmount = prepayAmount;
        }

        public decimal PrepayAmount { get; private set; }
        public string Notes { get; private set; }
        /// <summary>
        /// True unless InvoiceCanBeEmitted(false) is called.
        /// </summary>
        public bool CanEmitInvoice { get; private set; } = true;

        public CreateDeliveryNoteParams SetNotes(string notes)
        {
            Notes = notes;
            return this;
        }

        // A note that can not be invoiced (a cancelled one) is created closed.
        public CreateDeliveryNoteParams InvoiceCanBeEmitted(bool canEmitInvoice)
        {
            CanEmitInvoice = canEmitInvoice;
            return this;
        }
    }

    public class CreateSalesOrderParams : CreateDocumentParams<CreateSalesOrderParams, SalesOrder>
    {
        public CreateSalesOrderParams(Func<SerialNumber> serialNumber, DateTime businessDay, Pos pos, User user,
            IEnumerable<CollectAmount> payments)
            : base(serialNumber, businessDay, pos, user, payments)
        {
        }

        public CreateSalesOrderParams(Func<SerialNumber> serialNumber, DateTime businessDay, Pos pos, User user,
            IEnumerable<CollectAmount> payments, decimal prepayAmount)
            : this(serialNumber, businessDay, pos, user, payments)
        {
            // The shorter constructor leaves PrepayAmount at 0.
            PrepayAmount = prepayAmount;
        }

        public decimal PrepayAmount { get; private set; }
        public string Notes { get; private set; }
        public DateTime? DeliveryDate { get; private set; }

        public CreateSalesOrderParams SetNotes(string notes)
        {
            Notes = notes;
            return this;
        }

        /// <summary>
        /// Accepts null, which clears a date set before.
        /// </summary>
        public CreateSalesOrderParams SetDeliveryDate(DateTime? date)
        {
            DeliveryDate = date;
            return this;
        }
    }

    // Converting a basic invoice: a refund of it in the basic refund serie, and a standard invoice of the same
    // items for the named customer; what was paid moves from the one to the other.
    public class ConvertToStandardParams
    {
        public ConvertToStandardParams(CreateRefundParams refund, CreateInvoiceParams invoice, BuyerCustomer customer)
        {
            Refund = refund;
            Invoice = invoice;
            Customer = customer;
        }

        public CreateRefundParams Refund { get; private set; }
        public CreateInvoiceParams Invoice { get; private set; }
        public BuyerCustomer Customer { get; private set; }
    }

    public enum CancellationType
    {
        Ticket = 0,
        DeliveryNote = 1,
        SalesOrder = 2
    }

    public class CreateCancellationParams : CreateDocumentParams<CreateCancellationParams, Cancellation>
    {
        public CreateCancellationParams(Pos pos, User user, DateTime businessDay, DateTime date, CancellationType type, string reason)
            : base(null, businessDay, pos, user, null)
        {
            Type = type;
            Reason = reason;
            ForceCreationDate(date);
        }

        public CancellationType Type { get; private set; }
        public string Reason { get; private set; }
    }

    public interface IInvoiceItem
    {
        int Id { get; }
        Ticket Ticket { get; }
        DocumentAmount Amount { get; }
        IEnumerable<TicketLine> Lines { get; }
        TicketPayments Payments { get; }
        IEnumerable<Offer> Offers { get; }
        TicketType TicketType { get; }
    }

    /// <summary>
    /// A record that a ticket, a delivery note or a sales order was cancelled, by which till and
    /// user and why.
    /// </summary>
    public class Cancellation : Entity<Cancellation>
    {
        protected Cancellation()
        {
        }

        public virtual Ticket Ticket { get; protected set; }
        public virtual Pos Pos { get; protected set; }
        public virtual User User { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual CancellationType Type { get; protected set; }
        public virtual string Reason { get; protected set; }

        public static Cancellation Create(CreateCancellationParams parameters, SalesOrder salesOrder)
        {
            // The order's pending check runs before anything is built, and the order is cancelled
            // only after the cancellation exists and has been handed to the save action.
            salesOrder.CheckIsPending();
            var cancellation = Create(parameters, salesOrder.Ticket);
            salesOrder.Cancel();
            return cancellation;
        }

        /// <summary>
        /// Unlike invoices and notes, no serial number is drawn and no domain event is raised.
        /// </summary>
        public static Cancellation Create(CreateCancellationParams parameters, Ticket ticket)
        {
            var cancellation = new Cancellation
            {
                Ticket = ticket,
                Pos = parameters.Pos,
                User = parameters.User,
                Date = parameters.Now(),
                BusinessDay = parameters.BusinessDay,
                Type = parameters.Type,
                Reason = parameters.Reason
            };
            ticket.Freeze();
            if (parameters.Save != null)
                parameters.Save(cancellation);
            return cancellation;
        }
    }

    public abstract class SaleDocument<T> : Entity<T> where T : Entity<T>
    {
        public virtual Pos Pos { get; protected set; }
        public virtual User User { get; protected set; }
        public virtual SerialNumber SerialNumber { get; protected set; }
        public virtual DateTime CreationDate { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual BuyerCustomer Customer { get; protected set; }
        public virtual string Notes { get; set; }
        public virtual bool IsFrozen { get; protected set; }
    }

    /// <summary>
    /// A delivery note over one frozen ticket; amounts, lines, payments and offers are read
    /// straight from that ticket, and the ticket type through its price list.
    /// </summary>
    public class DeliveryNote : SaleDocument<DeliveryNote>, IInvoiceItem
    {
        protected DeliveryNote()
        {
        }

        public virtual Ticket Ticket { get; protected set; }
        public virtual int TicketId { get { return Ticket.Id; } }
        public virtual DateTime Date { get { return CreationDate; } }
        public virtual DocumentAmount Amount { get { return Ticket.Amount; } }
        public virtual IEnumerable<TicketLine> Lines { get { return Ticket.Lines; } }
        public virtual TicketPayments Payments { get { return Ticket.Payments; } }
        public virtual IEnumerable<Offer> Offers { get { return Ticket.Offers; } }
        public virtual TicketType TicketType { get { return Ticket.PriceList.TicketType; } }

        public static DeliveryNote Create(CreateDeliveryNoteParams parameters, Ticket ticket)
        {
            var note = new DeliveryNote
            {
                Ticket = ticket,
                Pos = parameters.Pos,
                User = parameters.User,
                SerialNumber = parameters.SerialNumber(),
                CreationDate = parameters.Now(),
                BusinessDay = parameters.BusinessDay,
                Customer = ticket.Customer,
                Notes = parameters.Notes
            };
            // Payments are worked out against PrepayAmount rather than the ticket total, marked as
            // prepayments and dated at the note's creation date, and are added before the ticket
            // is frozen.
            ticket.AddPayments(new PaymentsBuilder(parameters.Pos, note.CreationDate, parameters.PrepayAmount, parameters.Payments, true).Build());
            ticket.Freeze();
            // A note created closed is frozen at once, so Cancel refuses it later.
            if (!parameters.CanEmitInvoice)
                note.IsFrozen = true;
            if (parameters.Save != null)
                parameters.Save(note);
            DomainEvents.Raise(new DeliveryNoteCreatedEvent(note));
            return note;
        }

        public virtual void AddPayments(IEnumerable<CollectAmount> amounts)
        {
            // Each amount becomes a prepayment dated now, kept whole with no change computed.
            AddPayments(amounts.Select(a => a.ToPayment(Pos, SystemTime.Now(), true)).ToArray());
        }

        public virtual void AddPayments(IEnumerable<DocumentPayment> payments)
        {
            Ticket.AddPayments(payments);
            // The event is raised after the ticket holds the payments.
            DomainEvents.Raise(new DeliveryNotePaymentAddedEvent(this));
        }

        public virtual int PrintCount { get; protected set; }

        public virtual void Printed()
        {
            PrintCount++;
        }

        /// <summary>
        /// Invoicing and deletion both just freeze the note, which makes Cancel refuse it.
        /// </summary>
        public virtual void Invoiced()
        {
            IsFrozen = true;
        }

        public virtual void Deleted()
        {
            IsFrozen = true;
        }

        // A note is cancelled by a second note whose ticket gives back every line and every payment; neither
        // note can be invoiced afterwards.
        public virtual DeliveryNote Cancel(CreateDeliveryNoteParams parameters)
        {
            if (IsFrozen)
                throw new DomainException(string.Format("The delivery note {0}-{1} is invoiced or cancelled already",
                    SerialNumber.SerieName, SerialNumber.Number));
            // The cancelling note gets a fresh ticket for the same price list, made by the
            // cancelling till and user.
            var ticket = new Ticket(parameters.Pos, parameters.User, parameters.BusinessDay, Ticket.PriceList);
            ticket.CopyLinesFrom(Ticket, true);
            // Each original payment is copied with paid and change amounts negated, e.g. cash 20
            // with change 5 becomes -20 with change -5, dated at the parameters' Now().
            ticket.AddPayments(Ticket.Payments.Select(p => new DocumentPayment(parameters.Pos, parameters.Now(), p.Method, -p.PaidAmount,
                -p.ChangeAmount, true, p.ExtraInformation)).ToArray());
            // This sets CanEmitInvoice to false on the caller's parameters object; Create also
            // adds any payments in the parameters, after the negated ones, worked out against
            // PrepayAmount.
            var cancellation = Create(parameters.InvoiceCanBeEmitted(false), ticket);
            // The original is frozen only once the cancelling note exists, so a Create that throws
            // leaves it open.
            IsFrozen = true;
            DomainEvents.Raise(new DeliveryNoteCancelledEvent(this, cancellation));
            return cancellation;
        }
    }

    /// <summary>
    /// An invoice or refund: its items are stored InvoiceItem objects, its own payments are those
    /// taken at closing, and RelatedInvoice points a refund of an invoice or a converted invoice at
    /// the invoice it came from.
    /// </summary>
    public class Invoice : SaleDocument<Invoice>
    {
        private IList<InvoiceItem> items = new List<InvoiceItem>();
        private IList<DocumentPayment> payments = new List<DocumentPayment>();

        protected Invoice()
        {
        }

        public virtual DocumentType Type { get; protected set; }
        public virtual InvoiceContentType ContentType { get; protected set; }
        public virtual Invoice RelatedInvoice { get; protected set; }
        public virtual int PrintCount { get; set; }

        public virtual void Printed()
        {
            PrintCount++;
        }
        public virtual TicketType TicketType { get; protected set; }

        /// <summary>
        /// Items are handed out as their plain ticket or delivery note, so the negated amounts of
        /// refund items are not seen through Items.
        /// </summary>
        public virtual IEnumerable<IInvoiceItem> Items { get { return items.Select(i => i.Target); } }
        public virtual IEnumerable<DocumentPayment> Payments { get { return payments; } }

        public virtual DocumentAmount Amount
        {
            // Sums the tax lines of every item with refund items already negated, so a refund
            // totals the negative of its items' tickets.
            get { return new DocumentAmount(items.SelectMany(i => i.Amount.Taxes)); }
        }

        private IEnumerable<DocumentPayment> LastPayments
        {
            get
            {
                // The latest payment date, or null when there are no payments, in which case
                // nothing matches and the sums below are 0.
                var last = payments.Select(p => (DateTime?)p.Date).Max();
                return payments.Where(p => p.Date == last);
            }
        }

        public virtual decimal LastPaymentsPaidAmount { get { return LastPayments.Sum(p => p.PaidAmount); } }
        public virtual decimal LastPaymentsChangeAmount { get { return LastPayments.Sum(p => p.ChangeAmount); } }
        /// <summary>
        /// Example: cash 20 with change 5 at 10:00 then card 3 at 10:05 gives paid 3, change 0,
        /// amount 3; only the 10:05 payments count.
        /// </summary>
        public virtual decimal LastPaymentsAmount { get { return LastPaymentsPaidAmount - LastPaymentsChangeAmount; } }

        public virtual int[] GetTicketIds()
        {
            return items.Select(i => i.Ticket.Id).ToArray();
        }

        /// <summary>
        /// Shared path for invoices built from items: numbers and dates the invoice, adds the
        /// items, records payments, saves and raises InvoiceCreatedEvent, in that order.
        /// </summary>
        private static Invoice Build(DocumentType type, CreateDocumentParams<CreateInvoiceParams, Invoice> p, InvoiceContentType content,
            IEnumerable<IInvoiceItem> items, BuyerCustomer customer, TicketType ticketType)
        {
            var invoice = new Invoice
            {
                Type = type,
                ContentType = content,
                Pos = p.Pos,
                User = p.User,
                SerialNumber = p.SerialNumber(),
                CreationDate = p.Now(),
                BusinessDay = p.BusinessDay,
                Customer = customer,
                TicketType = ticketType
            };
            foreach (var item in items)
            {
                // Each billed ticket is frozen as it is added.
                item.Ticket.Freeze();
                // A stored InvoiceItem is kept as the same object; a ticket or delivery note is
                // wrapped as a non-refund item.
                invoice.items.Add(item as InvoiceItem ?? new InvoiceItem(item, false));
            }
            // Payments come after the items so the change calculation sees the full Amount.Total.
            invoice.AddPayments(p.Payments, invoice.CreationDate);
            if (p.Save != null)
                p.Save(invoice);
            DomainEvents.Raise(new InvoiceCreatedEvent(invoice));
            return invoice;
        }

        // Cash paid beyond the pending amount is given back as change on the payment that gives change.
        private void AddPayments(IEnumerable<CollectAmount> amounts, DateTime date)
        {
            // Pending is the total less what payments already kept. Example: total 12.50 and
            // nothing paid, cash 20 gives change 7.50; on a refund with total -10, a payment of
            // -10 gives no change, as pending is negative.
            var pending = Amount.Total - payments.Sum(x => x.PaidAmount - x.ChangeAmount);
            foreach (var amount in amounts)
            {
                var change = amount.Method != null && amount.Method.GiveChange && amount.Amount > pending && pending >= 0
                    ? amount.Amount - pending
                    : 0m;
                payments.Add(new DocumentPayment(Pos, date, amount.Method, amount.Amount, change, false, amount.ExtraInformation));
                pending -= amount.Amount - change;
            }
        }

        public static Invoice Create(CreateInvoiceParams parameters, Ticket ticket)
        {
            // Customer and ticket type come from the ticket.
            return Build(parameters.Type, parameters, InvoiceContentType.Ticket, new IInvoiceItem[] { new InvoiceItem(ticket) }, ticket.Customer,
                ticket.PriceList.TicketType);
        }

        public static Invoice Create(CreateInvoiceParams parameters, SalesOrder salesOrder)
        {
            // The order is marked invoiced before the invoice is built.
            salesOrder.Invoiced();
            return Create(parameters, salesOrder.Ticket);
        }

        public static Invoice Create(CreateInvoiceParams parameters, DeliveryNote[] deliveryNotes)
        {
            // Each note is frozen before building; customer and ticket type are taken from the
            // first note only, and First throws on an empty array.
            foreach (var note in deliveryNotes)
                note.Invoiced();
            var first = deliveryNotes.First();
            return Build(parameters.Type, parameters, InvoiceContentType.DeliveryNote, deliveryNotes, first.Customer, first.TicketType);
        }

        /// <summary>
        /// A refund of a whole invoice: every item is copied as a refund item and the payments are
        /// recorded as given, with no change worked out; the tickets are not frozen again.
        /// </summary>
        public static Invoice Refund(CreateRefundParams parameters, Invoice invoice)
        {
            var refund = new Invoice
            {
                Type = parameters.Type,
                ContentType = invoice.ContentType,
                Pos = parameters.Pos,
                User = parameters.User,
                SerialNumber = parameters.SerialNumber(),
                CreationDate = parameters.Now(),
                BusinessDay = parameters.BusinessDay,
                Customer = invoice.Customer,
                TicketType = invoice.TicketType,
                RelatedInvoice = invoice
            };
            foreach (var item in invoice.items)
                refund.items.Add(new InvoiceItem(item, true));
            foreach (var payment in parameters.Payments)
                refund.payments.Add(new DocumentPayment(parameters.Pos, refund.CreationDate, payment.Method, payment.Amount, 0m, false,
                    payment.ExtraInformation));
            if (parameters.Save != null)
                parameters.Save(refund);
            DomainEvents.Raise(new InvoiceCreatedEvent(refund));
            return refund;
        }

        public static Invoice Refund(CreateRefundParams parameters, Ticket ticket)
        {
            // The refund parameters are copied into invoice parameters, save action and forced
            // date included, so the shared Build path can be used.
            var p = new CreateInvoiceParams(parameters.Type, parameters.SerialNumber, parameters.BusinessDay, parameters.Pos, parameters.User,
                parameters.Payments);
            if (parameters.Save != null)
                p.SaveUsing(parameters.Save);
            if (parameters.CreationDate.HasValue)
                p.ForceCreationDate(parameters.CreationDate.Value);
            // The inner item wraps the ticket; the outer one marks it as refund, with no delivery
            // note.
            var item = new InvoiceItem(new InvoiceItem(ticket), true);
            return Build(parameters.Type, p, InvoiceContentType.Ticket, new IInvoiceItem[] { item }, ticket.Customer, ticket.PriceList.TicketType);
        }

        public static Invoice ConvertToStandard(ConvertToStandardParams parameters, Invoice basicInvoice)
        {
            // Net amounts the basic invoice kept, one per payment: paid minus change, e.g. cash 20
            // with change 7.50 gives 12.50. The refund receives them negated and the standard
            // invoice as they are.
            var paid = basicInvoice.payments.Select(x => new CollectAmount(x.Method, x.PaidAmount - x.ChangeAmount, x.ExtraInformation)).ToArray();
            var refundParams = new CreateRefundParams(parameters.Refund.Type, parameters.Refund.SerialNumber, parameters.Refund.BusinessDay,
                parameters.Refund.Pos, parameters.Refund.User, paid.Select(x => new CollectAmount(x.Method, -x.Amount, x.ExtraInformation)));
            if (parameters.Refund.Save != null)
                refundParams.SaveUsing(parameters.Refund.Save);
            Refund(refundParams, basicInvoice);
            // The basic invoice is frozen after its refund has been built and saved.
            basicInvoice.IsFrozen = true;

            var p = parameters.Invoice;
            var invoiceParams = new CreateInvoiceParams(p.Type, p.SerialNumber, p.BusinessDay, p.Pos, p.User, paid);
            if (p.Save != null)
                invoiceParams.SaveUsing(p.Save);
            // Items are copied with isRefund false, which keeps a stored refund item a refund;
            // Build freezes the tickets and works out change on the paid amounts against the new
            // total.
            var standard = Build(p.Type, invoiceParams, basicInvoice.ContentType, basicInvoice.items.Select(i => new InvoiceItem(i, false)).ToArray(),
                parameters.Customer, basicInvoice.TicketType);
            // RelatedInvoice is set after Build has run the save action and raised the created
            // event.
            standard.RelatedInvoice = basicInvoice;
            return standard;
        }

        // What was paid for the invoice, at closing and beforehand (prepayments of its tickets, notes or orders).
        public virtual IEnumerable<DocumentPayment> AllPayments
        {
            // The invoice's own payments first, then each item's ticket payments in item order.
            get { return payments.Concat(items.SelectMany(i => i.Ticket.Payments)); }
        }

        // An invoice taken back for changes: the open ticket takes over its lines, and a refund (whose payments
        // give back all that was paid) cancels it. A refund, or an invoice refunded already, can't be reopened.
        public static Invoice Reopen(CreateRefundParams parameters, Invoice invoice, bool isRefunded, Ticket ticket)
        {
            // The refusal comes before any line is copied.
            if (invoice.RelatedInvoice != null || isRefunded)
                throw new DomainException(string.Format("The invoice {0}-{1} is a refund or has been refunded and can not be reopened",
                    invoice.SerialNumber.SerieName, invoice.SerialNumber.Number));
            // Lines of every billed ticket are copied into the given open ticket before the refund
            // is built.
            foreach (var item in invoice.items)
                ticket.CopyLinesFrom(item.Ticket, false);
            return Refund(parameters, invoice);
        }

        public virtual void ChangePayments(CreateInvoiceParams parameters)
        {
            // Only the payments of the parameters are used.
            ChangePayments(parameters.Payments);
        }

        public virtual void ChangePayments(IEnumerable<CollectAmount> amounts)
        {
            // Old payments are dropped first, so the pending amount for change starts from the
            // full total; the new ones are dated now.
            payments.Clear();
            AddPayments(amounts, SystemTime.Now());
            DomainEvents.Raise(new InvoicePaymentChangedEvent(this));
        }
    }

    // An invoice's line as stored: the ticket it bills and, for a delivery-note invoice, the note; a
    // refund's line gives back the amounts of the line it refunds.
    public class InvoiceItem : IInvoiceItem
    {
        protected InvoiceItem()
        {
        }

        public InvoiceItem(Ticket ticket)
        {
            Ticket = ticket;
        }

        /// <summary>
        /// Copy constructor: the ticket and delivery note carry over from a stored item, and a
        /// delivery note passed directly becomes the note; a plain ticket leaves it null.
        /// </summary>
        public InvoiceItem(IInvoiceItem original, bool isRefund)
        {
            var stored = original as InvoiceItem;
            Ticket = original.Ticket;
            DeliveryNote = stored != null ? stored.DeliveryNote : original as DeliveryNote;
            // Refund status is sticky: copying a refund item with isRefund false keeps it a
            // refund.
            IsRefund = isRefund || (stored != null && stored.IsRefund);
        }

        public virtual Ticket Ticket { get; protected set; }
        public virtual DeliveryNote DeliveryNote { get; protected set; }
        public virtual bool IsRefund { get; protected set; }

        public virtual int Id
        {
            // The note's id for a delivery-note item, so Id names a note or a ticket depending on
            // ItemType.
            get { return DeliveryNote != null ? DeliveryNote.Id : Ticket.Id; }
        }

        // 'D' for a delivery note's line, 'T' for a ticket's.
        public virtual string ItemType
        {
            get { return DeliveryNote != null ? "D" : "T"; }
        }

        public virtual DocumentAmount Amount
        {
            get
            {
                var amount = Ticket.Amount;
                // A refund item keeps each tax line's VAT and surcharge rates and negates its
                // gross, e.g. gross 12.10 becomes -12.10.
                return IsRefund ? new DocumentAmount(amount.Taxes.Select(t => new TaxAmount(t.VatRate, t.SurchargeRate, -t.Gross))) : amount;
            }
        }

        public virtual IEnumerable<TicketLine> Lines { get { return Ticket.Lines; } }
        public virtual TicketPayments Payments { get { return Ticket.Payments; } }
        public virtual IEnumerable<Offer> Offers { get { return Ticket.Offers; } }
        public virtual TicketType TicketType { get { return Ticket.PriceList.TicketType; } }

        // What Invoice.Items hands out: the delivery note itself for a delivery-note line, else its ticket.
        public virtual IInvoiceItem Target
        {
            get { return DeliveryNote != null ? (IInvoiceItem)DeliveryNote : Ticket; }
        }
    }

    public interface ITextFileDocumentConverter
    {
        byte[] ConvertToPrinterDocument(string content);
    }

    public static class SampleDocuments
    {
        // An invoice of made-up data for template previews; it is never saved.
        public static Invoice CreateInvoice()
        {
            // Pos, user, price list and ticket exist only in memory, with two lines and one cash
            // payment of 10 that gives change.
            var pos = new Pos("POS 1");
            var user = new User("User");
            var priceList = new PriceList("General", TicketType.Ticket);
            var ticket = new Ticket(pos, user, SystemTime.Today(), priceList);
            ticket.AddLine(0, 0, new SoldProduct(1, "Sample product", 2.50m, 1, 0.21m, 0.052m, new Catalogue.ProductAttributes()), 2, null, false);
            ticket.AddLine(0, 0, new SoldProduct(2, "Other product", 1.20m, 1, 0.10m, 0.014m, new Catalogue.ProductAttributes()), 1, null, false);
            var cash = new PaymentMethod("Cash") { GiveChange = true, IncludeInBalance = true };
            var parameters = new CreateInvoiceParams(DocumentType.Invoice, () => new SerialNumber("T", 1), SystemTime.Today(), pos, user,
                new[] { new CollectAmount(cash, 10m, null) });
            // A new event scope with the MasterDataProcessing profile wraps the creation, and both
            // are disposed once it returns.
            using (DomainEvents.NewScope())
            using (DomainEvents.UseProfile(DomainEventProfile.MasterDataProcessing))
                return Create(parameters, ticket);
        }

        private static Invoice Create(CreateInvoiceParams parameters, Ticket ticket)
        {
            // Forwards to Invoice.Create; inside this class an unqualified Create resolves here.
            return Invoice.Create(parameters, ticket);
        }
    }
}
