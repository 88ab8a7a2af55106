/*
 * Declares the protobuf-net request and response messages that the POS bus uses for reporting:
 * report queries, plain-text previews of balances and close-outs, print commands, and reading or
 * replacing time frames. Each operation is a pair whose names differ only in the Request or
 * Response suffix. Most report requests filter by a From/To date range, and many also filter by
 * point-of-sale group ids and an invoice profile; each reply wraps a single report DTO. Every
 * class derives from AbstractMessage and is marked ImplicitFields.AllPublic. With that setting,
 * protobuf-net numbers the public properties in alphabetical order of their names, so a property's
 * name fixes its wire tag.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Reporting.Messages
{
    /// <summary>
    /// ImplicitFields.AllPublic numbers the public properties alphabetically, starting at tag 1.
    /// Here InvoiceIds is tag 1. In every class below, adding, removing or renaming a property can
    /// shift the tags of the properties that sort after it. A sender and receiver built from
    /// different versions would then read each other's fields under the wrong names.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GenerateControlRollRequest : AbstractMessage
    {
        /// <summary>
        /// Protobuf writes nothing for either a null or an empty array, so a receiver cannot tell
        /// the two apart. An empty InvoiceIds array sent by the caller may arrive as null.
        /// </summary>
        public int[] InvoiceIds { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GenerateControlRollResponse : AbstractMessage
    {
        /// <summary>
        /// Opaque byte payload that the serializer carries unchanged. Its content and format are
        /// decided by whatever code fills it, not by this message.
        /// </summary>
        public byte[] Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCashTransactionsReportRequest : AbstractMessage
    {
        /// <summary>
        /// From sorts first and takes tag 1, PosGroupsIds takes tag 2 and To takes tag 3. The date
        /// range is passed through as given; nothing in this class checks that From is not later
        /// than To.
        /// </summary>
        public DateTime From { get; set; }
        /// <summary>
        /// Like any repeated field, a null array and an empty array look the same on the wire.
        /// Handlers reading this property should therefore expect null when no groups were sent.
        /// </summary>
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCashTransactionsReportResponse : AbstractMessage
    {
        public CashTransactionsReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomerPurchasesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        /// <summary>
        /// Adding InvoiceProfile changes the numbering compared with the three-property requests.
        /// Worked: From is 1, InvoiceProfile is 2, PosGroupsIds is 3 and To is 4. The same field
        /// name can therefore have a different tag in different message types.
        /// </summary>
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomerPurchasesReportResponse : AbstractMessage
    {
        public CustomerPurchasesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomerSalesByProductReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomerSalesByProductReportResponse : AbstractMessage
    {
        /// <summary>
        /// The reply type is ProductSalesByCustomerReportDTO, whose word order differs from the
        /// request's CustomerSalesByProduct name. Use this type as written when building or reading
        /// the reply.
        /// </summary>
        public ProductSalesByCustomerReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDailyFiscalSummaryReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDailyFiscalSummaryReportResponse : AbstractMessage
    {
        public DailyFiscalSummaryReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDiscountsByUserAndProductReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDiscountsByUserAndProductReportResponse : AbstractMessage
    {
        public DiscountsByUserAndProductReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDiscountsByUserAndTypeReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDiscountsByUserAndTypeReportResponse : AbstractMessage
    {
        public DiscountsByUserAndTypeReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGlobalSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetGlobalSalesReportResponse : AbstractMessage
    {
        public GlobalSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvitationsByBusinessDayReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvitationsByBusinessDayReportResponse : AbstractMessage
    {
        public InvitationsByBusinessDayReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicesByCustomerReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicesByCustomerReportResponse : AbstractMessage
    {
        public InvoicesByCustomerReportDTO Report { get; set; }
    }

    /// <summary>
    /// These requests have only a date range: From is tag 1 and To is tag 2. There are no group or
    /// profile filters.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLotsByExpirationDateReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLotsByExpirationDateReportResponse : AbstractMessage
    {
        /// <summary>
        /// GetLotsInStockReportResponse also uses LotsReportDTO. Both lot reports therefore share a
        /// single report shape.
        /// </summary>
        public LotsReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLotsInStockReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLotsInStockReportResponse : AbstractMessage
    {
        public LotsReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetMajorGroupSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetMajorGroupSalesReportResponse : AbstractMessage
    {
        public MajorGroupSalesReportDTO Report { get; set; }
    }

    /// <summary>
    /// A preview request identifies a point of sale and a user by integer ids. A zero id is a
    /// default value, so it is omitted on the wire and read back as zero.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPartialBalanceReportPreviewRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPartialBalanceReportPreviewResponse : AbstractMessage
    {
        /// <summary>
        /// The preview is returned as one string rather than a structured DTO. The receiver gets
        /// text and has no fields to inspect.
        /// </summary>
        public string Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPaymentMethodSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPaymentMethodSalesReportResponse : AbstractMessage
    {
        public PaymentMethodSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPriceListSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPriceListSalesReportResponse : AbstractMessage
    {
        public PriceListSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductPurchasesAndSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductPurchasesAndSalesReportResponse : AbstractMessage
    {
        public ProductPurchasesAndSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByCategoryReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByCategoryReportResponse : AbstractMessage
    {
        public ProductSalesByCategoryReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByOfferReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByOfferReportResponse : AbstractMessage
    {
        public ProductSalesByOfferReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByTimeFrameReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByTimeFrameReportResponse : AbstractMessage
    {
        public ProductSalesByTimeFrameReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByUserReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesByUserReportResponse : AbstractMessage
    {
        public ProductSalesByUserReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductSalesReportResponse : AbstractMessage
    {
        public ProductSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductStocksReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductStocksReportResponse : AbstractMessage
    {
        public ProductStocksReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSupplierPurchasesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSupplierPurchasesReportResponse : AbstractMessage
    {
        public SupplierPurchasesReportDTO Report { get; set; }
    }

    /// <summary>
    /// Unlike the balance previews, this request carries only UserId, which takes tag 1. There is
    /// no PosId.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSystemCloseOutReportPreviewRequest : AbstractMessage
    {
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSystemCloseOutReportPreviewResponse : AbstractMessage
    {
        public string Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSystemCloseOutsRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSystemCloseOutsResponse : AbstractMessage
    {
        /// <summary>
        /// Returns an array of close-out records rather than a single report DTO. If no records
        /// were sent, the property may arrive as null.
        /// </summary>
        public SystemCloseOutDTO[] SystemCloseOuts { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketsByTimeFrameReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketsByTimeFrameReportResponse : AbstractMessage
    {
        public TicketsByTimeFrameReportDTO Report { get; set; }
    }

    /// <summary>
    /// Declares no properties of its own. The request is made only by sending this type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTimeFramesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTimeFramesResponse : AbstractMessage
    {
        /// <summary>
        /// The same TimeFrameDTO array type is the payload of SetTimeFramesRequest. Time frames
        /// read with this reply can therefore be edited and sent back without conversion.
        /// </summary>
        public TimeFrameDTO[] TimeFrames { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTotalBalanceReportPreviewRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTotalBalanceReportPreviewResponse : AbstractMessage
    {
        public string Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSessionReportPreviewRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSessionReportPreviewResponse : AbstractMessage
    {
        public string Preview { get; set; }
    }

    /// <summary>
    /// These date properties are named FromCloseDate and ToCloseDate rather than From and To, and
    /// they take tags 1 and 2. Code that treats all range requests as sharing From/To properties
    /// will not find them here.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSessionsRequest : AbstractMessage
    {
        public DateTime FromCloseDate { get; set; }
        public DateTime ToCloseDate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSessionsResponse : AbstractMessage
    {
        /// <summary>
        /// Sessions holds the matched training-session records. A reply with no sessions may arrive
        /// as null rather than as an empty array.
        /// </summary>
        public TrainingSessionDTO[] Sessions { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUnpaidScaleSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUnpaidScaleSalesReportResponse : AbstractMessage
    {
        public UnpaidScaleSalesReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserLoginsReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserLoginsReportResponse : AbstractMessage
    {
        public UserLoginsReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserSalesByTimeFrameReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserSalesByTimeFrameReportResponse : AbstractMessage
    {
        public UserSalesByTimeFrameReportDTO Report { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserSalesReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUserSalesReportResponse : AbstractMessage
    {
        public UserSalesReportDTO Report { get; set; }
    }

    /// <summary>
    /// Alphabetical numbering gives PosId tag 1, Status tag 2 and UserId tag 3. The caller supplies
    /// the status object to print, rather than having it looked up by id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintCashControlStatusRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public CashControlStatusDTO Status { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Declares no properties. A reply of this type carries no result data of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintCashControlStatusResponse : AbstractMessage
    {
    }

    /// <summary>
    /// The numbering is From 1, InvoiceProfile 2, PosGroupsIds 3, PosId 4, PrintTickets 5 and To 6.
    /// PosGroupsIds sorts before PosId because "G" comes before "I". PrintTickets set to false is a
    /// default value, so it is left off the wire and read back as false.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDailyFiscalSummaryReportRequest : AbstractMessage
    {
        public DateTime From { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int[] PosGroupsIds { get; set; }
        public int PosId { get; set; }
        public bool PrintTickets { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDailyFiscalSummaryReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// The caller sends the delivery-note rows and their summary to be printed, rather than ids.
    /// The tags are DeliveryNotes 1, PosId 2 and Summary 3.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDeliveryNotesReportRequest : AbstractMessage
    {
        public DeliveryNoteInListDTO[] DeliveryNotes { get; set; }
        public int PosId { get; set; }
        public DeliveryNotesSummaryDTO Summary { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDeliveryNotesReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Follows the same pattern as the delivery-note print request: Invoices is tag 1, PosId is tag
    /// 2 and Summary is tag 3. The rows and totals are both supplied by the caller.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoicesReportRequest : AbstractMessage
    {
        public InvoiceInListDTO[] Invoices { get; set; }
        public int PosId { get; set; }
        public InvoicesSummaryDTO Summary { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoicesReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Has the same PosId and UserId pair as the partial-balance preview request. The two can be
    /// filled from the same values.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPartialBalanceReportRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPartialBalanceReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// PosCloseOutId sorts before PosId, because "C" comes before "I". PosCloseOutId is therefore
    /// tag 1 and PosId is tag 2.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPosCloseOutRequest : AbstractMessage
    {
        public int PosCloseOutId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPosCloseOutResponse : AbstractMessage
    {
    }

    /// <summary>
    /// This request names a point of sale and a user. PrintSystemCloseOutRequest, by contrast,
    /// selects a stored close-out by its number.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSystemCloseOutReportRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSystemCloseOutReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// PosId is tag 1 and SystemCloseOutNumber is tag 2. The close-out is identified by its number
    /// rather than by a separate id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSystemCloseOutRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int SystemCloseOutNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSystemCloseOutResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTotalBalanceReportRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTotalBalanceReportResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries only PosId, as tag 1, with the same shape as the training-session preview request.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTrainingSessionReportRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    /// <summary>
    /// PosId is tag 1 and SummaryId is tag 2. SummaryId selects which stored session is printed.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTrainingSessionRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int SummaryId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTrainingSessionResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends a complete array of time frames. Whatever the handler does with frames that are absent
    /// from the array is decided outside this message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTimeFramesRequest : AbstractMessage
    {
        /// <summary>
        /// If an empty array is sent, it may arrive as null, because protobuf encodes null and
        /// empty arrays the same way.
        /// </summary>
        public TimeFrameDTO[] TimeFrames { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTimeFramesResponse : AbstractMessage
    {
    }
}
