/*
 * Answers the reporting queries through the current NHibernate unit of work, so it must run while
 * a UnitOfWork session is open. Most sales reports start from Invoices, which filters by business
 * day, POS group and series. Line-level reports go through Sales, which expands each invoice with
 * SalesOf into signed Sale rows that carry the discount-adjusted gross, net and discount of each
 * line. Grouping, summing and lookups against the current catalogue (Products, UserNames,
 * TimeFrameOf) then run in memory on the loaded lists. Purchase, stock, lot, login and scale
 * reports query their own entities directly, and the stock report uses movementDAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Persistence.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;
using TaxAmount = CALVILIO.POS.Domain.Documents.TaxAmount;
using WarehouseEntity = CALVILIO.POS.Domain.Warehouse.Warehouse;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// The reports' queries. Sales are the invoices (simplified ones, i.e. tickets, included) of the real series issued
    /// on the business days from..to (both included) at the POS of the given groups (none given: every POS); refunds
    /// count negative. Gross is the taxable base, Net what the customer pays (base + VAT + surcharge). Invoices keep no
    /// profile of their own, so every profile reports the same sales.
    /// </summary>
    public class ReportDAO : IReportDAO
    {
        /// <summary>
        /// Invoices of these types have their quantities and amounts negated in SalesOf; every
        /// other type counts as positive.
        /// </summary>
        private static readonly DocumentType[] RefundTypes =
            { DocumentType.CreditNote, DocumentType.CreditNoteOriginal, DocumentType.RefundInvoice, DocumentType.BasicRefund, DocumentType.StandardRefund };

        /// <summary>
        /// Only GetProductStocksBetween uses it, to read stock at a given moment.
        /// </summary>
        private readonly IMovementDAO movementDAO;

        public ReportDAO(IMovementDAO movementDAO)
        {
            this.movementDAO = movementDAO;
        }

        /// <summary>One sold line: its share of the ticket's discount is taken off, and refunds are negative.</summary>
        private class Sale
        {
            public Invoice Invoice;
            public Ticket Ticket;
            public TicketLine Line;
            /// <summary>
            /// Quantity, Gross, Net and Discount already carry the refund sign, so reports can
            /// simply sum them.
            /// </summary>
            public decimal Quantity;
            /// <summary>
            /// The taxable base after the line's share of ticket discounts, rounded to cents when
            /// the ticket price included tax.
            /// </summary>
            public decimal Gross;
            public decimal Net;
            /// <summary>
            /// The line's GrossAmount minus its value after the ticket factor, so it covers both
            /// the line's own discount and its share of the ticket's.
            /// </summary>
            public decimal Discount;
        }

        /// <summary>
        /// Loads the real invoices of the range, ordered by business day, series name and number.
        /// Invoices in series returned by Series.Names(true) are left out.
        /// </summary>
        private static IList<Invoice> Invoices(DateTime from, DateTime to, int[] posGroupsIds)
        {
            // Comparing against .Date drops the time of day, so both from and to count as whole
            // days.
            var query = UnitOfWork.CurrentSession.Query<Invoice>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date);
            // A null or empty group list applies no filter, so every POS is included.
            if (posGroupsIds != null && posGroupsIds.Length > 0)
                query = query.Where(x => posGroupsIds.Contains(x.Pos.Group.Id));
            var training = new HashSet<string>(Series.Names(true));
            // The first ToList runs the query in the database; the series filter then runs in
            // memory on the loaded invoices.
            return query.OrderBy(x => x.BusinessDay).ThenBy(x => x.SerialNumber.SerieName).ThenBy(x => x.SerialNumber.Number).ToList()
                .Where(x => !training.Contains(x.SerialNumber.SerieName)).ToList();
        }

        private static IList<Sale> Sales(DateTime from, DateTime to, int[] posGroupsIds)
        {
            return Invoices(from, to, posGroupsIds).SelectMany(SalesOf).ToList();
        }

        private static IEnumerable<Sale> SalesOf(Invoice invoice)
        {
            // The refund sign applies to every line of every ticket on the invoice.
            var sign = RefundTypes.Contains(invoice.Type) ? -1m : 1m;
            foreach (var ticket in invoice.Items.Select(i => i.Ticket))
            {
                // factor is the share of the ticket kept after ticket-level discounts. For
                // example, lines worth 100 with DiscountPercentageInCash 10 and CashDiscount 5
                // give (100 − 10 − 5) / 100 = 0.85. A zero total gives factor 0 instead of
                // dividing by zero.
                var total = ticket.LinesAmount;
                var factor = total == 0 ? 0 : (total - ticket.DiscountPercentageInCash - ticket.CashDiscount) / total;
                // Only TicketType.Ticket prices include tax; for other ticket types the line value
                // is already taken as the base.
                var withTax = ticket.TicketType == TicketType.Ticket;
                // Equivalence surcharge applies only when the ticket has a customer with
                // ApplySurcharge set.
                var surcharge = ticket.Customer != null && ticket.Customer.ApplySurcharge;
                foreach (var line in ticket.Lines)
                {
                    // With factor 0.85, a line whose TotalAmount is 40 is worth 34.
                    var value = line.TotalAmount * factor;
                    var surchargeRate = surcharge ? line.Product.SurchargeRate : 0m;
                    // Removes VAT and surcharge and rounds to cents away from zero. With value
                    // 12.10, VatRate 0.21 and no surcharge, the result is 12.10 / 1.21 = 10.00.
                    var gross = withTax ? Math.Round(value / (1 + line.Product.VatRate + surchargeRate), 2, MidpointRounding.AwayFromZero) : value;
                    // Net is taken from a TaxAmount built on the rounded gross, not from value.
                    yield return new Sale
                    {
                        Invoice = invoice,
                        Ticket = ticket,
                        Line = line,
                        Quantity = sign * line.Quantity,
                        Gross = sign * gross,
                        Net = sign * new TaxAmount(line.Product.VatRate, surchargeRate, gross).Net,
                        Discount = sign * (line.GrossAmount - value)
                    };
                }
            }
        }

        private static Dictionary<int, Product> Products()
        {
            // Loads the whole catalogue keyed by id, with no deletion filter, so lines of products
            // deleted since the sale still find their product.
            return UnitOfWork.CurrentSession.Query<Product>().ToList().ToDictionary(x => x.Id);
        }

        private static Func<int, string> UserNames()
        {
            // Loaded once per report; the returned lookup gives null for an id that has no user.
            var users = UnitOfWork.CurrentSession.Query<User>().ToList().ToDictionary(x => x.Id, x => x.Name);
            return id => users.TryGetValue(id, out var name) ? name : null;
        }

        private static string CustomerName(BuyerCustomer customer)
        {
            // Prefers the fiscal name and falls back to the business name when the fiscal name is
            // null or empty.
            return string.IsNullOrEmpty(customer.FiscalName) ? customer.BusinessName : customer.FiscalName;
        }

        private static bool HasCustomer(BuyerCustomer customer)
        {
            // A customer with Id 0 counts as no customer, the same as null.
            return customer != null && customer.Id != 0;
        }

        /// <summary>The time frame whose hours hold the moment's time of day; a frame may run past midnight.</summary>
        private static Func<DateTime, string> TimeFrameOf()
        {
            var frames = UnitOfWork.CurrentSession.Query<TimeFrame>().ToList();
            return date =>
            {
                var time = date.TimeOfDay;
                // When Start is not after End the frame is [Start, End); otherwise it wraps past
                // midnight, so 22:00–02:00 holds both 23:30 and 01:00. When Start equals End the
                // range is empty and never matches. If frames overlap, the first one in query
                // order wins.
                var frame = frames.FirstOrDefault(f => f.Start.TimeOfDay <= f.End.TimeOfDay
                    ? time >= f.Start.TimeOfDay && time < f.End.TimeOfDay
                    : time >= f.Start.TimeOfDay || time < f.End.TimeOfDay);
                // A time outside every frame gives a null frame name, which then forms its own
                // group.
                return frame == null ? null : frame.Name;
            };
        }

        private static int Count(IEnumerable<Sale> sales)
        {
            // Counts distinct invoices, because one invoice yields one Sale per line.
            return sales.Select(s => s.Invoice).Distinct().Count();
        }

        public IList<GlobalSalesDTO> GetSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // One row per invoice, using the amounts stored on the invoice, not the line split of
            // SalesOf.
            return Invoices(from, to, posGroupsIds).Select(x => new GlobalSalesDTO
            {
                BusinessDay = x.BusinessDay,
                PosName = x.Pos == null ? null : x.Pos.Name,
                Serie = x.SerialNumber.SerieName,
                Number = x.SerialNumber.Number,
                GrossAmount = x.Amount.Gross,
                NetAmount = x.Amount.Net
            }).ToList();
        }

        public IList<UserSalesDTO> GetUserSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Groups by user name, with invoices that have no user under a null key.
            // NumberOfTickets counts invoices.
            return Invoices(from, to, posGroupsIds).GroupBy(x => x.User == null ? null : x.User.Name)
                .Select(g => new UserSalesDTO
                {
                    UserName = g.Key,
                    NumberOfTickets = g.Count(),
                    GrossAmount = g.Sum(x => x.Amount.Gross),
                    NetAmount = g.Sum(x => x.Amount.Net)
                }).OrderBy(x => x.UserName).ToList();
        }

        public IList<ProductSalesDTO> GetProductSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var products = Products();
            // Groups by the product id stored on the line. The name comes from the first sold
            // line, and the family from the current catalogue, which is null when the product or
            // its family is gone.
            return Sales(from, to, posGroupsIds).GroupBy(x => x.Line.Product.ProductId)
                .Select(g => new ProductSalesDTO
                {
                    ProductId = g.Key,
                    ProductName = g.First().Line.Product.ProductName,
                    FamilyName = products.TryGetValue(g.Key, out var p) && p.Family != null ? p.Family.Name : null,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.FamilyName).ThenBy(x => x.ProductName).ToList();
        }

        public IList<PriceListSalesDTO> GetPriceListSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Tickets without a price list are grouped under a null name; NumberOfTickets counts
            // distinct invoices, not lines.
            return Sales(from, to, posGroupsIds).GroupBy(x => x.Ticket.PriceList == null ? null : x.Ticket.PriceList.Name)
                .Select(g => new PriceListSalesDTO
                {
                    PriceListName = g.Key,
                    NumberOfTickets = Count(g),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.PriceListName).ToList();
        }

        private static IList<IncomingDeliveryNote> IncomingDeliveryNotes(DateTime from, DateTime to)
        {
            // The note dates carry a time of day, so the range is [from.Date, to.Date + 1 day),
            // which includes all of the last day.
            var until = to.Date.AddDays(1);
            return UnitOfWork.CurrentSession.Query<IncomingDeliveryNote>().Where(x => x.Date >= from.Date && x.Date < until).OrderBy(x => x.Date).ToList();
        }

        /// <summary>One row per purchase line; each row carries its supplier's totals (notes, gross and net of the range).</summary>
        public IList<SupplierPurchasesDTO> GetSupplierPurchasesBetween(DateTime from, DateTime to)
        {
            // Groups the notes by supplier. Each purchase line becomes a row that repeats its
            // supplier's note count and totals, so summing those totals over rows would count them
            // more than once. A null supplier gives SupplierId 0 and a null name. The line amount
            // takes off the note's discount rate without rounding.
            return IncomingDeliveryNotes(from, to).GroupBy(x => x.Supplier).SelectMany(g => g.SelectMany(n => n.Lines.Select(l => new SupplierPurchasesDTO
            {
                SupplierId = g.Key == null ? 0 : g.Key.Id,
                SupplierName = g.Key == null ? null : (string.IsNullOrEmpty(g.Key.FiscalName) ? g.Key.BusinessName : g.Key.FiscalName),
                IncomingDeliveryNoteCount = g.Count(),
                GrossPurchases = g.Sum(x => x.Amount.Gross),
                NetPurchases = g.Sum(x => x.Amount.Net),
                ProductName = l.Product.Name,
                Quantity = l.QuantityInPurchaseUnit,
                GrossAmount = l.TotalAmount * (1 - n.DiscountRate)
            }))).ToList();
        }

        /// <summary>Stock of each stock-controlled product in each warehouse at the end of the day before from and at the end of to.</summary>
        public IList<ProductStocksDTO> GetProductStocksBetween(DateTime from, DateTime to)
        {
            var session = UnitOfWork.CurrentSession;
            // Only warehouses and products that are not deleted are listed, and only products
            // under stock control.
            var warehouses = session.Query<WarehouseEntity>().Where(x => x.DeletionDate == null).OrderBy(x => x.Name).ToList();
            var products = session.Query<Product>().Where(x => x.DeletionDate == null && x.HasStockControl).OrderBy(x => x.Name).ToList();
            // Yields one row for every pair of warehouse and product, including products that
            // never moved in that warehouse.
            return warehouses.SelectMany(w => products.Select(p => new ProductStocksDTO
            {
                WarehouseName = w.Name,
                ProductId = p.Id,
                ProductName = p.Name,
                InitialStock = movementDAO.GetStockInSaleUnitFor(w.Id, p.Id, 0, 0, from.Date.AddDays(-1)),
                FinalStock = movementDAO.GetStockInSaleUnitFor(w.Id, p.Id, 0, 0, to)
            })).ToList();
        }

        /// <summary>Per product, what was bought (incoming delivery notes, in sale units) and sold in the range; a side with nothing is null.</summary>
        public IList<ProductPurchasesAndSalesDTO> GetProductPurchasesAndSalesBetween(DateTime from, DateTime to, InvoiceProfile profile)
        {
            // Purchase quantities are turned into sale units with PurchaseToSaleUnitFactor, where
            // 0 counts as 1; for example, 3 boxes with factor 12 give 36. The base takes off the
            // note's discount and is rounded to cents; the surcharge applies only when the
            // supplier has ApplySurcharge set.
            var purchases = IncomingDeliveryNotes(from, to)
                .SelectMany(n => n.Lines.Select(l => new
                {
                    l.Product,
                    Quantity = l.QuantityInPurchaseUnit * (l.Product.PurchaseToSaleUnitFactor == 0m ? 1m : l.Product.PurchaseToSaleUnitFactor),
                    Tax = new TaxAmount(l.Product.VatRate, n.Supplier != null && n.Supplier.ApplySurcharge ? l.Product.SurchargeRate : 0m,
                        Math.Round(l.TotalAmount * (1 - n.DiscountRate), 2, MidpointRounding.AwayFromZero))
                }))
                .GroupBy(x => x.Product.Id).ToDictionary(g => g.Key, g => g.ToList());
            // Sales here cover every POS, because no group filter is passed.
            var sales = Sales(from, to, null).GroupBy(x => x.Line.Product.ProductId).ToDictionary(g => g.Key, g => g.ToList());
            // Takes the union of product ids, so a product that was only bought or only sold still
            // gets a row, with nulls on the empty side.
            return purchases.Keys.Union(sales.Keys).Select(id =>
            {
                purchases.TryGetValue(id, out var bought);
                sales.TryGetValue(id, out var sold);
                return new ProductPurchasesAndSalesDTO
                {
                    ProductId = id,
                    ProductName = bought != null ? bought[0].Product.Name : sold[0].Line.Product.ProductName,
                    PurchasedQuantity = bought == null ? (decimal?)null : bought.Sum(x => x.Quantity),
                    PurchasedGrossAmount = bought == null ? (decimal?)null : bought.Sum(x => x.Tax.Gross),
                    PurchasedNetAmount = bought == null ? (decimal?)null : bought.Sum(x => x.Tax.Net),
                    SoldQuantity = sold == null ? (decimal?)null : sold.Sum(x => x.Quantity),
                    SoldGrossAmount = sold == null ? (decimal?)null : sold.Sum(x => x.Gross),
                    SoldNetAmount = sold == null ? (decimal?)null : sold.Sum(x => x.Net)
                };
            }).OrderBy(x => x.ProductName).ToList();
        }

        public IList<CustomerPurchasesDTO> GetCustomerPurchasesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Only invoices with a real customer are counted. The CIF and name come from the
            // group's last invoice, which is the latest by day, series and number in Invoices'
            // order.
            return Invoices(from, to, posGroupsIds).Where(x => HasCustomer(x.Customer)).GroupBy(x => x.Customer.Id)
                .Select(g => new CustomerPurchasesDTO
                {
                    CustomerId = g.Key,
                    Cif = g.Last().Customer.Cif,
                    CustomerName = CustomerName(g.Last().Customer),
                    NumberOfTickets = g.Count(),
                    GrossAmount = g.Sum(x => x.Amount.Gross),
                    NetAmount = g.Sum(x => x.Amount.Net)
                }).OrderBy(x => x.CustomerName).ToList();
        }

        /// <summary>What each payment method took: the payments of the invoices less the change given.</summary>
        public IList<PaymentMethodSalesDTO> GetPaymentMethodSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Payments without a method form a null-named group; change is taken off what was
            // paid, so paying 20 for a 15 sale with 5 change counts 15.
            return Invoices(from, to, posGroupsIds).SelectMany(x => x.Payments).GroupBy(x => x.Method == null ? null : x.Method.Name)
                .Select(g => new PaymentMethodSalesDTO
                {
                    PaymentMethodName = g.Key,
                    NumberOfPayments = g.Count(),
                    Amount = g.Sum(x => x.PaidAmount - x.ChangeAmount)
                }).OrderBy(x => x.PaymentMethodName).ToList();
        }

        /// <summary>A product in several categories counts in each of them; one in none is left out.</summary>
        public IList<ProductSalesByCategoryDTO> GetProductSalesByCategoryBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var products = Products();
            // A product that is not in the catalogue or has no categories yields no rows. Rows
            // group by category name and product, so two categories with the same name add up
            // together.
            return Sales(from, to, posGroupsIds)
                .SelectMany(s => (products.TryGetValue(s.Line.Product.ProductId, out var p) ? p.GetCategories() : new Category[0]).Select(c => new { Category = c.Name, Sale = s }))
                .GroupBy(x => new { x.Category, x.Sale.Line.Product.ProductId })
                .Select(g => new ProductSalesByCategoryDTO
                {
                    CategoryName = g.Key.Category,
                    ProductName = g.First().Sale.Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Sale.Quantity),
                    GrossAmount = g.Sum(x => x.Sale.Gross),
                    NetAmount = g.Sum(x => x.Sale.Net)
                }).OrderBy(x => x.CategoryName).ThenBy(x => x.ProductName).ToList();
        }

        public IEnumerable<TicketsByTimeFrameDTO> GetTicketsByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var frameOf = TimeFrameOf();
            // The frame comes from the time of day of each invoice's CreationDate; groups appear
            // in the order their frame first occurs, since nothing sorts them.
            return Invoices(from, to, posGroupsIds).GroupBy(x => frameOf(x.CreationDate))
                .Select(g => new TicketsByTimeFrameDTO
                {
                    TimeFrameName = g.Key,
                    NumberOfTickets = g.Count(),
                    GrossAmount = g.Sum(x => x.Amount.Gross),
                    NetAmount = g.Sum(x => x.Amount.Net)
                }).ToList();
        }

        private static IEnumerable<LotInReportDTO> Lots(IEnumerable<Lot> lots, DateTime to)
        {
            // Stock is the sum of every movement before midnight after to, not only the movements
            // inside the range.
            var until = to.Date.AddDays(1);
            return lots.Select(l => new LotInReportDTO
            {
                ProductId = l.Product == null ? 0 : l.Product.Id,
                ProductName = l.Product == null ? null : l.Product.Name,
                LotNumber = l.Number,
                PackingDate = l.PackingDate,
                ExpirationDate = l.ExpirationDate,
                Quantity = l.GetMovements().Where(m => m.Date < until).Sum(m => m.QuantityInSaleUnit)
            });
        }

        /// <summary>Lots with stock at the end of to that had a movement in the range.</summary>
        public IEnumerable<LotInReportDTO> GetLotsInStockBetween(DateTime from, DateTime to)
        {
            var until = to.Date.AddDays(1);
            // Loads every lot and filters in memory, keeping lots with at least one movement in
            // [from.Date, to.Date + 1 day).
            var lots = UnitOfWork.CurrentSession.Query<Lot>().ToList().Where(l => l.GetMovements().Any(m => m.Date >= from.Date && m.Date < until));
            // Lots whose stock at the end of to is zero or negative are dropped.
            return Lots(lots, to).Where(x => x.Quantity > 0).OrderBy(x => x.ProductName).ThenBy(x => x.LotNumber).ToList();
        }

        /// <summary>Lots that expire in the range, soonest first, with their stock at the end of to.</summary>
        public IEnumerable<LotInReportDTO> GetLotsByExpirationDateBetween(DateTime from, DateTime to)
        {
            var until = to.Date.AddDays(1);
            // The expiration filter runs in the database; here, lots with zero or negative stock
            // are kept.
            var lots = UnitOfWork.CurrentSession.Query<Lot>().Where(x => x.ExpirationDate >= from.Date && x.ExpirationDate < until).ToList();
            return Lots(lots, to).OrderBy(x => x.ExpirationDate).ThenBy(x => x.ProductName).ToList();
        }

        public IEnumerable<ProductSalesByTimeFrameDTO> GetProductSalesByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var frameOf = TimeFrameOf();
            // Groups by the frame of the invoice's creation time and by product; every line of an
            // invoice falls in the same frame.
            return Sales(from, to, posGroupsIds).GroupBy(x => new { Frame = frameOf(x.Invoice.CreationDate), x.Line.Product.ProductId })
                .Select(g => new ProductSalesByTimeFrameDTO
                {
                    TimeFrameName = g.Key.Frame,
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.TimeFrameName).ThenBy(x => x.ProductName).ToList();
        }

        public IEnumerable<UserSalesByTimeFrameDTO> GetUserSalesByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var frameOf = TimeFrameOf();
            // Invoices without a user are counted under a null user name within their frame.
            return Invoices(from, to, posGroupsIds).GroupBy(x => new { Frame = frameOf(x.CreationDate), User = x.User == null ? null : x.User.Name })
                .Select(g => new UserSalesByTimeFrameDTO
                {
                    TimeFrameName = g.Key.Frame,
                    UserName = g.Key.User,
                    NumberOfTickets = g.Count(),
                    GrossAmount = g.Sum(x => x.Amount.Gross),
                    NetAmount = g.Sum(x => x.Amount.Net)
                }).OrderBy(x => x.TimeFrameName).ThenBy(x => x.UserName).ToList();
        }

        public IEnumerable<VatSaleDTO> GetVatSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Sums the tax breakdown stored on each invoice, one group per pair of VAT and
            // surcharge rate.
            return Invoices(from, to, posGroupsIds).SelectMany(x => x.Amount.Taxes).GroupBy(x => new { x.VatRate, x.SurchargeRate })
                .Select(g => new VatSaleDTO
                {
                    VatRate = g.Key.VatRate,
                    SurchargeRate = g.Key.SurchargeRate,
                    GrossAmount = g.Sum(x => x.Gross),
                    TaxAmount = g.Sum(x => x.Tax),
                    SurchargeAmount = g.Sum(x => x.Surcharge),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.VatRate).ThenBy(x => x.SurchargeRate).ToList();
        }

        public IEnumerable<CashTransactionDTO> GetCashTransactionsBetween(DateTime from, DateTime to, int[] posGroupsIds)
        {
            // Uses the same inclusive business-day range and optional POS-group filter as
            // Invoices, but keeps every series and sorts by transaction date.
            var query = UnitOfWork.CurrentSession.Query<CashTransaction>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date);
            if (posGroupsIds != null && posGroupsIds.Length > 0)
                query = query.Where(x => posGroupsIds.Contains(x.Pos.Group.Id));
            return query.OrderBy(x => x.Date).ToList().Select(x => new CashTransactionDTO
            {
                Date = x.Date,
                BusinessDay = x.BusinessDay,
                PosName = x.Pos == null ? null : x.Pos.Name,
                UserName = x.User == null ? null : x.User.Name,
                Provider = x.Provider,
                Description = x.Description,
                Amount = x.Amount
            }).ToList();
        }

        /// <summary>One row per invoice and VAT rate, as the fiscal summary groups them by day, serie and number.</summary>
        public IEnumerable<DailyFiscalSummaryDTO> GetDailyFiscalSummariesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // An invoice with several tax rates yields one row per rate; the rows keep Invoices'
            // order by day, series and number.
            return Invoices(from, to, posGroupsIds).SelectMany(i => i.Amount.Taxes.Select(t => new DailyFiscalSummaryDTO
            {
                BusinessDay = i.BusinessDay,
                Serie = i.SerialNumber.SerieName,
                Number = i.SerialNumber.Number,
                VatRate = t.VatRate,
                SurchargeRate = t.SurchargeRate,
                GrossAmount = t.Gross,
                TaxAmount = t.Tax,
                SurchargeAmount = t.Surcharge,
                NetAmount = t.Net
            })).ToList();
        }

        public IEnumerable<InvoiceByCustomerDTO> GetInvoicesByCustomerBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile)
        {
            // TaxAmount joins VAT and surcharge into one figure.
            return Invoices(from, to, posGroupsIds).Where(x => HasCustomer(x.Customer)).Select(x => new InvoiceByCustomerDTO
            {
                CustomerId = x.Customer.Id,
                Cif = x.Customer.Cif,
                CustomerName = CustomerName(x.Customer),
                BusinessDay = x.BusinessDay,
                Serie = x.SerialNumber.SerieName,
                Number = x.SerialNumber.Number,
                GrossAmount = x.Amount.Gross,
                TaxAmount = x.Amount.Tax + x.Amount.Surcharge,
                NetAmount = x.Amount.Net
            }).OrderBy(x => x.CustomerName).ThenBy(x => x.BusinessDay).ToList();
        }

        public IEnumerable<ProductSalesByCustomerDTO> GetProductSalesByCustomerBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile)
        {
            // Groups by customer id and product, not by name, so two customers with the same name
            // stay apart; the name shown is taken from the first sale.
            return Sales(from, to, posGroupsIds).Where(x => HasCustomer(x.Invoice.Customer))
                .GroupBy(x => new { x.Invoice.Customer.Id, x.Line.Product.ProductId })
                .Select(g => new ProductSalesByCustomerDTO
                {
                    CustomerName = CustomerName(g.First().Invoice.Customer),
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.CustomerName).ThenBy(x => x.ProductName).ToList();
        }

        /// <summary>Sales by the major group of the product's family (null for products outside any).</summary>
        public IEnumerable<MajorGroupSalesDTO> GetMajorGroupSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var products = Products();
            // Products that are missing, have no family, or whose family has no major group fall
            // into the null group.
            return Sales(from, to, posGroupsIds)
                .GroupBy(x => products.TryGetValue(x.Line.Product.ProductId, out var p) && p.Family != null && p.Family.MajorGroup != null ? p.Family.MajorGroup.Name : null)
                .Select(g => new MajorGroupSalesDTO
                {
                    MajorGroupName = g.Key,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.MajorGroupName).ToList();
        }

        /// <summary>The logins recorded in the audit.</summary>
        public IEnumerable<UserLoginDTO> GetUserLoginsBetween(DateTime from, DateTime to)
        {
            var until = to.Date.AddDays(1);
            // The audit stores the event type as the enum member's name, so the filter compares
            // against that text.
            var type = CALVILIO.POS.Bus.Security.DTOs.AuditEventType.RegisterUserLogin.ToString();
            // The day range is half-open, as in the other date queries, so logins at any time on
            // to are included.
            return UnitOfWork.CurrentSession.Query<AuditEvent>().Where(x => x.Type == type && x.Date >= from.Date && x.Date < until).OrderBy(x => x.Date)
                .ToList().Select(x => new UserLoginDTO { Date = x.Date, UserName = x.UserName, PosName = x.PosName, MachineName = x.MachineName }).ToList();
        }

        /// <summary>Weighings sent by the scales in the range that no ticket has taken yet.</summary>
        public IEnumerable<ScaleSaleItemDTO> GetUnpaidScaleSaleBetween(DateTime from, DateTime to)
        {
            var until = to.Date.AddDays(1);
            // Only weighings still marked as not sold are listed, by creation time within
            // [from.Date, to.Date + 1 day).
            return UnitOfWork.CurrentSession.Query<ScaleSaleItem>().Where(x => !x.IsSold && x.CreationDate >= from.Date && x.CreationDate < until)
                .OrderBy(x => x.CreationDate).ToList().Select(x => new ScaleSaleItemDTO
                {
                    CreationDate = x.CreationDate,
                    Scale = x.Scale,
                    Ticket = x.Ticket,
                    UserName = x.User,
                    PLU = x.PLU,
                    ProductName = x.ProductName,
                    Quantity = x.Quantity,
                    UnitPrice = x.UnitPrice
                }).ToList();
        }

        /// <summary>Sales by the user who added each line.</summary>
        public IEnumerable<ProductSalesByUserDTO> GetProductSalesByUserBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var userName = UserNames();
            // Groups by the line's UserId, which can differ from the user of the invoice; an
            // unknown id shows as a null name.
            return Sales(from, to, posGroupsIds).GroupBy(x => new { x.Line.UserId, x.Line.Product.ProductId })
                .Select(g => new ProductSalesByUserDTO
                {
                    UserName = userName(g.Key.UserId),
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.UserName).ThenBy(x => x.ProductName).ToList();
        }

        /// <summary>Invitations are lines given away (priced, but discounted to nothing): what they were worth, by day, user and product.</summary>
        public IEnumerable<InvitationsByBusinessDayDTO> GetInvitationsByUserBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var userName = UserNames();
            // A line priced before discounts but worth nothing after them counts as an invitation.
            // For such a line value is 0, so Discount equals its signed GrossAmount, and that is
            // the amount summed.
            return Sales(from, to, posGroupsIds).Where(x => x.Line.GrossAmount != 0 && x.Line.TotalAmount == 0)
                .GroupBy(x => new { x.Invoice.BusinessDay, x.Line.UserId, x.Line.Product.ProductId })
                .Select(g => new InvitationsByBusinessDayDTO
                {
                    BusinessDay = g.Key.BusinessDay,
                    UserName = userName(g.Key.UserId),
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    Amount = g.Sum(x => x.Discount)
                }).OrderBy(x => x.BusinessDay).ThenBy(x => x.UserName).ThenBy(x => x.ProductName).ToList();
        }

        public IEnumerable<ProductSalesByOfferDTO> GetProductSalesByOfferBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            // Offer.Null marks a line without an offer; such lines are left out.
            return Sales(from, to, posGroupsIds).Where(x => x.Line.AppliedOffer != Offer.Null)
                .GroupBy(x => new { x.Line.AppliedOffer.Id, x.Line.Product.ProductId })
                .Select(g => new ProductSalesByOfferDTO
                {
                    OfferName = g.First().Line.AppliedOffer.Name,
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    GrossAmount = g.Sum(x => x.Gross),
                    NetAmount = g.Sum(x => x.Net)
                }).OrderBy(x => x.OfferName).ThenBy(x => x.ProductName).ToList();
        }

        /// <summary>What was taken off the lines' price (their own discounts and their share of the ticket's), by user and product.</summary>
        public IEnumerable<DiscountsByUserAndProductDTO> GetDiscountsByUserAndProductBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var userName = UserNames();
            // Only lines with a non-zero signed discount count, so a refunded discount subtracts.
            return Sales(from, to, posGroupsIds).Where(x => x.Discount != 0).GroupBy(x => new { x.Line.UserId, x.Line.Product.ProductId })
                .Select(g => new DiscountsByUserAndProductDTO
                {
                    UserName = userName(g.Key.UserId),
                    ProductId = g.Key.ProductId,
                    ProductName = g.First().Line.Product.ProductName,
                    Quantity = g.Sum(x => x.Quantity),
                    DiscountAmount = g.Sum(x => x.Discount)
                }).OrderBy(x => x.UserName).ThenBy(x => x.ProductName).ToList();
        }

        /// <summary>Discounts by user and kind: the offer, else the named discount of the line or of the ticket; a manual one has no name.</summary>
        public IEnumerable<DiscountsByUserAndTypeDTO> GetDiscountsByUserAndTypeBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var userName = UserNames();
            // The kind comes from the line's offer first, then the line's named discount, then the
            // ticket's discount; with none of these it is null, and NumberOfDiscounts counts
            // lines, not tickets.
            return Sales(from, to, posGroupsIds).Where(x => x.Discount != 0)
                .GroupBy(x => new
                {
                    x.Line.UserId,
                    Type = x.Line.AppliedOffer != Offer.Null ? x.Line.AppliedOffer.Name
                        : x.Line.AppliedDiscount != NamedDiscount.Null ? x.Line.AppliedDiscount.Name
                        : x.Ticket.AppliedDiscount != null ? x.Ticket.AppliedDiscount.Name : null
                })
                .Select(g => new DiscountsByUserAndTypeDTO
                {
                    UserName = userName(g.Key.UserId),
                    DiscountName = g.Key.Type,
                    NumberOfDiscounts = g.Count(),
                    DiscountAmount = g.Sum(x => x.Discount)
                }).OrderBy(x => x.UserName).ThenBy(x => x.DiscountName).ToList();
        }
    }
}
