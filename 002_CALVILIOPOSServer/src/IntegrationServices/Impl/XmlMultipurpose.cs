/*
 * Plain data holders for the documents read from XML: sales orders, delivery notes and invoices,
 * with their tickets, lines, payments, customers and references. XTicket is the shared core,
 * embedded in XSalesOrder, XDeliveryNote and each XInvoiceItem. It nests the user, POS, price
 * list, discounts, lines and payments. The classes hold no logic, only properties.
 */
using System;
using CALVILIO.POS.Common.Enum.Pos.Xml;
using CALVILIO.POS.Common.Extensions;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using log4net;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    /// <summary>
    /// Classes to hold specific XML document objects, note the X preffix that denotes xml.
    /// This allows to test without having to access any data sources
    /// </summary>
    public class XPayment
    {
        public int PosId { get; set; }
        public int MethodId { get; set; }
        public string MethodName { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal ChangeAmount { get; set; }
        public string ExtraInformation { get; set; }
        public DateTime Date { get; set; }
        public bool IsPrepayment { get; set; }
    }
    /// <summary>
    /// Reached from XTicket and XInvoice only through XOptional members, never as a plain property.
    /// </summary>
    public class XCustomer
    {
        public int Id { get; set; }
        public string FiscalName { get; set; }
        public string Cif { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string ZipCode { get; set; }
        public bool ApplySurcharge { get; set; }
    }
    public class XUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
    public class XPos
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
    public class XPriceList
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// Discounts for the whole ticket. Each XTicketLine also carries its own DiscountRate and
    /// CashDiscount next to these.
    /// </summary>
    public class XDiscounts
    {
        public decimal DiscountRate { get; set; }
        public decimal CashDiscount { get; set; }
    }
    /// <summary>
    /// Each line keeps both ids and display names for product, size and colour, together with VAT
    /// and surcharge rates.
    /// </summary>
    public class XTicketLine
    {
        public int Index { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int UserId { get; set; }
        public decimal Quantity { get; set; }
        public decimal ProductPrice { get; set; }
        public decimal UnitPrice { get; set; }
        public int VatId { get; set; }
        public decimal VatRate { get; set; }
        public decimal SurchageRate { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal CashDiscount { get; set; }
        /// <summary>
        /// Size and colour ids and names are four separate XOptional members rather than one
        /// wrapper per attribute.
        /// </summary>
        public XOptional<int> SizeId { get; set; }
        public XOptional<int> ColorId { get; set; }
        public XOptional<string> SizeName { get; set; }
        public XOptional<string> ColorName { get; set; }
        /// <summary>
        /// The offer id uses a plain nullable int, unlike the XOptional wrappers above.
        /// </summary>
        public int? OfferId { get; set; }
        public string OfferCode { get; set; }
        public string[] SerialNumbers { get; set; }
        public decimal? UnitCostPrice { get; set; }
    }
    /// <summary>
    /// Shared by XSalesOrder, XDeliveryNote and XInvoiceItem. Its Date is the sort key when
    /// delivery notes are imported.
    /// </summary>
    public class XTicket
    {
        public string DocumentReference { get; set; }
        public DateTime BusinessDay { get; set; }
        public DateTime Date { get; set; }
        public XUser User { get; set; }
        public XPos Pos { get; set; }
        public XPriceList PriceList { get; set; }
        public XOptional<XCustomer> Customer { get; set; }
        public XDiscounts Discounts { get; set; }
        public XTicketLine[] Lines { get; set; }
        public XPayment[] Payments { get; set; }
        public XOptional<XTicketOffer[]> Offers { get; set; }
        /// <summary>
        /// Whether VAT is included is stored per ticket here, and again on XInvoice.
        /// </summary>
        public bool VatIncluded { get; set; }
        public XOptional<XRelatedSalesOrder> RelatedSalesOrder { get; set; }
    }
    public class XTicketOffer
    {
        public int Id { get; set; }
    }
    /// <summary>
    /// Points at a sales order by the same Serie and Number pair that XSalesOrder holds.
    /// </summary>
    public class XRelatedSalesOrder
    {
        public string Serie { get; set; }
        public int Number { get; set; }
    }
    public class XSalesOrder
    {
        public string Serie { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// The delivery date is the only member here typed XOptionalNullable.
        /// </summary>
        public XOptionalNullable<DateTime> DeliveryDate { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public XTicket Ticket { get; set; }
    }
    /// <summary>
    /// Built by XmlDeliveryNoteImporter.GetItem, which also joins Serie and Number as
    /// "Serie-Number" for the ticket reference. When the notes are saved, Serie must match exactly
    /// one series name.
    /// </summary>
    public class XDeliveryNote
    {
        public string Serie { get; set; }
        public int Number { get; set; }
        public string Status { get; set; }
        public XTicket Ticket { get; set; }
        public string Notes { get; set; }
    }
    /// <summary>
    /// An invoice item wraps a full ticket plus a ContentType. Its own Serie and Number are
    /// XOptional, unlike the plain ones on XInvoice.
    /// </summary>
    public class XInvoiceItem
    {
        public string ContentType { get; set; }
        public XOptional<string> Serie { get; set; }
        public XOptional<int> Number { get; set; }
        public XTicket Ticket { get; set; }
    }
    public class XRelatedInvoice
    {
        public string Serie { get; set; }
        public int Number { get; set; }
    }
    /// <summary>
    /// The invoice keeps its own user, POS, payments and customer at invoice level, besides those
    /// inside each item's ticket.
    /// </summary>
    public class XInvoice
    {
        public string Serie { get; set; }
        public int Number { get; set; }
        public bool VatIncluded { get; set; }
        public DateTime BusinessDay { get; set; }
        public DateTime Date { get; set; }
        public int PrintCount { get; set; }
        public XUser User { get; set; }
        public XPos Pos { get; set; }
        public XPayment[] Payments { get; set; }
        public XInvoiceItem[] Items { get; set; }
        public XOptional<XCustomer> Customer { get; set; }
        /// <summary>
        /// Refers to another invoice by series and number, through the same XOptional wrapper used
        /// for Customer.
        /// </summary>
        public XOptional<XRelatedInvoice> RelatedInvoice { get; set; }
    }
}
