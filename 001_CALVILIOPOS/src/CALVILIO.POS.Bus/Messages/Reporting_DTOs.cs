/*
 * Report payloads sent over protobuf-net. Every class named with ReportDTO wraps an array of row
 * DTOs in a shared envelope: BusinessName, Cif and FiscalName for the business, plus From and To
 * for the period. A few add totals beside the rows, while DeliveryNotesSummaryDTO and
 * InvoicesSummaryDTO carry counts, totals and description lines instead. Nothing here computes or
 * checks a value, and decimal amounts use protobuf-net's own decimal encoding. Because tags follow
 * sorted names, the envelope fields land on different tag numbers depending on what each report's
 * row array is called.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CALVILIO.POS.Bus.Reporting.DTOs
{
    // The drawer counted at the client: units per coin and per note value, the change left in the drawer and the total.
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CashControlStatusDTO
    {
        /// <summary>
        /// Keys are decimals, and decimal equality ignores trailing zeros, so 0.50 and 0.5 are one
        /// key. Protobuf-net writes each entry as a key and value pair.
        /// </summary>
        public Dictionary<decimal, int> CoinsValues { get; set; }
        public Dictionary<decimal, int> NotesValues { get; set; }
        /// <summary>
        /// RemainingChange and TotalValues are sent as set; nothing here sums the dictionaries into
        /// TotalValues.
        /// </summary>
        public decimal RemainingChange { get; set; }
        public decimal TotalValues { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CashTransactionDTO
    {
        /// <summary>
        /// Date and BusinessDay are two separate values, and nothing here requires them to fall on
        /// the same calendar day. Amount keeps whatever sign the sender gave it.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime BusinessDay { get; set; }
        public string PosName { get; set; }
        public string UserName { get; set; }
        public string Provider { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Tags here run BusinessName 1, CashTransactions 2, Cif 3, FiscalName 4, From 5, To 6. In
    /// CustomerPurchasesReportDTO, Cif is 2 and From is 4, so the shared fields have no fixed tags
    /// across reports.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CashTransactionsReportDTO
    {
        public string BusinessName { get; set; }
        public CashTransactionDTO[] CashTransactions { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Row per customer: CustomerId with its Cif and CustomerName, a ticket count, and GrossAmount
    /// and NetAmount, whose relation this type does not fix.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerPurchasesDTO
    {
        public int CustomerId { get; set; }
        public string Cif { get; set; }
        public string CustomerName { get; set; }
        public int NumberOfTickets { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerPurchasesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public CustomerPurchasesDTO[] Purchases { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Each row pairs a BusinessDay, Serie and Number with a VAT rate, a surcharge rate and their
    /// amounts. Whoever fills the row decides the rates' scale, such as 21 versus 0.21.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DailyFiscalSummaryDTO
    {
        public DateTime BusinessDay { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
        public int Number { get; set; }
        public string Serie { get; set; }
        public decimal SurchargeAmount { get; set; }
        public decimal SurchargeRate { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal VatRate { get; set; }
    }

    /// <summary>
    /// Tags here are From 4, Summaries 5 and To 6, so a new property whose name sorts between them
    /// would renumber To.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DailyFiscalSummaryReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public DailyFiscalSummaryDTO[] Summaries { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Summary over a business-day range rather than a row report: a count, description lines and
    /// six totals, sent alongside the IncludeSummaryDeliveryNotes flag. False is not written and
    /// arrives as false.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeliveryNotesSummaryDTO
    {
        public int DeliveryNotesCount { get; set; }
        public string[] Descriptions { get; set; }
        public DateTime FromBusinessDay { get; set; }
        public bool IncludeSummaryDeliveryNotes { get; set; }
        public DateTime ToBusinessDay { get; set; }
        public decimal TotalGrossAmount { get; set; }
        public decimal TotalNetAmount { get; set; }
        public decimal TotalPendingAmount { get; set; }
        public decimal TotalPrepaidAmount { get; set; }
        public decimal TotalSurchargeAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
    }

    /// <summary>
    /// Rows pair a UserName with a product id and name. Quantity is a decimal, so a fractional
    /// quantity such as 1.5 travels unchanged.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DiscountsByUserAndProductDTO
    {
        public string UserName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal DiscountAmount { get; set; }
    }

    /// <summary>
    /// Discounts sorts between Cif and FiscalName, giving BusinessName 1, Cif 2, Discounts 3,
    /// FiscalName 4, From 5, To 6.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DiscountsByUserAndProductReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public DiscountsByUserAndProductDTO[] Discounts { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DiscountsByUserAndTypeDTO
    {
        /// <summary>
        /// Rows give a count of discounts by user and discount name in NumberOfDiscounts, with
        /// their value in DiscountAmount.
        /// </summary>
        public string UserName { get; set; }
        public string DiscountName { get; set; }
        public int NumberOfDiscounts { get; set; }
        public decimal DiscountAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DiscountsByUserAndTypeReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public DiscountsByUserAndTypeDTO[] Discounts { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// The byte array travels as one protobuf bytes field, so the whole file sits in memory on both
    /// ends, with FileName beside it.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FileContentDTO
    {
        public byte[] Data { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Rows name a business day, POS, Serie and Number, with a gross and a net amount.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GlobalSalesDTO
    {
        public DateTime BusinessDay { get; set; }
        public string PosName { get; set; }
        public string Serie { get; set; }
        public int Number { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    /// <summary>
    /// Besides the rows, carries NumberOfTickets, two totals and a VatSales breakdown. None of
    /// these is derived from Sales here, so keeping them consistent rests on whoever fills the
    /// report.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GlobalSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public int NumberOfTickets { get; set; }
        public GlobalSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
        public decimal TotalGrossAmount { get; set; }
        public decimal TotalNetAmount { get; set; }
        public VatSaleDTO[] VatSales { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvitationsByBusinessDayDTO
    {
        /// <summary>
        /// Rows list invitations by business day, user and product, with a decimal Quantity and an
        /// Amount.
        /// </summary>
        public DateTime BusinessDay { get; set; }
        public string UserName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvitationsByBusinessDayReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public InvitationsByBusinessDayDTO[] Invitations { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoiceByCustomerDTO
    {
        /// <summary>
        /// Invoice row combining customer identity with document identity (BusinessDay, Serie,
        /// Number), plus tax, gross and net amounts.
        /// </summary>
        public int CustomerId { get; set; }
        public string Cif { get; set; }
        public string CustomerName { get; set; }
        public DateTime BusinessDay { get; set; }
        public string Serie { get; set; }
        public int Number { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoicesByCustomerReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public InvoiceByCustomerDTO[] Invoices { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoicesSummaryDTO
    {
        /// <summary>
        /// Counts are split four ways: basic and standard invoices, and basic and standard refunds.
        /// No total count exists, so a reader adds them up; for example, 3 + 1 + 5 + 2 = 11.
        /// </summary>
        public int BasicInvoicesCount { get; set; }
        public int BasicRefundCount { get; set; }
        public string[] Descriptions { get; set; }
        public DateTime FromBusinessDay { get; set; }
        public bool IncludeSummaryTickets { get; set; }
        public int StandardInvoicesCount { get; set; }
        public int StandardRefundCount { get; set; }
        public DateTime ToBusinessDay { get; set; }
        public decimal TotalGrossAmount { get; set; }
        public decimal TotalNetAmount { get; set; }
        public decimal TotalSurchargeAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotInReportDTO
    {
        /// <summary>
        /// PackingDate and ExpirationDate are nullable, so a lot without either date carries null
        /// rather than a placeholder date.
        /// </summary>
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string LotNumber { get; set; }
        public DateTime? PackingDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public decimal Quantity { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LotsReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public LotInReportDTO[] Lots { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MajorGroupSalesDTO
    {
        /// <summary>
        /// Rows per major group, with a decimal Quantity and gross and net amounts.
        /// </summary>
        public string MajorGroupName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MajorGroupSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public MajorGroupSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PaymentMethodSalesDTO
    {
        /// <summary>
        /// Rows per payment method: NumberOfPayments counts payments and Amount holds their value.
        /// Unlike the sales rows, there is no gross and net split.
        /// </summary>
        public string PaymentMethodName { get; set; }
        public int NumberOfPayments { get; set; }
        public decimal Amount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PaymentMethodSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public PaymentMethodSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListSalesDTO
    {
        /// <summary>
        /// Rows per price list, counted in tickets, with gross and net amounts.
        /// </summary>
        public string PriceListName { get; set; }
        public int NumberOfTickets { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public PriceListSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductPurchasesAndSalesDTO
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// Each side is nullable, so a product with sales but no purchases can carry null purchase
        /// fields, which stay distinct from zero.
        /// </summary>
        public decimal? PurchasedQuantity { get; set; }
        public decimal? PurchasedGrossAmount { get; set; }
        public decimal? PurchasedNetAmount { get; set; }
        public decimal? SoldQuantity { get; set; }
        public decimal? SoldGrossAmount { get; set; }
        public decimal? SoldNetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductPurchasesAndSalesReportDTO
    {
        /// <summary>
        /// Besides the rows, carries four totals (gross and net for purchases and sales) and two
        /// balances. These are sent as set, with no formula fixed by this type. Tags put
        /// GrossAmountBalance at 5, PurchasesAndSales at 7 and To at 8.
        /// </summary>
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public decimal GrossAmountBalance { get; set; }
        public decimal NetAmountBalance { get; set; }
        public ProductPurchasesAndSalesDTO[] PurchasesAndSales { get; set; }
        public DateTime To { get; set; }
        public decimal TotalGrossPurchases { get; set; }
        public decimal TotalGrossSales { get; set; }
        public decimal TotalNetPurchases { get; set; }
        public decimal TotalNetSales { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByCategoryDTO
    {
        /// <summary>
        /// The ProductSalesBy rows share one shape: a grouping name, ProductName, a decimal
        /// Quantity and gross and net amounts. Only the grouping field changes: category, customer,
        /// offer, time frame or user.
        /// </summary>
        public string CategoryName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByCategoryReportDTO
    {
        /// <summary>
        /// This and the other ProductSalesBy reports get the same tags: BusinessName 1, Cif 2,
        /// FiscalName 3, From 4, Sales 5, To 6.
        /// </summary>
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesByCategoryDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByCustomerDTO
    {
        public string CustomerName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByCustomerReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesByCustomerDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByOfferDTO
    {
        public string OfferName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByOfferReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesByOfferDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByTimeFrameDTO
    {
        /// <summary>
        /// TimeFrameName is only a label; the frame's bounds live in TimeFrameDTO, which this row
        /// does not reference.
        /// </summary>
        public string TimeFrameName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByTimeFrameReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesByTimeFrameDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByUserDTO
    {
        public string UserName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesByUserReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesByUserDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesDTO
    {
        /// <summary>
        /// Plain product sales rows add ProductId and FamilyName to the name, quantity and amounts.
        /// </summary>
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string FamilyName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductStocksDTO
    {
        /// <summary>
        /// InitialStock and FinalStock are decimals sent as given, per warehouse and product. No
        /// difference field exists, so a reader computes it, for example 12 - 7 = 5.
        /// </summary>
        public string WarehouseName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal InitialStock { get; set; }
        public decimal FinalStock { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductStocksReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ProductStocksDTO[] Stocks { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ScaleSaleItemDTO
    {
        /// <summary>
        /// Scale, Ticket and PLU are strings rather than numeric ids. The row carries Quantity and
        /// UnitPrice but no line amount.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string Scale { get; set; }
        public string Ticket { get; set; }
        public string UserName { get; set; }
        public string PLU { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SupplierPurchasesDTO
    {
        /// <summary>
        /// Each row holds supplier-level figures (GrossPurchases, NetPurchases,
        /// IncomingDeliveryNoteCount) alongside product-level ones (ProductName, Quantity,
        /// GrossAmount).
        /// </summary>
        public decimal GrossPurchases { get; set; }
        public int IncomingDeliveryNoteCount { get; set; }
        public decimal NetPurchases { get; set; }
        public int SupplierId { get; set; }
        public string SupplierName { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal GrossAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SupplierPurchasesReportDTO
    {
        /// <summary>
        /// The three totals sit beside the rows and are sent as set. Tags run from BusinessName 1
        /// to TotalNetPurchases 9, with Purchases at 5.
        /// </summary>
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public SupplierPurchasesDTO[] Purchases { get; set; }
        public DateTime To { get; set; }
        public decimal TotalGrossPurchases { get; set; }
        public int TotalIncomingDeliveryNoteCount { get; set; }
        public decimal TotalNetPurchases { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketsByTimeFrameDTO
    {
        /// <summary>
        /// Ticket counts and amounts per time frame name.
        /// </summary>
        public string TimeFrameName { get; set; }
        public int NumberOfTickets { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketsByTimeFrameReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public TicketsByTimeFrameDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TimeFrameDTO
    {
        /// <summary>
        /// Start and End are full DateTime values; nothing here checks that Start comes before End
        /// or limits them to a time of day.
        /// </summary>
        public DateTime End { get; set; }
        public string Name { get; set; }
        public DateTime Start { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UnpaidScaleSalesReportDTO
    {
        /// <summary>
        /// Reuses ScaleSaleItemDTO rows inside the shared envelope, with Sales at tag 5.
        /// </summary>
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public ScaleSaleItemDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserLoginDTO
    {
        /// <summary>
        /// Login row: apart from Date, every field is a string, giving user, POS and machine.
        /// </summary>
        public DateTime Date { get; set; }
        public string UserName { get; set; }
        public string PosName { get; set; }
        public string MachineName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserLoginsReportDTO
    {
        /// <summary>
        /// Logins sorts after From, so tags are BusinessName 1, Cif 2, FiscalName 3, From 4, Logins
        /// 5, To 6.
        /// </summary>
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public UserLoginDTO[] Logins { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserSalesByTimeFrameDTO
    {
        /// <summary>
        /// Rows pair a time frame name and a user with a ticket count and amounts.
        /// </summary>
        public string TimeFrameName { get; set; }
        public string UserName { get; set; }
        public int NumberOfTickets { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserSalesByTimeFrameReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public UserSalesByTimeFrameDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserSalesDTO
    {
        /// <summary>
        /// Per-user row: NumberOfTickets is an int, and the amounts are decimals.
        /// </summary>
        public string UserName { get; set; }
        public int NumberOfTickets { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserSalesReportDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public DateTime From { get; set; }
        public UserSalesDTO[] Sales { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VatSaleDTO
    {
        /// <summary>
        /// VAT breakdown line used by GlobalSalesReportDTO.VatSales. Rates and amounts sit side by
        /// side, and none is derived from another here.
        /// </summary>
        public decimal VatRate { get; set; }
        public decimal SurchargeRate { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal SurchargeAmount { get; set; }
        public decimal NetAmount { get; set; }
    }
}
