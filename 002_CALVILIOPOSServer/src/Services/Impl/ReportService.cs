/*
 * Builds the report DTOs served by the POS server. Each public method loads the company record
 * through the company repository for the header fields (business name, fiscal name, Cif). It then
 * asks the report DAO for the rows in the date range, and, where the method takes them, for the
 * chosen POS group ids and invoice profile. It copies those rows into a new DTO as an array. All
 * filtering happens in the DAO, and the class keeps no state besides its two injected
 * collaborators, so methods can be called in any order. The global sales, supplier purchases and
 * product purchases-and-sales reports also compute totals in memory from the returned rows.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// Every method follows the same sequence: read the company, run one DAO query, then fill the
    /// DTO's header from the company and its rows from the query. A new report is added the same
    /// way, with any totals computed here from the materialized rows.
    /// </summary>
    public class ReportService : IReportService
    {
        /// <summary>
        /// Source of the header fields; Get() takes no key and is called once per report, so each
        /// report sees the company data current at the time it is built.
        /// </summary>
        private readonly ICompanyRepository companyRepository;
        /// <summary>
        /// Runs all report queries; every range, group and profile filter given to a method is
        /// passed through to it unchanged.
        /// </summary>
        private readonly IReportDAO dao;

        /// <summary>
        /// Both collaborators are stored as given and used by every report method, so neither may
        /// be null when a report is requested.
        /// </summary>
        public ReportService(ICompanyRepository companyRepository,
            IReportDAO dao)
        {
            this.companyRepository = companyRepository;
            this.dao = dao;
        }

        /// <summary>
        /// Besides passing the rows through, this report derives its totals here: NumberOfTickets
        /// is the number of rows the sales query returned, and the two amounts are sums over those
        /// rows. For example, two rows with gross amounts 10 and 15 give NumberOfTickets 2 and
        /// TotalGrossAmount 25. An empty result gives 0 for all three. VAT rows come from a second
        /// query with the same filters and are not used in the totals.
        /// </summary>
        public GlobalSalesReportDTO GetGlobalSalesReport(
            DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetSalesBetween(from, to, posGroupsIds, profile);
            var vatSales = dao.GetVatSalesBetween(from, to, posGroupsIds, profile);

            // ToArray copies the DAO results, so the DTO keeps its own arrays even if the returned
            // collections change afterwards.
            return new GlobalSalesReportDTO
                       {
                           From = from,
                           To = to,
                           Sales = sales.ToArray(),
                           VatSales = vatSales.ToArray(),
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           NumberOfTickets = sales.Count,
                           TotalGrossAmount = sales.Sum(l => l.GrossAmount),
                           TotalNetAmount = sales.Sum(l => l.NetAmount),
                       };
        }

        /// <summary>
        /// Pure pass-through: no totals are computed, so any summing of product rows is left to the
        /// DAO or to the consumer of the DTO.
        /// </summary>
        public ProductSalesReportDTO GetProductSalesReport(
            DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesBetween(from, to, posGroupsIds, profile);

            return new ProductSalesReportDTO
            {
                From = from,
                To = to,
                Sales = sales.ToArray(),
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif
            };
        }

        /// <summary>
        /// Same shape as the product sales report; only the DAO query differs, so the grouping by
        /// category comes entirely from GetProductSalesByCategoryBetween.
        /// </summary>
        public ProductSalesByCategoryReportDTO GetProductSalesByCategoryReport(
            DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesByCategoryBetween(from, to, posGroupsIds, profile);

            return new ProductSalesByCategoryReportDTO
            {
                From = from,
                To = to,
                Sales = sales.ToArray(),
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif
            };
        }

        /// <summary>
        /// Per-user sales rows are returned as the DAO produced them, in its order; nothing is
        /// regrouped or sorted here.
        /// </summary>
        public UserSalesReportDTO GetUserSalesReport(
           DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetUserSalesBetween(from, to, posGroupsIds, profile);

            return new UserSalesReportDTO
            {
                From = from,
                To = to,
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// How the time frames are cut is decided by the DAO query; this method only forwards the
        /// range and filters and wraps the rows.
        /// </summary>
        public UserSalesByTimeFrameReportDTO GetUserSalesByTimeFrameReport(
           DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetUserSalesByTimeFrameBetween(from, to, posGroupsIds, profile);

            return new UserSalesByTimeFrameReportDTO
            {
                From = from,
                To = to,
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// The rows go into Purchases rather than Sales, but otherwise the DTO is filled exactly
        /// like the sales reports.
        /// </summary>
        public CustomerPurchasesReportDTO GetCustomerPurchasesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var purchases = dao.GetCustomerPurchasesBetween(from, to, posGroupsIds, profile);

            return new CustomerPurchasesReportDTO
            {
                From = from,
                To = to,
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                Purchases = purchases.ToArray(),
            };
        }

        public PriceListSalesReportDTO GetPriceListSalesReport(DateTime @from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetPriceListSalesBetween(from, to, posGroupsIds, profile);

            return new PriceListSalesReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// Forwards all four filters to the payment-method query and wraps the rows; no totals per
        /// method are computed here.
        /// </summary>
        public PaymentMethodSalesReportDTO GetPaymentMethodSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetPaymentMethodSalesBetween(from, to, posGroupsIds, profile);

            return new PaymentMethodSalesReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// Product rows split by time frame come straight from the DAO; this method adds only the
        /// company header and the range.
        /// </summary>
        public ProductSalesByTimeFrameReportDTO GetProductSalesByTimeFrameReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesByTimeFrameBetween(from, to, posGroupsIds, profile);

            return new ProductSalesByTimeFrameReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// There is no profile parameter: InvoiceProfile.None is always passed to the query, so
        /// callers cannot pick a profile for this report.
        /// </summary>
        public ProductSalesByCustomerReportDTO GetCustomerSalesByProductReport(DateTime from, DateTime to, int[] posGroupsIds)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesByCustomerBetween(from, to, posGroupsIds, InvoiceProfile.None);

            return new ProductSalesByCustomerReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray()
            };
        }

        /// <summary>
        /// Same pattern as the other sales reports, using the major-group query with the caller's
        /// groups and profile.
        /// </summary>
        public MajorGroupSalesReportDTO GetMajorGroupSalesReport(
            DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetMajorGroupSalesBetween(from, to, posGroupsIds, profile);

            return new MajorGroupSalesReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// Takes only the date range: the login query gets neither POS group ids nor an invoice
        /// profile, so group and profile selections cannot narrow it.
        /// </summary>
        public UserLoginsReportDTO GetUserLoginsReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var logins = dao.GetUserLoginsBetween(from, to);

            return new UserLoginsReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Logins = logins.ToArray(),
            };

        }

        /// <summary>
        /// The daily summaries are computed by the DAO; this method wraps them into Summaries
        /// unchanged, with no further aggregation.
        /// </summary>
        public DailyFiscalSummaryReportDTO GetDailyFiscalSummaryReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var summaries = dao.GetDailyFiscalSummariesBetween(from, to, posGroupsIds, profile);
            
            return new DailyFiscalSummaryReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Summaries = summaries.ToArray(),
                       };
        }

        /// <summary>
        /// Like the customer-by-product report, it fixes the profile to InvoiceProfile.None and
        /// exposes only the date range and POS groups to callers.
        /// </summary>
        public InvoicesByCustomerReportDTO GetInvoicesByCustomerReport(DateTime from, DateTime to, int[] posGroupsIds)
        {
            var company = companyRepository.Get();
            var invoices = dao.GetInvoicesByCustomerBetween(from, to, posGroupsIds, InvoiceProfile.None);

            return new InvoicesByCustomerReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Invoices = invoices.ToArray(),
                       };
        }

        /// <summary>
        /// Shares LotsReportDTO with the expiration-date report below; the two differ only in which
        /// DAO query fills Lots, so the DTO alone does not tell which report produced it.
        /// </summary>
        public LotsReportDTO GetLotsInStockReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var lots = dao.GetLotsInStockBetween(from, to);

            return new LotsReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                Lots = lots.ToArray(),
                From = from,
                To = to
            };
        }

        /// <summary>
        /// The same DTO type as the lots-in-stock report, filled from
        /// GetLotsByExpirationDateBetween over the given range.
        /// </summary>
        public LotsReportDTO GetLotsByExpirationDateReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var lots = dao.GetLotsByExpirationDateBetween(from, to);

            return new LotsReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                Lots = lots.ToArray(),
                From = from,
                To = to
            };
        }

        /// <summary>
        /// The query takes only dates. The supplier totals are built here from its rows, while
        /// Purchases keeps every row as returned.
        /// </summary>
        public SupplierPurchasesReportDTO GetSupplierPurchasesReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var purchases = dao.GetSupplierPurchasesBetween(from, to);

            // Rows are grouped by SupplierId, and only the first row of each group supplies
            // IncomingDeliveryNoteCount, GrossPurchases and NetPurchases, so a supplier counts
            // once however many rows it has. For example, supplier 7 with two rows each showing
            // GrossPurchases 100 and supplier 9 with one row of 40 give a total of 140, not 240.
            // Groups from GroupBy are never empty, so First cannot throw, and "first" follows the
            // DAO's row order.
            var supplierGroupedPurchases = purchases
                                            .GroupBy(p => p.SupplierId)
                                            .Select(s => new { s, first = s.First() })
                                            .Select(a => new
                                                             {
                                                                 a.s.Key,
                                                                 a.first.IncomingDeliveryNoteCount,
                                                                 a.first.GrossPurchases,
                                                                 a.first.NetPurchases
                                                             })
                                            .ToList();

            // Totals are summed over the one-per-supplier list built above, not over Purchases;
            // with no rows, all three totals are 0.
            return new SupplierPurchasesReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                TotalGrossPurchases = supplierGroupedPurchases.Sum(t => t.GrossPurchases),
                TotalNetPurchases = supplierGroupedPurchases.Sum(t => t.NetPurchases),
                TotalIncomingDeliveryNoteCount = supplierGroupedPurchases.Sum(t => t.IncomingDeliveryNoteCount),
                Purchases = purchases.ToArray()
            };
        }

        /// <summary>
        /// Ticket rows per time frame are passed through; the caller's groups and profile are
        /// forwarded unchanged.
        /// </summary>
        public TicketsByTimeFrameReportDTO GetTicketsByTimeFrameReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetTicketsByTimeFrameBetween(from, to, posGroupsIds, profile);

            return new TicketsByTimeFrameReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Sales = sales.ToArray(),
                       };
        }

        /// <summary>
        /// Stock rows for the range are wrapped into Stocks; POS groups and profile do not apply to
        /// this query.
        /// </summary>
        public ProductStocksReportDTO GetProductStocksReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var stocks = dao.GetProductStocksBetween(from, to);

            return new ProductStocksReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Stocks = stocks.ToArray(),
                       };
        }

        /// <summary>
        /// The query uses InvoiceProfile.None and no POS groups. The totals and balances are
        /// computed here from the returned rows.
        /// </summary>
        public ProductPurchasesAndSalesReportDTO GetProductPurchasesAndSalesReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var purchasesAndSales = dao.GetProductPurchasesAndSalesBetween(from, to, InvoiceProfile.None);

            // Each amount is nullable per row and a missing value counts as 0, so a product that
            // was bought but not sold still adds its purchases and contributes 0 to sales.
            var totalGrossPurchases = purchasesAndSales.Sum(x => x.PurchasedGrossAmount ?? 0);
            var totalNetPurchases = purchasesAndSales.Sum(x => x.PurchasedNetAmount ?? 0);
            var totalGrossSales = purchasesAndSales.Sum(x => x.SoldGrossAmount ?? 0);
            var totalNetSales = purchasesAndSales.Sum(x => x.SoldNetAmount ?? 0);

            // Each balance is sales minus purchases. For example, purchased gross 80 and sold
            // gross 120 give GrossAmountBalance 40, and a negative result means purchases exceeded
            // sales.
            return new ProductPurchasesAndSalesReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           PurchasesAndSales = purchasesAndSales.ToArray(),
                           TotalGrossPurchases = totalGrossPurchases,
                           TotalNetPurchases = totalNetPurchases,
                           TotalGrossSales = totalGrossSales,
                           TotalNetSales = totalNetSales,
                           GrossAmountBalance = totalGrossSales - totalGrossPurchases,
                           NetAmountBalance = totalNetSales - totalNetPurchases,
                       };
        }


        /// <summary>
        /// Filtered by date range and POS groups only; the cash transaction query has no invoice
        /// profile argument.
        /// </summary>
        public CashTransactionsReportDTO GetCashTransactionsReport(DateTime from, DateTime to,
            int[] posGroupsIds)
        {
            var company = companyRepository.Get();
            var cashTransactions = dao.GetCashTransactionsBetween(from, to, posGroupsIds);
            

            return new CashTransactionsReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           CashTransactions = cashTransactions.ToArray()
                       };
        }

        /// <summary>
        /// The invoiceProfile parameter is forwarded as the profile filter exactly as the other
        /// reports' profile parameter is.
        /// </summary>
        public ProductSalesByUserReportDTO GetProductSalesByUserReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesByUserBetween(from, to, posGroupsIds, invoiceProfile);

            return new ProductSalesByUserReportDTO
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray(),
            };
        }

        /// <summary>
        /// ticketProfile is an InvoiceProfile like the other reports' profile and is passed to the
        /// offer query unchanged.
        /// </summary>
        public ProductSalesByOfferReportDTO GetProductSalesByOfferReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile ticketProfile)
        {
            var company = companyRepository.Get();
            var sales = dao.GetProductSalesByOfferBetween(from, to, posGroupsIds, ticketProfile);

            return new ProductSalesByOfferReportDTO
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Sales = sales.ToArray(),
                       };
        }

        /// <summary>
        /// Wraps the rows from GetInvitationsByUserBetween into an
        /// InvitationsByBusinessDayReportDTO; any per-day arrangement would have to come from the
        /// query's rows, since none is applied here.
        /// </summary>
        public InvitationsByBusinessDayReportDTO GetInvitationsByUserReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile)
        {
            var company = companyRepository.Get();
            var invitations = dao.GetInvitationsByUserBetween(from, to, posGroupsIds, invoiceProfile);

            return new InvitationsByBusinessDayReportDTO()
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Invitations = invitations.ToArray()
                       };
        }

        /// <summary>
        /// Takes only the date range; unpaid scale sales are not narrowed by POS groups or profile.
        /// </summary>
        public UnpaidScaleSalesReportDTO GetUnpaidScaleSalesReport(DateTime from, DateTime to)
        {
            var company = companyRepository.Get();
            var sales = dao.GetUnpaidScaleSaleBetween(from, to);

            return new UnpaidScaleSalesReportDTO()
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Sales = sales.ToArray()
            };
        }

        /// <summary>
        /// Discount rows per user and product are wrapped into Discounts; the DTO type and the
        /// query are the only differences from the next report.
        /// </summary>
        public DiscountsByUserAndProductReportDTO GetDiscountsByUserAndProductReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var discounts = dao.GetDiscountsByUserAndProductBetween(from, to, posGroupsIds, profile);

            return new DiscountsByUserAndProductReportDTO()
                       {
                           BusinessName = company.BusinessName,
                           FiscalName = company.FiscalName,
                           Cif = company.Cif,
                           From = from,
                           To = to,
                           Discounts = discounts.ToArray()
                       };
        }

        /// <summary>
        /// Same filters and header as the per-product discount report, but the rows come from the
        /// per-type discount query.
        /// </summary>
        public DiscountsByUserAndTypeReportDTO GetDiscountsByUserAndTypeReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile)
        {
            var company = companyRepository.Get();
            var discounts = dao.GetDiscountsByUserAndTypeBetween(from, to, posGroupsIds, profile);

            return new DiscountsByUserAndTypeReportDTO()
            {
                BusinessName = company.BusinessName,
                FiscalName = company.FiscalName,
                Cif = company.Cif,
                From = from,
                To = to,
                Discounts = discounts.ToArray()
            };
        }
    }
}
