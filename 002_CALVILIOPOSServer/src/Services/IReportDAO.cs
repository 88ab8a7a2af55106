/*
 * Reads report data for a date range. Most queries also take POS group ids and an invoice profile,
 * and return sales, purchases, stock, lot, cash, fiscal, login, discount and time-frame rows as
 * report DTOs. Queries that omit those parameters cover the date range only.
 */
using System.Collections.Generic;
using System;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Bus.Reporting.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface IReportDAO {
		/// <summary>
		/// The queries from here through GetProductSalesByCategoryBetween return IList, so callers
		/// can count and index them; those from GetTicketsByTimeFrameBetween onward return
		/// IEnumerable and promise no list.
		/// </summary>
		IList<GlobalSalesDTO> GetSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IList<UserSalesDTO> GetUserSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IList<ProductSalesDTO> GetProductSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IList<PriceListSalesDTO> GetPriceListSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		/// <summary>
		/// Supplier purchases and product stocks take only a date range, with no POS group or
		/// invoice profile filter.
		/// </summary>
		IList<SupplierPurchasesDTO> GetSupplierPurchasesBetween(DateTime from, DateTime to);
		IList<ProductStocksDTO> GetProductStocksBetween(DateTime from, DateTime to);
		/// <summary>
		/// Purchases-and-sales per product takes an invoice profile but no POS group ids.
		/// </summary>
		IList<ProductPurchasesAndSalesDTO> GetProductPurchasesAndSalesBetween(DateTime from, DateTime to, InvoiceProfile profile);
		IList<CustomerPurchasesDTO> GetCustomerPurchasesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IList<PaymentMethodSalesDTO> GetPaymentMethodSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IList<ProductSalesByCategoryDTO> GetProductSalesByCategoryBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<TicketsByTimeFrameDTO> GetTicketsByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		/// <summary>
		/// Both lot queries take only a date range; one reads lots in stock and the other lots by
		/// expiration date.
		/// </summary>
		IEnumerable<LotInReportDTO> GetLotsInStockBetween(DateTime from, DateTime to);
		IEnumerable<LotInReportDTO> GetLotsByExpirationDateBetween(DateTime from, DateTime to);
		IEnumerable<ProductSalesByTimeFrameDTO> GetProductSalesByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<UserSalesByTimeFrameDTO> GetUserSalesByTimeFrameBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<VatSaleDTO> GetVatSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		/// <summary>
		/// Cash transactions take POS group ids but no invoice profile.
		/// </summary>
		IEnumerable<CashTransactionDTO> GetCashTransactionsBetween(DateTime from, DateTime to, int[] posGroupsIds);
        IEnumerable<DailyFiscalSummaryDTO> GetDailyFiscalSummariesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<InvoiceByCustomerDTO> GetInvoicesByCustomerBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
		IEnumerable<ProductSalesByCustomerDTO> GetProductSalesByCustomerBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile invoiceProfile);
		IEnumerable<MajorGroupSalesDTO> GetMajorGroupSalesBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
        /// <summary>
        /// User logins and unpaid scale sale items take only a date range.
        /// </summary>
        IEnumerable<UserLoginDTO> GetUserLoginsBetween(DateTime from, DateTime to);
        IEnumerable<ScaleSaleItemDTO> GetUnpaidScaleSaleBetween(DateTime from, DateTime to);
        IEnumerable<ProductSalesByUserDTO> GetProductSalesByUserBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
	    IEnumerable<InvitationsByBusinessDayDTO> GetInvitationsByUserBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
	    IEnumerable<ProductSalesByOfferDTO> GetProductSalesByOfferBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<DiscountsByUserAndProductDTO> GetDiscountsByUserAndProductBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
		IEnumerable<DiscountsByUserAndTypeDTO> GetDiscountsByUserAndTypeBetween(DateTime from, DateTime to, int[] posGroupsIds, InvoiceProfile profile);
	}
}
