/*
 * Declares the persistence contracts of the domain as interfaces only, with no implementations.
 * Simple catalogue entities reuse the generic ICrudRepository, and the other contracts declare
 * only the lookups they need, such as by ticket, by business day, by serial number or by card
 * number. Many repositories also offer DeleteBefore, which purges records older than a cut-off
 * date. Some contracts are read-only, such as VAT rates, RDL bodies and ESC/POS configurations,
 * and ICompanyRepository only updates existing rows. ResellerSettings sits alongside as a small
 * settings type.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Warehouse;
using WarehouseEntity = CALVILIO.POS.Domain.Warehouse.Warehouse;

namespace CALVILIO.POS.Domain.Repositories
{
    /// <summary>
    /// The shared shape: list all, find by integer id, save, delete. Interfaces that derive only
    /// from it add nothing.
    /// </summary>
    public interface ICrudRepository<T>
    {
        IList<T> FindAll();
        T FindById(int id);
        void Save(T entity);
        void Delete(T entity);
    }

    /// <summary>
    /// Each of these repositories uses exactly the four generic CRUD members, typed to its own
    /// entity.
    /// </summary>
    public interface IActionDisplayProfileRepository : ICrudRepository<ActionDisplayProfile> { }
    public interface ICategoryRepository : ICrudRepository<Category> { }
    public interface IColorGroupRepository : ICrudRepository<ColorGroup> { }
    public interface ISizeGroupRepository : ICrudRepository<SizeGroup> { }
    public interface IEplLabelRepository : ICrudRepository<EplLabel> { }
    public interface IMajorGroupRepository : ICrudRepository<MajorGroup> { }
    public interface INamedDiscountRepository : ICrudRepository<NamedDiscount> { }
    public interface IPaymentMethodRepository : ICrudRepository<PaymentMethod> { }
    public interface IPosGroupRepository : ICrudRepository<PosGroup> { }
    public interface IPosRepository : ICrudRepository<Pos> { }
    public interface IPriceListRepository : ICrudRepository<PriceList> { }
    public interface IScaleCounterRepository : ICrudRepository<ScaleCounter> { }
    public interface IStockChangeRepository : ICrudRepository<StockChange> { }
    public interface ISupplierRepository : ICrudRepository<Supplier> { }
    public interface IUserProfileRepository : ICrudRepository<UserProfile> { }
    public interface IInventoryRepository : ICrudRepository<Inventory> { }

    /// <summary>
    /// There is no lookup by id, so permissions are reached through FindAll.
    /// </summary>
    public interface ICustomPermissionRepository
    {
        IList<CustomPermission> FindAll();
        void Save(CustomPermission permission);
        void Delete(CustomPermission permission);
    }

    public interface IAppointmentRepository
    {
        Appointment FindById(int id);
        void Save(Appointment appointment);
        void Delete(Appointment appointment);
        /// <summary>
        /// DeleteBefore, found on many of these contracts, takes a cut-off DateTime and returns
        /// nothing. The contract does not say which date field it compares.
        /// </summary>
        void DeleteBefore(DateTime date);
    }

    /// <summary>
    /// Declares no members.
    /// </summary>
    public interface IBusinessDayService
    {
    }

    /// <summary>
    /// Cancellations are looked up by the ticket they cancel, not by their own id.
    /// </summary>
    public interface ICancellationRepository
    {
        Cancellation FindByTicketId(int ticketId);
        void Save(Cancellation cancellation);
        void DeleteBefore(DateTime date);
    }

    public interface ICashTransactionRepository
    {
        void Save(CashTransaction transaction);
        /// <summary>
        /// The range is given in business days, not timestamps.
        /// </summary>
        IList<CashTransaction> FindBetweenBusinessDay(DateTime from, DateTime to);
        void DeleteBefore(DateTime date);
    }

    /// <summary>
    /// Get returns a single company, while FindAll lists them all. There is no Save or Delete, only
    /// UpdateExisting.
    /// </summary>
    public interface ICompanyRepository
    {
        Company Get();
        IList<Company> FindAll();
        void UpdateExisting(Company company);
    }

    /// <summary>
    /// Beyond CRUD, it finds customers by card number, by free text, by several ids, by offer, or
    /// those for emailing.
    /// </summary>
    public interface ICustomerRepository : ICrudRepository<Customer>
    {
        Customer[] FindAllForEmailing();
        Customer FindByCardNumber(string cardNumber);
        Customer[] FindByIds(IEnumerable<int> ids);
        IList<Customer> FindByOffer(Offer offer);
        IList<Customer> FindByText(string text);
    }

    /// <summary>
    /// Notes can be found by id, by several ids, by their ticket, or by business day. There is Save
    /// but no single Delete.
    /// </summary>
    public interface IDeliveryNoteRepository
    {
        DeliveryNote FindById(int id);
        DeliveryNote[] FindByIds(IEnumerable<int> ids);
        DeliveryNote FindByTicketId(int ticketId);
        DeliveryNote[] FindByBusinessDay(DateTime businessDay);
        void Save(DeliveryNote note);
        void DeleteBefore(DateTime date);
    }

    public interface IEmailingRepository
    {
        IList<Emailing> FindAll();
        Emailing FindById(int id);
        IList<Emailing> FindSendingOrCancelling();
        void Save(Emailing emailing);
    }

    /// <summary>
    /// Read-only and keyed by Guid, matching TemplateConfiguration.Id.
    /// </summary>
    public interface IEscPosTemplateConfigurationRepository
    {
        IList<TemplateConfiguration> FindAll();
        TemplateConfiguration FindById(Guid id);
    }

    public interface IFamilyRepository : ICrudRepository<Family>
    {
        IList<Family> FindChildren(int parentId);
        IList<Family> FindParents();
    }

    public interface IIncomingDeliveryNoteRepository
    {
        IncomingDeliveryNote FindById(int id);
        void Save(IncomingDeliveryNote note);
        void Delete(IncomingDeliveryNote note);
    }

    /// <summary>
    /// Invoices are added, not saved, and there is no Delete besides DeleteBefore. Refunds of an
    /// invoice can be found either from the entity or from its id.
    /// </summary>
    public interface IInvoiceRepository
    {
        void Add(Invoice invoice);
        Invoice FindById(int id);
        IList<Invoice> FindByIds(IEnumerable<int> ids);
        IList<Invoice> FindByBusinessDay(DateTime businessDay);
        /// <summary>
        /// A serial lookup needs the series name, the number and the profile together.
        /// InvoiceProfile is written fully qualified because its namespace is not imported here.
        /// </summary>
        Invoice FindBySerialNumber(string serieName, int number, CALVILIO.POS.Common.Documents.InvoiceProfile profile);
        Invoice FindByTicketId(int ticketId, CALVILIO.POS.Common.Documents.InvoiceProfile profile);
        IList<Invoice> FindNonMigratedUpTo(DateTime date);
        IList<Invoice> FindRefundsOf(Invoice invoice);
        IList<Invoice> FindRefundsOf(int invoiceId);
        void DeleteBefore(DateTime date);
    }

    public interface ILotRepository
    {
        Lot FindById(int id);
        /// <summary>
        /// Takes a lot number and product and returns a Lot, either an existing one or a newly
        /// created one.
        /// </summary>
        Lot GetOrCreate(string number, Product product);
        void Add(Lot lot);
        void Delete(Lot lot);
    }

    public interface IOfferRepository : ICrudRepository<Offer>
    {
        /// <summary>
        /// Takes a date and an application mode and returns the offers applicable under both.
        /// </summary>
        IList<Offer> FindApplicableOn(DateTime date, CALVILIO.POS.Common.Offers.OfferApplicationMode mode);
    }

    public interface IPosCloseOutRepository
    {
        PosCloseOut FindById(int id);
        IList<PosCloseOut> GetBetweenBusinessDays(DateTime from, DateTime to);
        IList<PosCloseOut> GetBetweenCloseDates(DateTime from, DateTime to);
        void DeleteBefore(DateTime date);
    }

    public interface IPrintTemplateRepository
    {
        IList<PrintTemplate> FindAll();
        /// <summary>
        /// The generic overloads restrict results to one template kind, such as EscPosTemplate or
        /// RdlTemplate.
        /// </summary>
        IList<T> FindAll<T>() where T : PrintTemplate;
        PrintTemplate FindById(int id);
        T FindById<T>(int id) where T : PrintTemplate;
        void Save(PrintTemplate template);
        void Delete(PrintTemplate template);
    }

    public interface IProductRepository
    {
        Product FindById(int id);
        Product Load(int id);
        IList<Product> LoadByIds(IEnumerable<int> ids);
        IList<Product> FindByCategory(Category category);
        IList<Product> FindByFamily(Family family);
        Product FindByPriceLookUpCode(string code);
        /// <summary>
        /// The overload with a price list id returns a PricedProduct instead of a Product.
        /// </summary>
        PricedProduct FindByPriceLookUpCode(string code, int priceListId);
        IList<Product> FindDirectSaleEnabled();
        IList<Product> FindForInventory();
        IList<Product> FindForLots();
        IList<Product> FindForPurchase();
        IList<Product> FindForSerialNumbers();
        void Save(Product product);
        void Delete(Product product);
    }

    public interface IPurchaseOrderRepository
    {
        PurchaseOrder FindById(int id);
        PurchaseOrder FindByLineId(int lineId);
        /// <summary>
        /// Undelivered orders are filtered by supplier and warehouse together.
        /// </summary>
        IList<PurchaseOrder> FindUndeliveredOrdersBy(Supplier supplier, WarehouseEntity warehouse);
        void Save(PurchaseOrder order);
        void Delete(PurchaseOrder order);
    }

    public interface IRdlBodyRepository
    {
        /// <summary>
        /// Read-only; bodies are listed or found by file name.
        /// </summary>
        IList<RdlBody> FindAll();
        RdlBody FindByFileName(string fileName);
    }

    public interface ISalesOrderRepository
    {
        void Add(SalesOrder order);
        SalesOrder GetById(int id);
        SalesOrder GetByTicketId(int ticketId);
        IList<SalesOrder> FindByBusinessDay(DateTime businessDay);
        void Delete(SalesOrder order);
        void DeleteBefore(DateTime date);
    }

    public interface IScaleSaleItemRepository
    {
        /// <summary>
        /// Items are found by scale and ticket, both given as strings.
        /// </summary>
        IList<ScaleSaleItem> GetByScaleAndTicket(string scale, string ticket);
        void UpdateSale(ScaleSaleItem[] items);
        void DeleteBefore(DateTime date);
    }

    public interface ISerieRepository
    {
        IList<Serie> FindAll();
        Serie FindById(int id);
        void Add(Serie serie);
        void Delete(Serie serie);
        /// <summary>
        /// Returns an int for a series name, looked up by name rather than by Serie entity.
        /// </summary>
        int GetMaxExistingNumber(string serieName);
    }

    public interface ISystemCloseOutRepository
    {
        /// <summary>
        /// GetCurrent and GetLastNumber sit next to FindByNumber, so close-outs are addressed by
        /// number rather than by id.
        /// </summary>
        SystemCloseOut GetCurrent();
        SystemCloseOut FindByNumber(int number);
        int GetLastNumber();
        void Add(SystemCloseOut closeOut);
        IList<SystemCloseOut> GetBetween(DateTime from, DateTime to);
        void DeleteBefore(DateTime date);
    }

    public interface ITicketRepository
    {
        /// <summary>
        /// A ticket repository exposes the customer repository as well, so callers holding one can
        /// reach customers.
        /// </summary>
        ICustomerRepository CustomerRepository { get; }
        Ticket CreateFor(Pos pos, User user);
        Ticket GetForModification(int id);
        Ticket GetForReadOnly(int id);
        IList<OpenTicket> FindOpened(CALVILIO.POS.Common.Maybe<User> user);
        Ticket FindBySerialNumber(string serieName, int number, CALVILIO.POS.Common.Documents.InvoiceProfile profile);
        void Delete(Ticket ticket);
        void DeleteBefore(DateTime date);
    }

    public interface ITimeFrameRepository
    {
        IList<TimeFrame> GetAll();
        /// <summary>
        /// The contract reads and writes the whole collection at once; there is no per-item save or
        /// delete.
        /// </summary>
        void SetAll(IEnumerable<TimeFrame> timeFrames);
    }

    public interface ITrainingSessionRepository
    {
        TrainingSession FindById(int id);
        IList<TrainingSession> GetBetweenCloseDates(DateTime from, DateTime to);
        /// <summary>
        /// Deletes by a set of ids rather than by date.
        /// </summary>
        void DeleteAll(IEnumerable<int> ids);
    }

    public interface IUserRepository : ICrudRepository<User>
    {
        User FindByCardNumber(string cardNumber);
        User FindByName(string name);
    }

    public interface IVatRepository
    {
        IList<Vat> FindAll();
        Vat FindById(int id);
    }

    /// <summary>
    /// The alias is needed because, inside this namespace, Warehouse alone would bind to the
    /// namespace CALVILIO.POS.Domain.Warehouse instead of the class. CanDelete takes a warehouse id
    /// and reports whether it may be deleted.
    /// </summary>
    public interface IWarehouseRepository : ICrudRepository<WarehouseEntity>
    {
        bool CanDelete(int warehouseId);
    }

    public interface IZapperOperationRepository
    {
        void DeleteByTicket(Ticket ticket);
        void DeleteBefore(DateTime date);
    }

    /// <summary>
    /// A settings type with one virtual reseller code property; it declares no persistence members.
    /// </summary>
    public class ResellerSettings
    {
        public virtual string ResellerCode { get; set; }
    }
}
