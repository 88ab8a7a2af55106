/*
 * Models the core data of a point of sale: company and customer records, payment methods, device
 * and printing options, tills with their business-day cycle, price lists and the schedules that
 * choose between them, numbered document series, users, appointments and system-wide settings. A
 * Pos opens a day with OpenDay, takes cash movements through AddToCurrentAmount, and CloseDay
 * turns that running state into a PosCloseOut and resets it; both steps raise a domain event.
 * PriceListScheduler looks up, for each Pos, the first schedule valid at a moment and writes the
 * chosen list into Pos.PriceList, falling back to the till's default list. Serie hands out
 * increasing numbers that SerialNumber formats as "name/number".
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Domain.Restaurant
{
    /// <summary>
    /// Postal address held as four strings; outside code can set them only through the constructor,
    /// because the setters are protected.
    /// </summary>
    public class Address
    {
        protected Address()
        {
        }

        public Address(string street, string city, string region, string zipCode)
        {
            Street = street;
            City = city;
            Region = region;
            ZipCode = zipCode;
        }

        public virtual string Street { get; protected set; }
        public virtual string City { get; protected set; }
        public virtual string Region { get; protected set; }
        public virtual string ZipCode { get; protected set; }
    }

    /// <summary>
    /// The constructor sets the identity with SetId (defined at the end of this document), which
    /// writes the base class's non-public id field by reflection.
    /// </summary>
    public class Company : Entity<Company>
    {
        protected Company()
        {
        }

        public Company(int id, string cif, string fiscalName, string businessName, string web, string email, string telephone, Address address)
        {
            this.SetId(id);
            Cif = cif;
            FiscalName = fiscalName;
            BusinessName = businessName;
            Web = web;
            Email = email;
            Telephone = telephone;
            Address = address;
        }

        public virtual string Cif { get; set; }
        public virtual string FiscalName { get; set; }
        public virtual string BusinessName { get; set; }
        public virtual string Web { get; set; }
        public virtual string Email { get; set; }
        public virtual string Telephone { get; set; }
        public virtual Address Address { get; set; }
    }

    /// <summary>
    /// The parameterless constructor gives a new customer an empty Address rather than null; the
    /// other constructor keeps whatever address it is given. Offers is exposed only as IEnumerable,
    /// so the list changes only through RemoveOffer and SetOffers.
    /// </summary>
    public class Customer : LogicalDeletionEntity<Customer>
    {
        private IList<Offer> offers = new List<Offer>();

        public Customer()
        {
            Address = new Address(string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public Customer(string fiscalName, string cif, Address address)
        {
            FiscalName = fiscalName;
            Cif = cif;
            Address = address;
        }

        public virtual string FiscalName { get; set; }
        public virtual string BusinessName { get; set; }
        public virtual string Cif { get; set; }
        public virtual Address Address { get; set; }
        public virtual string ContactPerson { get; set; }
        public virtual string Telephone { get; set; }
        public virtual string Email { get; set; }
        public virtual string CardNumber { get; set; }
        public virtual string Notes { get; set; }
        public virtual bool ShowNotes { get; set; }
        public virtual bool ApplySurcharge { get; set; }
        public virtual decimal DiscountRate { get; set; }
        public virtual bool SendMailing { get; set; }
        public virtual PriceList PriceList { get; set; }

        public virtual IEnumerable<Offer> Offers
        {
            get { return offers; }
        }

        public virtual void RemoveOffer(Offer offer)
        {
            // List.Remove drops only the first equal entry and returns false when there is none;
            // that result is ignored, so removing an absent offer does nothing.
            offers.Remove(offer);
        }

        /// <summary>
        /// Replaces the whole set: the current offers are dropped first, then each new one is added
        /// in the given order, and duplicates are kept.
        /// </summary>
        public virtual void SetOffers(IEnumerable<Offer> newOffers)
        {
            offers.Clear();
            foreach (var offer in newOffers)
                offers.Add(offer);
        }
    }

    /// <summary>
    /// Customer data for a sale or appointment. It is not an entity: Id is a plain int, and the
    /// setters are protected, so the values come only from a constructor.
    /// </summary>
    public class BuyerCustomer
    {
        public BuyerCustomer()
        {
            Address = new Address(string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public BuyerCustomer(int id, string cif, string fiscalName, string businessName, decimal discountRate, bool applySurcharge, Address address)
        {
            Id = id;
            Cif = cif;
            FiscalName = fiscalName;
            BusinessName = businessName;
            DiscountRate = discountRate;
            ApplySurcharge = applySurcharge;
            Address = address;
        }

        public virtual int Id { get; protected set; }
        public virtual string Cif { get; protected set; }
        public virtual string FiscalName { get; protected set; }
        public virtual string BusinessName { get; protected set; }
        public virtual decimal DiscountRate { get; protected set; }
        public virtual bool ApplySurcharge { get; protected set; }
        public virtual Address Address { get; protected set; }
    }

    /// <summary>
    /// Each flag is independent. Only IsCash combines two of them.
    /// </summary>
    public class PaymentMethod : LogicalDeletionEntity<PaymentMethod>
    {
        public PaymentMethod()
        {
        }

        public PaymentMethod(string name)
        {
            Name = name;
        }

        public virtual string Name { get; set; }
        public virtual bool GiveChange { get; set; }
        public virtual bool AllowOverPaid { get; set; }
        public virtual bool IncludeInBalance { get; set; }
        public virtual bool OpenCashDrawer { get; set; }
        public virtual bool AllowExtraInformation { get; set; }
        public virtual bool IsValidForRefund { get; set; }
        public virtual bool IsRefundVoucher { get; set; }

        // The cash method is the one that gives change and counts in the drawer's balance.
        public virtual bool IsCash
        {
            get { return GiveChange && IncludeInBalance; }
        }
    }

    public class PosGroup : Entity<PosGroup>
    {
        protected PosGroup()
        {
        }

        public PosGroup(string name)
        {
            Name = name;
        }

        public virtual string Name { get; set; }
    }

    public enum TraceabilityMode
    {
        Global = 0,
        ByLot = 1,
        BySerialNumber = 2
    }

    /// <summary>
    /// In PriceList.SetPrice only ForcedUpdate overwrites the reference cost of a product already
    /// in the list; None and Undefined both keep it.
    /// </summary>
    public enum ReferenceCostPriceUpdateMode
    {
        None = 0,
        ForcedUpdate = 1,
        Undefined = 2
    }

    public class SerialPortConfiguration
    {
        /// <summary>
        /// Defaults to COM1 at 9600 baud with 8 data bits, no parity, one stop bit and no
        /// handshake, using the System.IO.Ports enums.
        /// </summary>
        public SerialPortConfiguration()
        {
            PortName = "COM1";
            BaudRate = 9600;
            DataBits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
        }

        public virtual string PortName { get; set; }
        public virtual int BaudRate { get; set; }
        public virtual int DataBits { get; set; }
        public virtual Parity Parity { get; set; }
        public virtual StopBits StopBits { get; set; }
        public virtual Handshake Handshake { get; set; }
    }

    public class ScaleConfiguration
    {
        public ScaleConfiguration()
        {
            // Each configuration creates its own port settings object, so the scale and the
            // customer display never share one.
            PortConfig = new SerialPortConfiguration();
        }

        public virtual bool ScaleEnabled { get; set; }
        public virtual SerialPortConfiguration PortConfig { get; set; }
    }

    public class CustomerDisplayConfiguration
    {
        public CustomerDisplayConfiguration()
        {
            PortConfig = new SerialPortConfiguration();
        }

        public virtual bool DisplayEnabled { get; set; }
        public virtual SerialPortConfiguration PortConfig { get; set; }
    }

    public class DocumentOptions
    {
        public DocumentOptions()
        {
            // New options print one copy. PrintTemplate, PrinterName and both print modes stay at
            // their defaults until set.
            NumberOfCopies = 1;
        }

        public virtual PrintTemplate PrintTemplate { get; set; }
        public virtual string PrinterName { get; set; }
        public virtual int NumberOfCopies { get; set; }
        public virtual WhenPrint DefaultWhenPrint { get; set; }
        public virtual WhenPrint WhenPrint { get; set; }

        /// <summary>
        /// Toggles between two modes only: Never becomes WhenNextOrder, and any other value becomes
        /// Never. Starting from some third mode, two calls therefore end on WhenNextOrder, not on
        /// the starting mode; ResetPrintMode is the way back to the configured default.
        /// </summary>
        public virtual void ChangePrintMode()
        {
            WhenPrint = WhenPrint == WhenPrint.Never ? WhenPrint.WhenNextOrder : WhenPrint.Never;
        }

        public virtual void ResetPrintMode()
        {
            WhenPrint = DefaultWhenPrint;
        }
    }

    public class BalanceReportOptions
    {
        public virtual bool IncludeFamilySales { get; set; }
        public virtual bool IncludeProductSales { get; set; }
        public virtual bool IncludeUserSales { get; set; }
        public virtual bool IncludeDiscrepancyAmount { get; set; }
        public virtual bool IncludeInvitationsByUser { get; set; }
    }

    /// <summary>
    /// Carries what CloseDay hands to the new PosCloseOut. Forced and WithIncident change this same
    /// instance and return it, so calls chain, e.g. new CloseDayParams(user, 100m,
    /// preview).Forced().WithIncident(text).
    /// </summary>
    public class CloseDayParams
    {
        public CloseDayParams(User user, decimal amount, string balanceReportPreview)
        {
            User = user;
            Amount = amount;
            BalanceReportPreview = balanceReportPreview;
        }

        public User User { get; private set; }
        public decimal Amount { get; private set; }
        public string BalanceReportPreview { get; private set; }
        public bool IsForced { get; private set; }
        public string Incident { get; private set; }

        public CloseDayParams Forced()
        {
            IsForced = true;
            return this;
        }

        public CloseDayParams WithIncident(string incident)
        {
            Incident = incident;
            return this;
        }
    }

    public class Pos : Entity<Pos>
    {
        /// <summary>
        /// A single shared instance with an empty name, usable where a Pos is needed but none is
        /// chosen; every user of Pos.Null sees any change made to it.
        /// </summary>
        public static readonly Pos Null = new Pos(string.Empty);

        /// <summary>
        /// Grows by one PosCloseOut on each CloseDay, in closing order.
        /// </summary>
        private IList<PosCloseOut> closeOuts = new List<PosCloseOut>();

        protected Pos()
        {
        }

        /// <summary>
        /// Cash transactions are allowed by default, and every option and device object is created
        /// here, so none of them is null on a new till.
        /// </summary>
        public Pos(string name)
        {
            Name = name;
            AllowCashTransactions = true;
            TicketOptions = new DocumentOptions();
            BasicInvoiceOptions = new DocumentOptions();
            StandardInvoiceOptions = new DocumentOptions();
            DeliveryNoteOptions = new DocumentOptions();
            ReportOptions = new BalanceReportOptions();
            ScaleConfiguration = new ScaleConfiguration();
            CustomerDisplayConfiguration = new CustomerDisplayConfiguration();
        }

        public virtual string Name { get; set; }
        public virtual PosGroup Group { get; set; }
        public virtual Warehouse.Warehouse Warehouse { get; set; }
        public virtual PriceList DefaultPriceList { get; set; }

        /// <summary>
        /// Null until SetCurrentPriceList or the PriceList setter assigns it; assigning null makes
        /// the getter fall back to DefaultPriceList again.
        /// </summary>
        private PriceList priceList;

        /// <summary>The price list in force: the one the scheduler applied, else the default one.</summary>
        public virtual PriceList PriceList
        {
            get { return priceList ?? DefaultPriceList; }
            set { priceList = value; }
        }

        /// <summary>The till sells from this list from now on.</summary>
        public virtual void SetCurrentPriceList(PriceList list)
        {
            priceList = list;
        }
        public virtual Catalogue.IProductGroup DefaultProductGroup { get; set; }
        public virtual ActionDisplayProfile ActionDisplayProfile { get; set; }
        public virtual FlowAction AfterCloseTicketAction { get; set; }
        public virtual SearchMode SearchMode { get; set; }
        public virtual bool AllowCashTransactions { get; set; }
        public virtual bool UseCashControl { get; set; }
        public virtual bool MakeBalanceOnCloseDay { get; set; }
        public virtual bool PrintTotalBalanceOnCloseDay { get; set; }
        public virtual bool ShowLastSaleInLoginView { get; set; }
        public virtual string CashdrawerPrinter { get; set; }
        public virtual DocumentOptions TicketOptions { get; set; }
        public virtual DocumentOptions BasicInvoiceOptions { get; set; }
        public virtual DocumentOptions StandardInvoiceOptions { get; set; }
        public virtual DocumentOptions DeliveryNoteOptions { get; set; }
        public virtual BalanceReportOptions ReportOptions { get; set; }
        public virtual ScaleConfiguration ScaleConfiguration { get; set; }
        public virtual CustomerDisplayConfiguration CustomerDisplayConfiguration { get; set; }

        /// <summary>
        /// BusinessDay is non-null exactly while a day is open. These six values are set only by
        /// OpenDay, CloseDay and LastPartialBalanceWasAt.
        /// </summary>
        public virtual DateTime? BusinessDay { get; protected set; }
        public virtual DateTime? OpenDate { get; protected set; }
        public virtual User OpenerUser { get; protected set; }
        public virtual decimal InitialAmount { get; protected set; }
        public virtual decimal CurrentAmount { get; protected set; }
        public virtual DateTime? LastPartialBalanceDate { get; protected set; }

        // A partial balance covers what happened since the previous one (or since the day was opened).
        public virtual void LastPartialBalanceWasAt(DateTime date)
        {
            LastPartialBalanceDate = date;
        }

        public virtual bool IsDayOpened
        {
            get { return BusinessDay.HasValue; }
        }

        public virtual IEnumerable<PosCloseOut> CloseOuts
        {
            get { return closeOuts; }
        }

        public virtual void OpenDay(User user, DateTime businessDay, decimal initialAmount)
        {
            // Opening twice without a CloseDay in between throws, so an open day's state is never
            // overwritten.
            if (IsDayOpened)
                throw new DomainException(string.Format("The business day of the point of sale {0} is already opened", Name));
            // Only the date part is stored, so a business day given as 23:30 is kept as that same
            // day at midnight. OpenDate instead takes the clock's current time, so the two can
            // fall on different calendar days.
            BusinessDay = businessDay.Date;
            OpenDate = SystemTime.Now();
            OpenerUser = user;
            InitialAmount = initialAmount;
            // The running drawer amount starts at the opening float, e.g. 100.
            CurrentAmount = initialAmount;
            // The event is raised after all state is set, so handlers see the day as open.
            DomainEvents.Raise(new DayOpenedEvent(this));
        }

        public virtual PosCloseOut CloseDay(CloseDayParams parameters)
        {
            if (!IsDayOpened)
                throw new DomainException(string.Format("The business day of the point of sale {0} is not opened", Name));
            // The close-out is built from the state before it is reset. If OpenDate is missing,
            // the closing moment stands in for it. Example: opened with 100, then
            // AddToCurrentAmount(25.50m) and AddToCurrentAmount(-10m) hand 100 as the initial
            // amount and 115.50 as the current amount, along with the caller's parameters.
            var closeOut = new PosCloseOut(this, BusinessDay.Value, OpenDate ?? SystemTime.Now(), OpenerUser, InitialAmount,
                CurrentAmount, parameters);
            closeOuts.Add(closeOut);
            // Clearing BusinessDay is what makes IsDayOpened false, so a later OpenDay is
            // accepted.
            BusinessDay = null;
            OpenDate = null;
            OpenerUser = null;
            InitialAmount = 0;
            CurrentAmount = 0;
            // Raised after the reset, so handlers see the till closed and read the day's figures
            // from the close-out.
            DomainEvents.Raise(new DayClosedEvent(closeOut));
            return closeOut;
        }

        /// <summary>
        /// Negative amounts lower the balance. IsDayOpened is not checked, so an amount added while
        /// closed stays in CurrentAmount until the next OpenDay overwrites it.
        /// </summary>
        public virtual void AddToCurrentAmount(decimal amount)
        {
            CurrentAmount += amount;
        }
    }

    /// <summary>
    /// Price is the selling price in the list; ReferenceCostPrice is the cost recorded when the
    /// product entered the list, unless a forced update changed it.
    /// </summary>
    public class PriceListItem
    {
        public virtual decimal Price { get; set; }
        public virtual decimal ReferenceCostPrice { get; set; }
    }

    public class PriceList : LogicalDeletionEntity<PriceList>
    {
        /// <summary>
        /// Keyed by product id, with at most one item per product. Prices returns this live
        /// dictionary, so changes made through it bypass the SetPrice rules.
        /// </summary>
        private IDictionary<int, PriceListItem> prices = new Dictionary<int, PriceListItem>();

        protected PriceList()
        {
        }

        public PriceList(string name, TicketType ticketType)
        {
            Name = name;
            TicketType = ticketType;
        }

        public virtual string Name { get; set; }
        public virtual TicketType TicketType { get; set; }

        public virtual IDictionary<int, PriceListItem> Prices
        {
            get { return prices; }
        }

        public virtual bool HasProduct(int productId)
        {
            return prices.ContainsKey(productId);
        }

        /// <summary>
        /// Throws a DomainException for a product not in the list; HasProduct can be checked first
        /// to avoid that.
        /// </summary>
        public virtual decimal GetPrice(int productId)
        {
            PriceListItem item;
            if (!prices.TryGetValue(productId, out item))
                throw new DomainException(string.Format("The product {0} has no price in the price list {1}", productId, Name));
            return item.Price;
        }

        public virtual void SetPrice(int productId, decimal costPrice, decimal? price)
        {
            // Uses None, so the reference cost of a product already in the list is left as it is.
            SetPrice(productId, costPrice, price, ReferenceCostPriceUpdateMode.None);
        }

        // A null price takes the product out of the list. The reference cost price is kept unless
        // the product is new in the list or the update is forced.
        public virtual void SetPrice(int productId, decimal costPrice, decimal? price, ReferenceCostPriceUpdateMode mode)
        {
            if (!price.HasValue)
            {
                prices.Remove(productId);
                return;
            }
            PriceListItem item;
            // Example: product 7 not in the list; SetPrice(7, 2m, 5m) stores cost 2 and price 5. A
            // later SetPrice(7, 3m, 6m) changes only the price to 6 and the cost stays 2; with
            // ForcedUpdate the cost becomes 3. The price is written in every case.
            if (!prices.TryGetValue(productId, out item))
            {
                item = new PriceListItem { ReferenceCostPrice = costPrice };
                prices[productId] = item;
            }
            else if (mode == ReferenceCostPriceUpdateMode.ForcedUpdate)
                item.ReferenceCostPrice = costPrice;
            item.Price = price.Value;
        }
    }

    public class PriceListSchedule : Entity<PriceListSchedule>
    {
        protected PriceListSchedule()
        {
        }

        /// <summary>
        /// A new schedule is valid on every weekday, on any date and at any time, until narrowed.
        /// </summary>
        public PriceListSchedule(PriceList priceList, Pos pos)
        {
            PriceList = priceList;
            Pos = pos;
            Monday = Tuesday = Wednesday = Thursday = Friday = Saturday = Sunday = true;
            ValidOnAnyDate();
        }

        public virtual PriceList PriceList { get; protected set; }
        public virtual Pos Pos { get; protected set; }
        public virtual bool Monday { get; set; }
        public virtual bool Tuesday { get; set; }
        public virtual bool Wednesday { get; set; }
        public virtual bool Thursday { get; set; }
        public virtual bool Friday { get; set; }
        public virtual bool Saturday { get; set; }
        public virtual bool Sunday { get; set; }
        public virtual TimeSpan? StartTime { get; protected set; }
        public virtual TimeSpan? EndTime { get; protected set; }
        public virtual PriceListScheduleDateKind DateKind { get; protected set; }
        public virtual DateTime FromDate { get; protected set; }
        public virtual DateTime ToDate { get; protected set; }

        /// <summary>
        /// A null bound leaves that side of the interval open. Returns this so calls can chain.
        /// </summary>
        public virtual PriceListSchedule SetTimeInterval(TimeSpan? startTime, TimeSpan? endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
            return this;
        }

        public virtual void ValidOnAnyDate()
        {
            DateKind = PriceListScheduleDateKind.AnyDate;
            // Both dates are reset; IsValidAt has no case for AnyDate, so dates are not checked at
            // all.
            FromDate = ToDate = default(DateTime);
        }

        /// <summary>Valid from the given date on (the kind StartingFromDate); the end date is not used.</summary>
        public virtual void ValidOnlyOn(DateTime date)
        {
            DateKind = PriceListScheduleDateKind.StartingFromDate;
            FromDate = date.Date;
            ToDate = default(DateTime);
        }

        /// <summary>
        /// Both ends are inclusive and the times of day are dropped. If from is after to, no date
        /// passes.
        /// </summary>
        public virtual void ValidOnlyBetween(DateTime from, DateTime to)
        {
            DateKind = PriceListScheduleDateKind.DatesBetween;
            FromDate = from.Date;
            ToDate = to.Date;
        }

        public virtual bool IsValidAt(DateTime moment)
        {
            var date = moment.Date;
            // Kinds without a case here, such as AnyDate, skip the date test and go on to the
            // weekday and time tests.
            switch (DateKind)
            {
                case PriceListScheduleDateKind.SingleDate:
                    if (date != FromDate) return false;
                    break;
                case PriceListScheduleDateKind.StartingFromDate:
                    if (date < FromDate) return false;
                    break;
                case PriceListScheduleDateKind.DateRange:
                case PriceListScheduleDateKind.DatesBetween:
                    if (date < FromDate || date > ToDate) return false;
                    break;
            }
            // The array starts at Sunday because DayOfWeek numbers Sunday as 0, and the index
            // below depends on that order.
            bool[] days = { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday };
            // The weekday is the moment's own, so 01:00 after a Friday night is tested as
            // Saturday.
            if (!days[(int)moment.DayOfWeek]) return false;
            var time = moment.TimeOfDay;
            // A start later than the end means the window runs past midnight: with 22:00 to 02:00,
            // 23:30 and 01:00 pass and 12:00 fails. Both bounds are inclusive.
            if (StartTime.HasValue && EndTime.HasValue && StartTime.Value > EndTime.Value)
                return time >= StartTime.Value || time <= EndTime.Value;
            // With one bound missing the window is open on that side; for example, start 12:00
            // alone passes any time from noon to the end of the day.
            return (!StartTime.HasValue || time >= StartTime.Value) && (!EndTime.HasValue || time <= EndTime.Value);
        }
    }

    public class PriceListScheduler
    {
        public PriceListScheduler(IEnumerable<PriceListSchedule> schedules)
        {
            // ToList copies the sequence, so later changes to the caller's collection are not
            // seen. The list changes only through Clear and Add.
            Schedules = schedules.ToList();
        }

        public IList<PriceListSchedule> Schedules { get; private set; }

        public void Clear()
        {
            Schedules.Clear();
        }

        public void Add(PriceListSchedule schedule)
        {
            Schedules.Add(schedule);
        }

        public PriceList GetPriceListFor(Pos pos, DateTime moment)
        {
            // The first schedule in list order that matches wins, so the order of Add settles
            // overlaps. The static Equals handles null on either side before it calls the instance
            // Equals. With no match the result is the till's DefaultPriceList, which may be null.
            var schedule = Schedules.FirstOrDefault(x => Equals(x.Pos, pos) && x.IsValidAt(moment));
            return schedule != null ? schedule.PriceList : pos.DefaultPriceList;
        }

        /// <summary>Puts in force on every point of sale the price list its schedule gives for now.</summary>
        public void Apply(IEnumerable<Pos> allPos)
        {
            // The clock is read once, so every till is judged at the same moment.
            var now = SystemTime.Now();
            foreach (var pos in allPos)
                pos.PriceList = GetPriceListFor(pos, now);
        }
    }

    public class Serie : Entity<Serie>
    {
        protected Serie()
        {
        }

        public Serie(DocumentType documentType, string name)
        {
            DocumentType = documentType;
            Name = name;
        }

        public virtual DocumentType DocumentType { get; set; }
        public virtual string Name { get; set; }
        public virtual int LastNumber { get; set; }
        public virtual bool IsForTraining { get; set; }

        /// <summary>
        /// Increments first, then numbers: with LastNumber 41 the result is number 42 and
        /// LastNumber becomes 42. Every call uses up a number, whether or not the result is kept.
        /// </summary>
        public virtual SerialNumber Next()
        {
            LastNumber++;
            return new SerialNumber(Name, LastNumber);
        }

        public virtual SerialNumber GenerateSerialNumber()
        {
            // Same as Next, so it also advances LastNumber.
            return Next();
        }
    }

    public class SerialNumber
    {
        protected SerialNumber()
        {
        }

        public SerialNumber(string serieName, int number)
        {
            SerieName = serieName;
            Number = number;
        }

        public virtual string SerieName { get; protected set; }
        public virtual int Number { get; protected set; }

        public override string ToString()
        {
            // For example, serie "A" with number 42 gives "A/42".
            return SerieName + "/" + Number;
        }
    }

    /// <summary>
    /// A named start and end moment. Nothing here checks that Start comes before End.
    /// </summary>
    public class TimeFrame : Entity<TimeFrame>
    {
        protected TimeFrame()
        {
        }

        public TimeFrame(string name, DateTime start, DateTime end)
        {
            Name = name;
            Start = start;
            End = end;
        }

        public virtual string Name { get; protected set; }
        public virtual DateTime Start { get; protected set; }
        public virtual DateTime End { get; protected set; }
    }

    public class User : LogicalDeletionEntity<User>, IStylable
    {
        public User()
        {
            // Every user gets a Style and is shown in the till by default.
            Style = new Style();
            ShowInPos = true;
        }

        public User(string name)
            : this()
        {
            Name = name;
            Style.Text = name;
        }

        public User(string name, string password)
            : this(name)
        {
            Password = password;
        }

        public virtual string Name { get; set; }
        public virtual string Password { get; set; }
        public virtual string CardNumber { get; set; }
        public virtual string LanguageCode { get; set; }
        public virtual bool ShowInPos { get; set; }
        public virtual UserProfile Profile { get; set; }
        public virtual Style Style { get; set; }

        public virtual bool IsTrainee { get; set; }
    }

    public class Appointment : Entity<Appointment>
    {
        protected Appointment()
        {
        }

        /// <summary>
        /// New appointments are Pending, with the opening user and till recorded and no closer yet.
        /// </summary>
        public Appointment(DateTime date, BuyerCustomer customer, User user, Pos pos, string notes)
        {
            Date = date;
            Customer = customer;
            OpenerUser = user;
            OpenerPos = pos;
            Notes = notes;
            Status = AppointmentStatus.Pending;
        }

        public virtual DateTime Date { get; set; }
        public virtual BuyerCustomer Customer { get; set; }
        public virtual string Notes { get; set; }
        public virtual AppointmentStatus Status { get; protected set; }
        public virtual User OpenerUser { get; protected set; }
        public virtual Pos OpenerPos { get; protected set; }
        public virtual User CloserUser { get; protected set; }
        public virtual Pos CloserPos { get; protected set; }

        /// <summary>
        /// None of these transitions checks the current status; each sets the status it names.
        /// Close and Cancel record who ended the appointment and where, and Reopen clears that
        /// record.
        /// </summary>
        public virtual void Close(User user, Pos pos)
        {
            Status = AppointmentStatus.Closed;
            CloserUser = user;
            CloserPos = pos;
        }

        public virtual void Reopen()
        {
            Status = AppointmentStatus.Pending;
            CloserUser = null;
            CloserPos = null;
        }

        public virtual void Cancel(User user, Pos pos)
        {
            Status = AppointmentStatus.Canceled;
            CloserUser = user;
            CloserPos = pos;
        }
    }
}

namespace CALVILIO.POS.Domain
{
    using CALVILIO.POS.Domain.Restaurant;

    public class SystemSettings : Entity<SystemSettings>
    {
        public virtual TimeSpan? AutoCloseTime { get; set; }
        public virtual bool CompactLinesOnSale { get; set; }
        public virtual bool WarnOnLowStock { get; set; }
        public virtual bool IncludeFamilySalesInSystemCloseOut { get; set; }
        public virtual bool IncludeProductSalesInSystemCloseOut { get; set; }
        public virtual bool IncludeUserSalesInSystemCloseOut { get; set; }
        public virtual bool IncludeInvitationsByUserInSystemCloseOut { get; set; }
        public virtual Serie BasicInvoiceSerie { get; set; }
        public virtual Serie StandardInvoiceSerie { get; set; }
        public virtual Serie DeliveryNoteSerie { get; set; }
        public virtual Serie SalesOrderSerie { get; set; }
        public virtual Serie BasicRefundSerie { get; set; }
        public virtual Serie StandardRefundSerie { get; set; }
        public virtual Serie TrainingBasicInvoiceSerie { get; set; }
        public virtual Serie TrainingStandardInvoiceSerie { get; set; }
        public virtual Serie TrainingDeliveryNoteSerie { get; set; }
        public virtual Serie TrainingSalesOrderSerie { get; set; }
        public virtual Serie TrainingBasicRefundSerie { get; set; }
        public virtual Serie TrainingStandardRefundSerie { get; set; }

        public virtual Serie GetSalesOrderSerie(bool isTrainingMode)
        {
            // Training mode takes the training series, so its numbers stay apart from the real
            // sales-order numbering.
            return isTrainingMode ? TrainingSalesOrderSerie : SalesOrderSerie;
        }
    }

    public static class EntityExtensions
    {
        /// <summary>
        /// Writes the private field named "id" declared on Entity&lt;T&gt; by reflection. If no
        /// such field exists, GetField returns null and the SetValue call throws a
        /// NullReferenceException. Being internal, it can be called only from this assembly.
        /// </summary>
        internal static void SetId<T>(this T entity, int id) where T : Entity<T>
        {
            typeof(Entity<T>).GetField("id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(entity, id);
        }
    }
}
