/*
 * Request and response messages for ticket and sales-document operations, each deriving from
 * AbstractMessage and serialized with protobuf-net. CreateTicketForPosRequest starts a ticket and
 * its response returns a TicketDTO. Later requests point at a ticket by TicketId and, for line
 * edits, also by TicketLineId. Closing requests such as CloseTicket, CreateDeliveryNote,
 * CreateSalesOrder, CloseSalesOrder, the invoice conversions and the refunds answer with a
 * SaleDTO, while the reopen requests answer with a TicketDTO. Many responses declare no members
 * and carry only what AbstractMessage holds.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;

namespace CALVILIO.POS.Bus.Sales.Tickets.Messages
{
    /// <summary>
    /// Targets an existing delivery note by DeliveryNoteId. PrepayAmount travels beside the
    /// Payments array as a separate decimal, and this type does not tie the two together.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddDeliveryNotePaymentsRequest : AbstractMessage
    {
        public int DeliveryNoteId { get; set; }
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public decimal PrepayAmount { get; set; }
    }

    /// <summary>
    /// Built from the ticket named by TicketId. Field numbers follow name order: IsTrainingMode is
    /// 1, Notes 2, Payments 3, PosId 4, PrepayAmount 5, TicketId 6 and UserId 7.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateDeliveryNoteRequest : AbstractMessage
    {
        public bool IsTrainingMode { get; set; }
        public string Notes { get; set; }
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public decimal PrepayAmount { get; set; }
        public int TicketId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateDeliveryNoteResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddDeliveryNotePaymentsResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddSalesOrderPaymentsRequest : AbstractMessage
    {
        public int OrderId { get; set; }
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public decimal PrepayAmount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddSalesOrderPaymentsResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// LotId is nullable here, so an add may name no lot; a null value is left off the wire and
    /// arrives as null. Tags by name are LotId 1, PosId 2, PriceListId 3, Product 4, Quantity 5,
    /// SerialNumbers 6, TicketId 7 and UserId 8.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddTicketLineRequest : AbstractMessage
    {
        public int? LotId { get; set; }
        public int PosId { get; set; }
        public int PriceListId { get; set; }
        public CALVILIO.POS.Bus.Sales.Catalogue.DTOs.SoldProductDTO Product { get; set; }
        public decimal Quantity { get; set; }
        public string[] SerialNumbers { get; set; }
        public int TicketId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Returns the whole updated TicketDTO alongside LowStockWarnings, so the caller gets the new
    /// ticket state in the same reply.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddTicketLineResponse : AbstractMessage
    {
        public LowStockWarningDTO[] LowStockWarnings { get; set; }
        public TicketDTO Ticket { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddTicketPaymentsRequest : AbstractMessage
    {
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public decimal PrepayAmount { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddTicketPaymentsResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// Reuses CreateInvoiceParamsDTO for the new payments, POS, user, invoice type and training
    /// flag, and names the existing invoice by InvoiceId.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangeInvoicePaymentRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public CreateInvoiceParamsDTO Params { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangeInvoicePaymentResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangePriceListRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int PriceListId { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangePriceListResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Unlike most requests here, every input sits inside the Params object rather than on the
    /// request itself.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseSalesOrderRequest : AbstractMessage
    {
        public CloseSalesOrderParamsDTO Params { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseSalesOrderResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// Only the ticket id sits on the request, and all other inputs come from Params. The same
    /// parameter type also serves RefundTicketRequest, RefundInvoiceRequest,
    /// ChangeInvoicePaymentRequest and CreateInvoiceFromDeliveryNotesRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseTicketRequest : AbstractMessage
    {
        public CreateInvoiceParamsDTO Params { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseTicketResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// Sends the basic invoice's id with a full BuyerCustomerDTO, so the buyer's fiscal names, Cif
    /// and address travel in the one message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ConvertToStandardInvoiceRequest : AbstractMessage
    {
        public int BasicInvoiceId { get; set; }
        public BuyerCustomerDTO Customer { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ConvertToStandardInvoiceResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// Names several delivery notes by id in one request; an empty DeliveryNoteIds may arrive as
    /// null after serialization.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateInvoiceFromDeliveryNotesRequest : AbstractMessage
    {
        public int[] DeliveryNoteIds { get; set; }
        public CreateInvoiceParamsDTO Params { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateInvoiceFromDeliveryNotesResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    /// <summary>
    /// Names the ticket and gives a free-text Reason; the matching response declares no members.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateLossRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public string Reason { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateLossResponse : AbstractMessage
    {
    }

    /// <summary>
    /// The largest request here: besides the ticket and payments it carries an order Date, a
    /// separate DeliveryDate, a delivery AddressDTO and an explicit SerialNumberDTO. Both dates are
    /// non-nullable DateTime, so an unset one arrives as DateTime.MinValue rather than null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSalesOrderRequest : AbstractMessage
    {
        public DateTime Date { get; set; }
        public AddressDTO Delivery { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string InvoiceType { get; set; }
        public bool IsTrainingMode { get; set; }
        public string Notes { get; set; }
        public PaymentDTO[] Payments { get; set; }
        public int PosId { get; set; }
        public decimal PrepayAmount { get; set; }
        public SerialNumberDTO SerialNumber { get; set; }
        public int TicketId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSalesOrderResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateTicketForPosRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateTicketForPosResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    /// <summary>
    /// Carries a single cut-off business day; its response type, DeleteCashActivityResponse, is
    /// declared in the DTOs namespace.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCashActivityRequest : AbstractMessage
    {
        public DateTime BeforeBusinessDay { get; set; }
    }

    /// <summary>
    /// Takes only a TicketId; the response's SalesOrderDraftDTO holds a delivery date, notes and a
    /// serial number.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrderDraftRequest : AbstractMessage
    {
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrderDraftResponse : AbstractMessage
    {
        public SalesOrderDraftDTO Draft { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketByIdRequest : AbstractMessage
    {
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketByIdResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    /// <summary>
    /// Has the same shape as the serial-number query below: a TicketId goes in and TicketLineDTO
    /// lines come out, and an empty result may arrive as null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketLinesThatRequireLotNumberRequest : AbstractMessage
    {
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketLinesThatRequireLotNumberResponse : AbstractMessage
    {
        public TicketLineDTO[] Lines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketLinesThatRequireSerialNumberRequest : AbstractMessage
    {
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketLinesThatRequireSerialNumberResponse : AbstractMessage
    {
        public TicketLineDTO[] Lines { get; set; }
    }

    /// <summary>
    /// Points at one line by the TicketId plus TicketLineId pair, which every line-level request in
    /// this file carries.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InviteTicketLineRequest : AbstractMessage
    {
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InviteTicketLineResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RefundInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public CreateInvoiceParamsDTO Params { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RefundInvoiceResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RefundTicketRequest : AbstractMessage
    {
        public CreateInvoiceParamsDTO Params { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RefundTicketResponse : AbstractMessage
    {
        public SaleDTO Sale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReleaseTicketRequest : AbstractMessage
    {
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReleaseTicketResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Shares its exact shape with RemoveTicketLineRequest, so only the message type tells a
    /// receiver which removal was asked for.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RemovePrintedTicketLineRequest : AbstractMessage
    {
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RemovePrintedTicketLineResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RemoveTicketLineRequest : AbstractMessage
    {
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RemoveTicketLineResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Answers with a TicketDTO rather than a SaleDTO, the same shape CreateTicketForPosResponse
    /// returns for a new ticket.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenDeliveryNoteRequest : AbstractMessage
    {
        public int DeliveryNoteId { get; set; }
        public bool IsTrainingMode { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenDeliveryNoteResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public bool IsTrainingMode { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenInvoiceResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    /// <summary>
    /// Sends the whole BuyerCustomerDTO rather than just its Id, so address, discount rate and
    /// surcharge flag reach the receiver together.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetBuyerCustomerRequest : AbstractMessage
    {
        public BuyerCustomerDTO Customer { get; set; }
        public int PosId { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetBuyerCustomerResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sets the ticket's cash discount and percentage in one message. Both are plain decimals with
    /// no range check in this type, and an omitted value deserializes to zero.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketDiscountsRequest : AbstractMessage
    {
        public decimal CashDiscount { get; set; }
        public decimal DiscountPercentage { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketDiscountsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sets only the cash amount for one line; SetTicketLineDiscountsRequest sets both kinds at
    /// once.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineCashDiscountRequest : AbstractMessage
    {
        public decimal Discount { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineCashDiscountResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Changes the UserId tied to one line, the same field AddTicketLineRequest sets when the line
    /// is added.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineCreatorRequest : AbstractMessage
    {
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineCreatorResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineDiscountPercentageRequest : AbstractMessage
    {
        public decimal Percentage { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineDiscountPercentageResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineDiscountsRequest : AbstractMessage
    {
        public decimal CashDiscount { get; set; }
        public decimal DiscountPercentage { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineDiscountsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// LotId is a plain int here, so each call carries a lot value, unlike the nullable LotId on
    /// AddTicketLineRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineLotNumberRequest : AbstractMessage
    {
        public int LotId { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineLotNumberResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Refers to a discount by DiscountId instead of sending amounts; SetTicketNamedDiscountRequest
    /// does the same for the whole ticket.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineNamedDiscountRequest : AbstractMessage
    {
        public int DiscountId { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineNamedDiscountResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLinePriceRequest : AbstractMessage
    {
        public decimal Price { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLinePriceResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Quantity is a decimal, so fractional amounts such as 0.5 can be sent, and nothing in this
    /// type rejects zero or negative values.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineQuantityRequest : AbstractMessage
    {
        public decimal Quantity { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineQuantityResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends the line's serial numbers as a string array; an empty array may come through as null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineSerialNumbersRequest : AbstractMessage
    {
        public string[] SerialNumbers { get; set; }
        public int TicketId { get; set; }
        public int TicketLineId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketLineSerialNumbersResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketNamedDiscountRequest : AbstractMessage
    {
        public int DiscountId { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketNamedDiscountResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends a full OfferInListDTO array for the ticket, the same element type TicketDTO.Offers
    /// holds.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketOffersRequest : AbstractMessage
    {
        public OfferInListDTO[] Offers { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTicketOffersResponse : AbstractMessage
    {
    }
}
