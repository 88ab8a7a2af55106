/*
 * Declares the server's report queries. Every method takes a from/to DateTime range and returns a
 * report-specific DTO from the reporting bus layer. Sales-style reports also take an array of POS
 * group ids and an InvoiceProfile. Stock, lot, supplier, purchase-and-sales, login and unpaid
 * scale reports take only the range.
 */
using System;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Common.Documents;

namespace CALVILIO.POS.Server.Services
{
    public interface IReportService
    {
        GlobalSalesReportDTO GetGlobalSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        ProductSalesReportDTO GetProductSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        ProductSalesByCategoryReportDTO GetProductSalesByCategoryReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        UserSalesReportDTO GetUserSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        UserSalesByTimeFrameReportDTO GetUserSalesByTimeFrameReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        CustomerPurchasesReportDTO GetCustomerPurchasesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        PriceListSalesReportDTO GetPriceListSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        PaymentMethodSalesReportDTO GetPaymentMethodSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        SupplierPurchasesReportDTO GetSupplierPurchasesReport(DateTime from, DateTime to);
        /// <summary>
        /// Both lot reports return the same LotsReportDTO type. A caller tells the two results
        /// apart only by which method produced them.
        /// </summary>
        LotsReportDTO GetLotsInStockReport(DateTime from, DateTime to);
        LotsReportDTO GetLotsByExpirationDateReport(DateTime from, DateTime to);
        ProductStocksReportDTO GetProductStocksReport(DateTime from, DateTime to);
        ProductPurchasesAndSalesReportDTO GetProductPurchasesAndSalesReport(DateTime from, DateTime to);
        /// <summary>
        /// Cash transactions can be filtered by POS groups but take no invoice profile.
        /// </summary>
        CashTransactionsReportDTO GetCashTransactionsReport(DateTime from, DateTime to, int[] posGroupsIds);
        DailyFiscalSummaryReportDTO GetDailyFiscalSummaryReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        /// <summary>
        /// These two reports accept POS group ids without an invoice profile.
        /// </summary>
        InvoicesByCustomerReportDTO GetInvoicesByCustomerReport(DateTime from, DateTime to, int[] posGroupsIds);
        ProductSalesByCustomerReportDTO GetCustomerSalesByProductReport(DateTime from, DateTime to, int[] posGroupsIds);
        MajorGroupSalesReportDTO GetMajorGroupSalesReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        UserLoginsReportDTO GetUserLoginsReport(DateTime from, DateTime to);
        ProductSalesByUserReportDTO GetProductSalesByUserReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        InvitationsByBusinessDayReportDTO GetInvitationsByUserReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        ProductSalesByOfferReportDTO GetProductSalesByOfferReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile ticketProfile);
        UnpaidScaleSalesReportDTO GetUnpaidScaleSalesReport(DateTime from, DateTime to);
        ProductSalesByTimeFrameReportDTO GetProductSalesByTimeFrameReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        TicketsByTimeFrameReportDTO GetTicketsByTimeFrameReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
        DiscountsByUserAndProductReportDTO GetDiscountsByUserAndProductReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        DiscountsByUserAndTypeReportDTO GetDiscountsByUserAndTypeReport(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
    }
}
