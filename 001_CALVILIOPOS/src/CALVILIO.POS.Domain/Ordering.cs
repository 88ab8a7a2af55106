/*
 * Holds the sale-taking model. A Ticket collects TicketLines built from SoldProduct values, along
 * with payments and offers, and works out its own amounts. Each line's TotalAmount is its rounded
 * gross less its percentage and cash discounts. Ticket.LinesAmount sums these, and Ticket.Amount
 * spreads the ticket-level discounts over the lines before grouping them by VAT through
 * DocumentAmount.From. Most changes to lines, customer and discounts go through Ticket methods
 * that refuse a frozen ticket. A SalesOrder wraps a ticket: Create freezes it and raises an event,
 * Cancel and Invoiced freeze the order, and Reopen unfreezes the ticket and returns a draft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Domain.Ordering
{
    /// <summary>
    /// Holds the product's price, VAT, surcharge, attributes and print mode as they were when sold.
    /// Its values can only be set by the constructors or by derived types.
    /// </summary>
    public class SoldProduct
    {
        protected SoldProduct()
        {
        }

        /// <summary>
        /// Same as the full constructor, with PrintMode set to Print.
        /// </summary>
        public SoldProduct(int productId, string productName, decimal price, int vatId, decimal vatRate, decimal surchargeRate,
            ProductAttributes attributes)
            : this(productId, productName, price, vatId, vatRate, surchargeRate, attributes, ProductPrintMode.Print)
        {
        }

        public SoldProduct(int productId, string productName, decimal price, int vatId, decimal vatRate, decimal surchargeRate,
            ProductAttributes attributes, ProductPrintMode printMode)
        {
            ProductId = productId;
            ProductName = productName;
            Price = price;
            VatId = vatId;
            VatRate = vatRate;
            SurchargeRate = surchargeRate;
            Attributes = attributes;
            PrintMode = printMode;
        }

        public virtual int ProductId { get; protected set; }
        public virtual string ProductName { get; protected set; }
        public virtual decimal Price { get; protected set; }
        public virtual int VatId { get; protected set; }
        public virtual decimal VatRate { get; protected set; }
        public virtual decimal SurchargeRate { get; protected set; }
        public virtual ProductAttributes Attributes { get; protected set; }
        public virtual ProductPrintMode PrintMode { get; protected set; }
    }

    public class TicketLine : Entity<TicketLine>
    {
        protected TicketLine()
        {
        }

        /// <summary>
        /// UnitPrice starts as product.Price, and a null product throws NullReferenceException
        /// here. A null serialNumbers becomes an empty array, so SerialNumbers.Any() in the compact
        /// merge never meets null.
        /// </summary>
        public TicketLine(int userId, int warehouseId, SoldProduct product, decimal quantity, Lot lot, string[] serialNumbers)
        {
            UserId = userId;
            WarehouseId = warehouseId;
            Product = product;
            Quantity = quantity;
            UnitPrice = product.Price;
            Lot = lot;
            SerialNumbers = serialNumbers ?? new string[0];
        }

        public virtual int UserId { get; set; }
        public virtual int WarehouseId { get; protected set; }
        public virtual SoldProduct Product { get; protected set; }
        public virtual decimal Quantity { get; set; }
        public virtual decimal UnitPrice { get; set; }
        public virtual decimal? UnitCostPrice { get; set; }
        public virtual decimal DiscountRate { get; set; }
        public virtual decimal CashDiscount { get; set; }
        public virtual Lot Lot { get; set; }
        public virtual string[] SerialNumbers { get; set; }
        public virtual bool HasBeenPrinted { get; set; }
        // A line with no discount or offer gives their Null objects, as the mappers and exporters read them.
        private NamedDiscount appliedDiscount;
        private Offer appliedOffer;
        /// <summary>
        /// Assigning either null or the Null object stores null, so "no discount" and "no offer"
        /// are kept one way only.
        /// </summary>
        public virtual NamedDiscount AppliedDiscount { get { return appliedDiscount ?? NamedDiscount.Null; } set { appliedDiscount = value == NamedDiscount.Null ? null : value; } }
        public virtual Offer AppliedOffer { get { return appliedOffer ?? Offer.Null; } set { appliedOffer = value == Offer.Null ? null : value; } }

        public virtual bool HasDiscountRate { get { return DiscountRate != 0; } }
        public virtual bool HasCashDiscount { get { return CashDiscount != 0; } }
        public virtual decimal DiscountPercentage { get { return DiscountRate * 100m; } }

        /// <summary>
        /// Rounded to cents, halves away from zero. For example, 3 × 0.335 = 1.005 becomes 1.01,
        /// and -1.005 becomes -1.01.
        /// </summary>
        public virtual decimal GrossAmount
        {
            get { return Math.Round(Quantity * UnitPrice, 2, MidpointRounding.AwayFromZero); }
        }

        /// <summary>
        /// The cash discount as a share of gross: gross 20.00 with cash 2.00 gives 0.1. A zero
        /// gross gives 0 instead of dividing by zero.
        /// </summary>
        public virtual decimal CashDiscountRate
        {
            get { return GrossAmount == 0 ? 0 : CashDiscount / GrossAmount; }
        }

        /// <summary>
        /// DiscountRate is a fraction, where 0.15 means 15%. For example, 19.99 × 0.15 = 2.9985,
        /// which rounds to 3.00.
        /// </summary>
        public virtual decimal DiscountPercentageInCash
        {
            get { return Math.Round(GrossAmount * DiscountRate, 2, MidpointRounding.AwayFromZero); }
        }

        /// <summary>
        /// For example, gross 20.00, rate 0.1 (2.00 off) and cash 1.50 give 16.50. Nothing stops
        /// discounts from exceeding gross, and negative quantities give negative totals.
        /// </summary>
        public virtual decimal TotalAmount
        {
            get { return GrossAmount - DiscountPercentageInCash - CashDiscount; }
        }

        /// <summary>Runs the change and tells whether it turned a line that cost something into a free one.</summary>
        public virtual bool IsChangedIntoFreeAfter(Action change)
        {
            // The total is read before the change runs. A line that was already free returns
            // false, and one whose change sets DiscountRate to 1 returns true. If change throws,
            // the exception propagates and whatever it already changed stays changed.
            var wasCharged = TotalAmount != 0;
            change();
            return wasCharged && TotalAmount == 0;
        }
    }

    /// <summary>
    /// A read-only summary of an open ticket. Its properties have only protected setters.
    /// </summary>
    public class OpenTicket
    {
        public virtual int Id { get; protected set; }
        public virtual DateTime CreationDate { get; protected set; }
        public virtual string OpenerUser { get; protected set; }
        public virtual string CustomerFiscalName { get; protected set; }
        public virtual string PriceListName { get; protected set; }
        public virtual decimal NetAmount { get; protected set; }
    }

    public class TicketPayments : IEnumerable<DocumentPayment>
    {
        /// <summary>
        /// The sequence is kept as given, not copied, so it reflects later additions to the source
        /// list.
        /// </summary>
        private readonly IEnumerable<DocumentPayment> payments;

        public TicketPayments(IEnumerable<DocumentPayment> payments)
        {
            this.payments = payments;
        }

        public decimal Amount
        {
            // Worked out on every read as paid minus change. A payment of 50.00 with 12.30 change
            // counts as 37.70.
            get { return payments.Sum(p => p.PaidAmount - p.ChangeAmount); }
        }

        public IEnumerator<DocumentPayment> GetEnumerator()
        {
            return payments.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Ticket : Entity<Ticket>, IInvoiceItem
    {
        /// <summary>
        /// Changes go through the methods below. Lines and Offers hand out these same lists, so
        /// adding to one while a caller enumerates it makes the enumeration throw.
        /// </summary>
        private IList<TicketLine> lines = new List<TicketLine>();
        private IList<DocumentPayment> payments = new List<DocumentPayment>();
        private IList<Offer> offers = new List<Offer>();

        public virtual int PrintCount { get; protected set; }

        // Counts one more print of the ticket; the first print gives 1, any later one is a reprint.
        public virtual void Printed()
        {
            PrintCount++;
        }

        protected Ticket()
        {
        }

        /// <summary>
        /// The ticket starts with no customer and no discounts, unfrozen. CreationDate comes from
        /// SystemTime.Now() and can later be replaced by SetCreationDate.
        /// </summary>
        public Ticket(Pos pos, User openerUser, DateTime businessDay, PriceList priceList)
        {
            Pos = pos;
            OpenerUser = openerUser;
            BusinessDay = businessDay;
            PriceList = priceList;
            CreationDate = SystemTime.Now();
        }

        public virtual Pos Pos { get; protected set; }
        public virtual User OpenerUser { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual DateTime CreationDate { get; protected set; }
        public virtual PriceList PriceList { get; protected set; }
        public virtual BuyerCustomer Customer { get; protected set; }
        public virtual decimal DiscountRate { get; set; }
        public virtual decimal CashDiscount { get; set; }
        public virtual NamedDiscount AppliedDiscount { get; protected set; }
        public virtual bool IsDefaultDiscountApplied { get; protected set; }
        public virtual bool IsFrozen { get; protected set; }
        public virtual bool IsInUse { get; set; }

        public virtual IEnumerable<TicketLine> Lines { get { return lines; } }
        Ticket IInvoiceItem.Ticket { get { return this; } }
        /// <summary>
        /// With no price list, the ticket counts as a plain Ticket.
        /// </summary>
        public virtual TicketType TicketType { get { return PriceList == null ? TicketType.Ticket : PriceList.TicketType; } }
        public virtual IEnumerable<Offer> Offers { get { return offers; } }
        /// <summary>
        /// A new wrapper over the live payment list is made on each read, so Amount always includes
        /// the latest payments.
        /// </summary>
        public virtual TicketPayments Payments { get { return new TicketPayments(payments); } }
        public virtual bool IsEmpty { get { return !lines.Any(); } }
        public virtual decimal DiscountPercentage { get { return DiscountRate * 100m; } }

        public virtual decimal LinesAmount
        {
            // An empty ticket gives 0.
            get { return lines.Sum(l => l.TotalAmount); }
        }

        public virtual decimal DiscountPercentageInCash
        {
            // For example, lines totalling 40.00 with a ticket rate of 0.05 give 2.00.
            get { return Math.Round(LinesAmount * DiscountRate, 2, MidpointRounding.AwayFromZero); }
        }

        // Ticket-level discounts are spread over the VAT groups in proportion to their lines.
        public virtual DocumentAmount Amount
        {
            get
            {
                var total = LinesAmount;
                // For example, lines of 100.00, a ticket rate of 0.1 (10.00) and cash 5.00 give a
                // factor of 0.85, and each line total is scaled by it before VAT grouping. A zero
                // total gives factor 0 instead of dividing by zero.
                var factor = total == 0 ? 0 : (total - DiscountPercentageInCash - CashDiscount) / total;
                var withTax = PriceList == null || PriceList.TicketType == TicketType.Ticket;
                // Surcharge rates count only when the ticket has a customer who applies surcharge.
                // Otherwise every line passes 0.
                var surcharge = Customer != null && Customer.ApplySurcharge;
                return DocumentAmount.From(lines, l => l.TotalAmount * factor, l => l.Product.VatRate,
                    l => surcharge ? l.Product.SurchargeRate : 0m, withTax);
            }
        }

        public virtual decimal PendingAmount
        {
            // For example, a total of 37.70 against one 50.00 payment with 12.30 change leaves 0.
            // Overpaying gives a negative result.
            get { return Amount.Total - Payments.Amount; }
        }

        /// <summary>
        /// AddPayments, SetCreationDate, SetLineCreator, SetOffers, ApplyOffer and
        /// UpdateCustomerCifIfNeeded do not call this, so they still work on a frozen ticket.
        /// </summary>
        private void CheckNotFrozen()
        {
            if (IsFrozen)
                throw new DomainException(string.Format("The ticket {0} is closed and can not be changed", Id));
        }

        public virtual TicketLine GetLineById(int lineId)
        {
            // Throws a DomainException instead of returning null when no line has that id.
            var line = lines.FirstOrDefault(l => l.Id == lineId);
            if (line == null)
                throw new DomainException(string.Format("The ticket {0} has no line {1}", Id, lineId));
            return line;
        }

        // With compact set, a product already on an undiscounted line (same lot, no serial numbers) adds to its quantity.
        public virtual TicketLine AddLine(int userId, int warehouseId, SoldProduct product, decimal quantity, Lot lot,
            string[] serialNumbers, bool compact)
        {
            CheckNotFrozen();
            if (compact && (serialNumbers == null || serialNumbers.Length == 0))
            {
                // For example, adding 2 of product 7 at 1.50, when a plain line of 3 at 1.50
                // exists, turns that line into 5 and returns it. A line whose UnitPrice was
                // changed no longer matches the product's price and is not merged.
                var existing = lines.FirstOrDefault(l => l.Product.ProductId == product.ProductId && l.UnitPrice == product.Price
                    && !l.HasDiscountRate && !l.HasCashDiscount && l.AppliedOffer == Offer.Null && Equals(l.Lot, lot)
                    && !l.SerialNumbers.Any() && SameAttributes(l.Product.Attributes, product.Attributes));
                if (existing != null)
                {
                    // The merged line keeps its own UserId and WarehouseId. Those of this call are
                    // dropped, even when the warehouse differs.
                    existing.Quantity += quantity;
                    return existing;
                }
            }
            var line = new TicketLine(userId, warehouseId, product, quantity, lot, serialNumbers);
            lines.Add(line);
            return line;
        }

        public virtual TicketLine AddLine(int userId, int warehouseId, SoldProduct product, decimal quantity, string[] serialNumbers, bool force)
        {
            // With force set, a line can be added to a frozen ticket. This overload never merges
            // lines and never sets a lot.
            if (!force)
                CheckNotFrozen();
            var line = new TicketLine(userId, warehouseId, product, quantity, null, serialNumbers);
            lines.Add(line);
            return line;
        }

        private static bool SameAttributes(ProductAttributes a, ProductAttributes b)
        {
            // Null attributes match only null. Otherwise size and colour ids must both be equal.
            if (a == null || b == null) return a == b;
            return a.SizeId == b.SizeId && a.ColorId == b.ColorId;
        }

        public virtual void RemoveLine(TicketLine line)
        {
            CheckNotFrozen();
            // Removing a line the ticket does not hold does nothing.
            lines.Remove(line);
        }

        public virtual void AddPayments(IEnumerable<DocumentPayment> newPayments)
        {
            // Payments are added without any check on the amount or the frozen state. This lets
            // SalesOrder.AddPayments add payments after Create has frozen the ticket.
            foreach (var payment in newPayments)
                payments.Add(payment);
        }

        public virtual void SetCreationDate(DateTime date)
        {
            CreationDate = date;
        }

        /// <summary>
        /// A non-zero customer discount replaces the ticket's rate and marks it as the default. A
        /// null customer, or one with no discount, leaves the current rate and flag as they were. A
        /// null priceList keeps the current list. With recalculatePrices false, the list changes
        /// but line prices stay. Only products the new list has are repriced.
        /// </summary>
        public virtual void SetBuyerCustomer(BuyerCustomer customer, PriceList priceList, bool recalculatePrices)
        {
            CheckNotFrozen();
            Customer = customer;
            if (customer != null && customer.DiscountRate != 0)
            {
                DiscountRate = customer.DiscountRate;
                IsDefaultDiscountApplied = true;
            }
            if (priceList == null)
                return;
            PriceList = priceList;
            if (!recalculatePrices)
                return;
            foreach (var line in lines.Where(l => priceList.HasProduct(l.Product.ProductId)))
                line.UnitPrice = priceList.GetPrice(line.Product.ProductId);
        }

        public virtual void SetDiscountRate(TicketLine line, decimal rate)
        {
            // A manually set rate clears the line's named discount, so the line then reports
            // NamedDiscount.Null.
            CheckNotFrozen();
            line.DiscountRate = rate;
            line.AppliedDiscount = null;
        }

        public virtual void SetCashDiscount(TicketLine line, decimal amount)
        {
            CheckNotFrozen();
            // The amount is not checked against the line's gross, so TotalAmount can go below
            // zero.
            line.CashDiscount = amount;
        }

        public virtual void SetLineCreator(TicketLine line, int userId)
        {
            // Works on frozen tickets too, since it does not check the frozen state.
            line.UserId = userId;
        }

        public virtual void SetQuantity(TicketLine line, decimal quantity)
        {
            CheckNotFrozen();
            // Only zero is refused. Negative quantities are accepted, as the negated copies in
            // CopyLinesFrom rely on.
            if (quantity == 0)
                throw new DomainException(string.Format("The quantity of the line {0} can not be zero", line.Id));
            line.Quantity = quantity;
        }

        public virtual void SetNewPrice(TicketLine line, decimal price)
        {
            CheckNotFrozen();
            // After a price change, a later compact AddLine only merges into this line if the
            // product's price equals the new one.
            line.UnitPrice = price;
        }

        public virtual void SetLot(TicketLine line, Lot lot)
        {
            CheckNotFrozen();
            line.Lot = lot;
        }

        public virtual void SetSerialNumbers(TicketLine line, string[] serialNumbers)
        {
            CheckNotFrozen();
            line.SerialNumbers = serialNumbers ?? new string[0];
        }

        /// <summary>A line already printed (sent to the kitchen, say) is taken off only through this call.</summary>
        public virtual void RemovePrintedLine(TicketLine line)
        {
            CheckNotFrozen();
            // Unprinted lines are refused here and must be removed through RemoveLine.
            if (!line.HasBeenPrinted)
                throw new DomainException(string.Format("The line {0} of the ticket {1} has not been printed", line.Id, Id));
            lines.Remove(line);
        }

        /// <summary>The lines take the prices of the new list where it has them.</summary>
        public virtual void ChangePriceList(PriceList priceList)
        {
            // priceList must not be null while the ticket has lines, because each line calls
            // HasProduct on it. Lines whose product the list lacks keep their current price.
            CheckNotFrozen();
            PriceList = priceList;
            foreach (var line in lines.Where(l => priceList.HasProduct(l.Product.ProductId)))
                line.UnitPrice = priceList.GetPrice(line.Product.ProductId);
        }

        /// <summary>
        /// An invoice for a named customer carries the customer's tax id: when the ticket's copy of
        /// the customer has none, it is taken again from the customer's current record.
        /// </summary>
        public virtual void UpdateCustomerCifIfNeeded(string invoiceType, Repositories.ICustomerRepository customerRepository)
        {
            // Nothing happens with no customer, a customer with id 0, an empty invoiceType, or a
            // tax id already present. invoiceType is only tested for emptiness.
            if (Customer == null || Customer.Id == 0 || string.IsNullOrEmpty(invoiceType) || !string.IsNullOrEmpty(Customer.Cif))
                return;
            var customer = customerRepository.FindById(Customer.Id);
            if (customer == null || string.IsNullOrEmpty(customer.Cif))
                return;
            // Cif, names and address come from the stored record, while the ticket's own discount
            // rate and surcharge flag are kept. The ticket's DiscountRate is not touched.
            Customer = new BuyerCustomer(customer.Id, customer.Cif, customer.FiscalName, customer.BusinessName,
                Customer.DiscountRate, Customer.ApplySurcharge, customer.Address);
        }

        public virtual void SetNamedDiscount(NamedDiscount discount)
        {
            // discount must not be null. CashDiscount is left as it was, and the rate no longer
            // counts as the customer's default.
            CheckNotFrozen();
            AppliedDiscount = discount;
            DiscountRate = discount.Rate;
            IsDefaultDiscountApplied = false;
        }

        public virtual void SetNamedDiscount(TicketLine line, NamedDiscount discount)
        {
            CheckNotFrozen();
            line.DiscountRate = discount.Rate;
            line.AppliedDiscount = discount;
        }

        public virtual void SetOffers(IEnumerable<Offer> newOffers)
        {
            // Replaces the whole offer list instead of merging, and works on frozen tickets too.
            offers.Clear();
            foreach (var offer in newOffers)
                offers.Add(offer);
        }

        public virtual void ApplyOffer(TicketLine line, AppliedOffer appliedOffer, decimal discountRate, decimal cashDiscount)
        {
            // Overwrites the line's rate and cash discount, and reads only appliedOffer.Offer,
            // never its Quantity. There is no frozen check, so offers can still be applied to a
            // frozen ticket.
            line.AppliedOffer = appliedOffer.Offer;
            line.DiscountRate = discountRate;
            line.CashDiscount = cashDiscount;
        }

        public virtual DateTime? FrozenDate { get; protected set; }

        public virtual void Freeze()
        {
            // FrozenDate is stamped only on the first freeze, so freezing again keeps the original
            // time. Every call also releases the ticket from use.
            if (!IsFrozen)
                FrozenDate = SystemTime.Now();
            IsFrozen = true;
            IsInUse = false;
        }

        public virtual void Unfreeze()
        {
            // Clearing the date means the next Freeze stamps a new time.
            IsFrozen = false;
            FrozenDate = null;
        }

        // Takes over another ticket's price list, customer, discounts, offers and lines; negated, the lines give back
        // what the other ticket sold (a cancellation).
        public virtual void CopyLinesFrom(Ticket source, bool negate)
        {
            CheckNotFrozen();
            // Quantities and cash amounts take the sign, while rates are copied as they are: a
            // rate applied to a negated gross already gives a negated discount. For example, a
            // source line of 2 × 5.00 with cash 1.00 becomes -2, with gross -10.00 and cash -1.00,
            // so its total is -9.00.
            var sign = negate ? -1m : 1m;
            PriceList = source.PriceList;
            Customer = source.Customer;
            DiscountRate = source.DiscountRate;
            CashDiscount = sign * source.CashDiscount;
            AppliedDiscount = source.AppliedDiscount;
            IsDefaultDiscountApplied = source.IsDefaultDiscountApplied;
            // Lines are appended to any this ticket already has. The copies share the source's
            // Product, Lot and SerialNumbers array, and their Ids are not copied.
            foreach (var l in source.Lines)
                lines.Add(new TicketLine(l.UserId, l.WarehouseId, l.Product, sign * l.Quantity, l.Lot, l.SerialNumbers)
                {
                    UnitPrice = l.UnitPrice, UnitCostPrice = l.UnitCostPrice, DiscountRate = l.DiscountRate, CashDiscount = sign * l.CashDiscount,
                    AppliedDiscount = l.AppliedDiscount, AppliedOffer = l.AppliedOffer, HasBeenPrinted = l.HasBeenPrinted
                });
            // An offer already present, as judged by Contains and so by Equals, is not added
            // twice.
            foreach (var offer in source.Offers.Where(o => !offers.Contains(o)))
                offers.Add(offer);
        }
    }

    public class SalesOrderParams
    {
        /// <summary>
        /// The parameter set read by SalesOrder.Create. A default Date there means "now".
        /// </summary>
        public bool IsTrainingMode { get; set; }
        public Pos Pos { get; set; }
        public User User { get; set; }
        public Warehouse.Warehouse Warehouse { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public Address Delivery { get; set; }
        public string Notes { get; set; }
        public SerialNumber SerialNumber { get; set; }
        public IEnumerable<CollectAmount> Payments { get; set; }
    }

    public class SalesOrder : Entity<SalesOrder>
    {
        protected SalesOrder()
        {
        }

        public virtual Ticket Ticket { get; protected set; }
        public virtual Pos Pos { get; protected set; }
        public virtual User User { get; protected set; }
        public virtual SerialNumber SerialNumber { get; protected set; }
        public virtual DateTime Date { get; protected set; }
        public virtual DateTime BusinessDay { get; protected set; }
        public virtual DateTime? DeliveryDate { get; set; }
        public virtual Address Delivery { get; protected set; }
        public virtual string Notes { get; set; }
        public virtual bool IsFrozen { get; protected set; }
        public virtual int PrintCount { get; protected set; }

        /// <summary>
        /// These delegate to the ticket on every read, so they reflect later changes to its lines
        /// and payments.
        /// </summary>
        public virtual DocumentAmount Amount { get { return Ticket.Amount; } }
        public virtual TicketPayments Payments { get { return Ticket.Payments; } }
        public virtual IEnumerable<Offer> Offers { get { return Ticket.Offers; } }
        public virtual BuyerCustomer Customer { get { return Ticket.Customer; } }
        public virtual decimal PendingAmount { get { return Ticket.PendingAmount; } }

        public static SalesOrder Create(SalesOrderParams parameters, Ticket ticket)
        {
            var order = new SalesOrder
            {
                Ticket = ticket,
                Pos = parameters.Pos,
                User = parameters.User,
                SerialNumber = parameters.SerialNumber,
                Date = parameters.Date == default(DateTime) ? SystemTime.Now() : parameters.Date,
                BusinessDay = ticket.BusinessDay,
                DeliveryDate = parameters.DeliveryDate,
                Delivery = parameters.Delivery,
                Notes = parameters.Notes
            };
            // Payments are added before the ticket is frozen, and the created event is raised
            // after. Handlers of the event therefore see a frozen ticket. A ticket that was
            // already frozen keeps its original FrozenDate.
            if (parameters.Payments != null)
                order.AddPayments(parameters.Payments);
            ticket.Freeze();
            DomainEvents.Raise(new SalesOrderCreatedEvent(order));
            return order;
        }

        public static SalesOrder Create(CreateSalesOrderParams parameters, Ticket ticket)
        {
            // SerialNumber is a delegate here and is called only when set. CreationDate is applied
            // after Create has returned, so the created event saw the earlier Date.
            var order = Create(new SalesOrderParams
            {
                Pos = parameters.Pos,
                User = parameters.User,
                SerialNumber = parameters.SerialNumber != null ? parameters.SerialNumber() : null,
                DeliveryDate = parameters.DeliveryDate,
                Notes = parameters.Notes,
                Payments = parameters.Payments
            }, ticket);
            if (parameters.CreationDate.HasValue)
                order.Date = parameters.CreationDate.Value;
            return order;
        }

        public virtual void AddPayments(IEnumerable<CollectAmount> amounts)
        {
            // Each amount becomes a payment dated now at the order's Pos. ToArray runs the
            // conversion once, before the payments are added.
            AddPayments(amounts.Select(a => a.ToPayment(Pos, SystemTime.Now(), true)).ToArray());
        }

        public virtual void AddPayments(IEnumerable<DocumentPayment> payments)
        {
            // The payment-added event is raised on every call, even when the sequence is empty.
            Ticket.AddPayments(payments);
            DomainEvents.Raise(new SalesOrderPaymentAddedEvent(this));
        }

        // Counts one more print of the order; a count above 1 means a reprint.
        public virtual void Printed()
        {
            PrintCount++;
        }

        public virtual void Cancel()
        {
            // Only a pending order can be cancelled. Its ticket stays frozen.
            CheckIsPending();
            IsFrozen = true;
            DomainEvents.Raise(new SalesOrderCancelledEvent(this));
        }

        public virtual void Invoiced()
        {
            // Unlike Cancel, this neither checks the pending state nor raises an event.
            IsFrozen = true;
        }

        // An order taken back for changes: its ticket is open again and the draft keeps the order's number,
        // delivery date and notes for when it is ordered again. The order itself is then deleted.
        public virtual SalesOrderDraft Reopen()
        {
            // The order must still be pending. Unfreezing clears the ticket's FrozenDate.
            CheckIsPending();
            Ticket.Unfreeze();
            // An order with no delivery date hands its order Date to the draft instead.
            return new SalesOrderDraft(Ticket, SerialNumber, DeliveryDate ?? Date, Notes);
        }

        // An invoiced or cancelled order is closed for good.
        public virtual void CheckIsPending()
        {
            // With no serial number, the message shows an empty series before the order's Id, for
            // example "-42".
            if (IsFrozen)
                throw new DomainException(string.Format("The sales order {0}-{1} is invoiced or cancelled already",
                    SerialNumber == null ? null : SerialNumber.SerieName, SerialNumber == null ? Id : SerialNumber.Number));
        }
    }
}
