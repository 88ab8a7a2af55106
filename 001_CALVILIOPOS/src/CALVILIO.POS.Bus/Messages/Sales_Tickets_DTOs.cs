/*
 * Plain data shapes for the ticket side of the bus, serialized with protobuf-net. None of them
 * hold logic, so every amount, flag and total is whatever the sender filled in. TicketDTO is the
 * open sale: it holds its TicketLineDTO lines, its DocumentPaymentDTO entries, its offers and a
 * buyer (BuyerCustomerDTO with an AddressDTO). CreateInvoiceParamsDTO and CloseSalesOrderParamsDTO
 * carry PaymentDTO arrays into the closing requests, and SaleDTO and InvoiceDTO describe the
 * resulting document through a SerialNumberDTO. ImplicitFields.AllPublic numbers public members by
 * name in alphabetical order, so adding or renaming a property shifts other members' field numbers
 * and breaks peers built from the older shape.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Sales.Tickets.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddressDTO
    {
        public string City { get; set; }
        public string Region { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BuyerCustomerDTO
    {
        public AddressDTO Address { get; set; }
        public bool ApplySurcharge { get; set; }
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public decimal DiscountRate { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// Wire field numbers follow name order, not declaration order: InvoiceType is 1,
    /// IsTrainingMode 2, OrderId 3, Payments 4, PosId 5 and UserId 6.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseSalesOrderParamsDTO
    {
        public int OrderId { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
        public string InvoiceType { get; set; }
        public bool IsTrainingMode { get; set; }
        /// <summary>
        /// An empty array writes no elements, so a receiver may get null back; treat null and empty
        /// alike.
        /// </summary>
        public PaymentDTO[] Payments { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateInvoiceParamsDTO
    {
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
        public string InvoiceType { get; set; }
        public bool IsTrainingMode { get; set; }
    }

    /// <summary>
    /// Declares no members of its own and carries only what AbstractMessage defines; its request,
    /// DeleteCashActivityRequest, lives in the Messages namespace instead.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCashActivityResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DocumentPaymentDTO
    {
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
        public string ExtraInformation { get; set; }
        public string Method { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoiceDTO
    {
        public DateTime BusinessDay { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceContentType ContentType { get; set; }
        public BuyerCustomerDTO Customer { get; set; }
        public int Id { get; set; }
        public bool IsRefund { get; set; }
        public decimal LastPaymentsAmount { get; set; }
        public decimal NetAmount { get; set; }
        public SerialNumberDTO SerialNumber { get; set; }
        public CALVILIO.POS.Common.Documents.DocumentType Type { get; set; }
    }

    /// <summary>
    /// Implementing IPayment lets these instances go wherever that interface is expected. Amount,
    /// PaidAmount and ChangeAmount are stored separately, and nothing in this type checks that they
    /// agree.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PaymentDTO : CALVILIO.POS.Common.Ordering.IPayment
    {
        public bool AllowExtraInformation { get; set; }
        public bool AllowOverPaid { get; set; }
        public decimal Amount { get; set; }
        public bool GiveChange { get; set; }
        public bool IsCash { get; set; }
        public bool IsRefundVoucher { get; set; }
        public bool IsValidForRefund { get; set; }
        public int MethodId { get; set; }
        public string MethodName { get; set; }
        public string ExtraInformation { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal ChangeAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaleDTO
    {
        public decimal ChangeAmount { get; set; }
        public int DocumentId { get; set; }
        public decimal NetAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public SerialNumberDTO SerialNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SalesOrderDraftDTO
    {
        public DateTime DeliveryDate { get; set; }
        public string Notes { get; set; }
        public SerialNumberDTO SerialNumber { get; set; }
    }

    /// <summary>
    /// Identifies a document by series name plus a number; SaleDTO, InvoiceDTO and
    /// SalesOrderDraftDTO all reuse this shape.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerialNumberDTO
    {
        public int Number { get; set; }
        public string SerieName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketDTO
    {
        public DateTime BusinessDay { get; set; }
        public decimal CashDiscount { get; set; }
        public BuyerCustomerDTO Customer { get; set; }
        public decimal DiscountPercentage { get; set; }
        public decimal DiscountPercentageInCash { get; set; }
        public decimal DiscountRate { get; set; }
        public DocumentPaymentDTO[] DocumentPayments { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// IsEmpty is a stored flag, not derived from Lines, so it reflects what the sender set and
        /// is not recomputed after deserialization.
        /// </summary>
        public bool IsEmpty { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsInUse { get; set; }
        public TicketLineDTO[] Lines { get; set; }
        public decimal NetAmount { get; set; }
        public OfferInListDTO[] Offers { get; set; }
        /// <summary>
        /// PendingAmount, PrepaidAmount and TotalAmount arrive as already computed decimals; no
        /// arithmetic links them in this type.
        /// </summary>
        public decimal PendingAmount { get; set; }
        public decimal PrepaidAmount { get; set; }
        public PriceListDTO PriceList { get; set; }
        public decimal SurchargeAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public bool VatIncluded { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketLineDTO
    {
        public string AppliedOfferOrDiscountCode { get; set; }
        public decimal CashDiscount { get; set; }
        public decimal CashDiscountRate { get; set; }
        /// <summary>
        /// The line's discount and total fields are stored values like the ticket's; changing
        /// Quantity or UnitPrice here does not update TotalAmount.
        /// </summary>
        public decimal DiscountPercentage { get; set; }
        public decimal DiscountPercentageInCash { get; set; }
        public decimal DiscountRate { get; set; }
        public bool HasBeenPrinted { get; set; }
        public bool HasCashDiscount { get; set; }
        public bool HasDiscountPercentage { get; set; }
        public int Id { get; set; }
        public SoldProductDTO Product { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// One string per serial number; as with the other arrays, an empty set may arrive as null.
        /// </summary>
        public string[] SerialNumbers { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal UnitPrice { get; set; }
        public int UserId { get; set; }
    }
}
