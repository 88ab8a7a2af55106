/*
 * Declares the restaurant-side requests and responses: appointments, images, price lists,
 * customers, invoices, tickets, delivery notes, sales orders, discounts, offers, points of sale,
 * scale configuration, document series and VAT rates. Each class is a protobuf-net contract over
 * AbstractMessage, and its public properties are tagged in alphabetical name order. The wire
 * layout therefore changes whenever a property is renamed, or one is added that sorts before
 * existing ones. Most requests carry keys or filters such as ids, text, dates and training-mode
 * flags. SaveAppointmentRequest instead carries a whole AppointmentForEditionDTO, and the data
 * comes back in the DTOs of the response types.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Sales.Restaurant.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelAppointmentRequest : AbstractMessage
    {
        /// <summary>
        /// Tags: AppointmentId 1, PosId 2, UserId 3. CloseAppointmentRequest has the same names and
        /// therefore the same layout, but the two remain distinct types.
        /// </summary>
        public int AppointmentId { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Has no properties, so the response body is empty beyond the base message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelAppointmentResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseAppointmentRequest : AbstractMessage
    {
        public int AppointmentId { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseAppointmentResponse : AbstractMessage
    {
        /// <summary>
        /// Unlike CancelAppointmentResponse, closing an appointment returns a TicketDTO, which
        /// arrives as null if the sender leaves it unset.
        /// </summary>
        public TicketDTO Ticket { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateAppointmentRequest : AbstractMessage
    {
        /// <summary>
        /// Only the date is sent, and CreateAppointmentResponse returns the appointment as an
        /// AppointmentForEditionDTO.
        /// </summary>
        public DateTime Date { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateAppointmentResponse : AbstractMessage
    {
        public AppointmentForEditionDTO Appointment { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteAppointmentRequest : AbstractMessage
    {
        public int AppointmentId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteAppointmentResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditAppointmentRequest : AbstractMessage
    {
        /// <summary>
        /// Identifies the appointment by Id, whereas CancelAppointmentRequest,
        /// CloseAppointmentRequest and DeleteAppointmentRequest use AppointmentId.
        /// </summary>
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditAppointmentsResponse : AbstractMessage
    {
        public AppointmentForEditionDTO Appointment { get; set; }
    }

    /// <summary>
    /// Carries no properties, as do GetAllPriceListsRequest, GetOffersRequest,
    /// GetOpenedTicketsRequest, GetPointsOfSaleStatusRequest and GetVatsRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllImagesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllImagesResponse : AbstractMessage
    {
        public ImageDTO[] Images { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPriceListsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPriceListsResponse : AbstractMessage
    {
        public PriceListDTO[] PriceLists { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetBuyerCustomerByCardNumberRequest : AbstractMessage
    {
        /// <summary>
        /// The card number is a string, so leading zeros and non-digit characters pass through
        /// unchanged.
        /// </summary>
        public string CardNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetBuyerCustomerByCardNumberResponse : AbstractMessage
    {
        /// <summary>
        /// Tags: Customer 1, CustomerFound 2, Observations 3, ShowObservations 4. CustomerFound
        /// travels separately from Customer, and nothing here ties a true flag to a non-null
        /// Customer.
        /// </summary>
        public BuyerCustomerDTO Customer { get; set; }
        public bool CustomerFound { get; set; }
        public string Observations { get; set; }
        public bool ShowObservations { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentActionDisplayProfileRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentActionDisplayProfileResponse : AbstractMessage
    {
        public CurrentActionDisplayProfileDTO Profile { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomersByTextRequest : AbstractMessage
    {
        /// <summary>
        /// A null criteria string is omitted on the wire and arrives as null.
        /// </summary>
        public string Criteria { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCustomersByTextResponse : AbstractMessage
    {
        /// <summary>
        /// An empty customer list may arrive as null, because an empty array is written as no
        /// elements.
        /// </summary>
        public CustomerInListDTO[] Customers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDefaultPriceListRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDefaultPriceListResponse : AbstractMessage
    {
        public PriceListDTO PriceList { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetImageRequest : AbstractMessage
    {
        /// <summary>
        /// Images are keyed by Guid, while invoices, tickets and appointments in these messages use
        /// int ids.
        /// </summary>
        public Guid ImageId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetImageResponse : AbstractMessage
    {
        public ImageDTO Image { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceByIdRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceByIdResponse : AbstractMessage
    {
        /// <summary>
        /// InvoiceDTO is returned by both GetInvoiceByIdResponse and
        /// GetInvoiceBySerialNumberResponse, so both lookups share one invoice shape.
        /// </summary>
        public InvoiceDTO Invoice { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceBySerialNumberRequest : AbstractMessage
    {
        /// <summary>
        /// An invoice is looked up by the triple of InvoiceProfile, Serie and Number, with tags
        /// InvoiceProfile 1, Number 2, Serie 3.
        /// </summary>
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int Number { get; set; }
        public string Serie { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceBySerialNumberResponse : AbstractMessage
    {
        public InvoiceDTO Invoice { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetMonthlyAppointmentsRequest : AbstractMessage
    {
        /// <summary>
        /// The three dates travel independently, and nothing in the contract requires From to
        /// precede To or CurrentDate to fall between them.
        /// </summary>
        public DateTime CurrentDate { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetMonthlyAppointmentsResponse : AbstractMessage
    {
        /// <summary>
        /// The calendar pairs BusyDays with CurrentAppointments in one MonthlyAppointmentsDTO.
        /// </summary>
        public MonthlyAppointmentsDTO Calendar { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetNamedDiscountsByUserRequest : AbstractMessage
    {
        /// <summary>
        /// Tags: Type 1, UserId 2. The NamedDiscountType enum is sent as its number.
        /// </summary>
        public CALVILIO.POS.Common.Restaurant.NamedDiscountType Type { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetNamedDiscountsByUserResponse : AbstractMessage
    {
        public NamedDiscountDTO[] Discounts { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOffersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOffersResponse : AbstractMessage
    {
        public OfferInListDTO[] Offers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenedTicketsByUserRequest : AbstractMessage
    {
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenedTicketsByUserResponse : AbstractMessage
    {
        public TicketSummaryDTO[] Tickets { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenedTicketsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenedTicketsResponse : AbstractMessage
    {
        public CALVILIO.POS.Bus.Sales.Restaurant.DTOs.TicketSummaryDTO[] Tickets { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingDeliveryNoteByIdRequest : AbstractMessage
    {
        public int DeliveryNoteId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingDeliveryNoteByIdResponse : AbstractMessage
    {
        /// <summary>
        /// A lookup by DeliveryNoteId returns a single DeliveryNoteDTO, while the text search in
        /// GetPendingDeliveryNotesByTextResponse returns an array of the same type.
        /// </summary>
        public DeliveryNoteDTO DeliveryNote { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingDeliveryNotesByTextRequest : AbstractMessage
    {
        /// <summary>
        /// IsTrainingMode travels with the search text, and GetSeriesRequest and
        /// SearchSalesOrdersRequest carry the same flag.
        /// </summary>
        public bool IsTrainingMode { get; set; }
        public string Text { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingDeliveryNotesByTextResponse : AbstractMessage
    {
        public DeliveryNoteDTO[] DeliveryNotes { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingSalesOrderByIdRequest : AbstractMessage
    {
        public int OrderId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingSalesOrderByIdResponse : AbstractMessage
    {
        /// <summary>
        /// PendingSalesOrderDTO declares no properties, so the returned order carries no fields of
        /// its own.
        /// </summary>
        public CALVILIO.POS.Bus.Sales.Restaurant.DTOs.PendingSalesOrderDTO Order { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPointsOfSaleStatusRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPointsOfSaleStatusResponse : AbstractMessage
    {
        /// <summary>
        /// Returns one PointOfSaleStatusDTO per point of sale, with its amount, open date and
        /// closed flag, and the request takes no filter.
        /// </summary>
        public PointOfSaleStatusDTO[] PointsOfSale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPosDefaultProductGroupRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPosDefaultProductGroupResponse : AbstractMessage
    {
        /// <summary>
        /// Tags: DefaultProductGroup 1, HasDefaultProductGroup 2. Nothing here forces the group to
        /// be null when the flag is false.
        /// </summary>
        public ProductGroupForSaleDTO DefaultProductGroup { get; set; }
        public bool HasDefaultProductGroup { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRecentSalesByCustomerRequest : AbstractMessage
    {
        public int CustomerId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRecentSalesByCustomerResponse : AbstractMessage
    {
        /// <summary>
        /// RecentSaleDTO has no properties, so each array entry is an empty message, and an empty
        /// array may arrive as null.
        /// </summary>
        public RecentSaleDTO[] RecentSales { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetScaleConfigRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetScaleConfigResponse : AbstractMessage
    {
        public ScaleConfigurationDTO Config { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSeriesRequest : AbstractMessage
    {
        public bool IsTrainingMode { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSeriesResponse : AbstractMessage
    {
        /// <summary>
        /// Each SerieDTO gives a document type, a series name and a last number.
        /// </summary>
        public CALVILIO.POS.Bus.Sales.Restaurant.DTOs.SerieDTO[] Series { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketBySerialNumberRequest : AbstractMessage
    {
        /// <summary>
        /// Mirrors GetInvoiceBySerialNumberRequest but names its fields SerieName and TicketNumber,
        /// which gives tags InvoiceProfile 1, SerieName 2, TicketNumber 3.
        /// </summary>
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public string SerieName { get; set; }
        public int TicketNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketBySerialNumberResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetVatsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetVatsResponse : AbstractMessage
    {
        public VatDTO[] Vats { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HasAlreadyBeenRefundedRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class HasAlreadyBeenRefundedResponse : AbstractMessage
    {
        /// <summary>
        /// A single flag, so an unset response reads as false, the same as one explicitly set to
        /// false.
        /// </summary>
        public bool HasBeenRefunded { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveAppointmentRequest : AbstractMessage
    {
        /// <summary>
        /// Sends the whole AppointmentForEditionDTO, including its customer and status array,
        /// together with PosId and UserId. Tags are Appointment 1, PosId 2, UserId 3.
        /// </summary>
        public AppointmentForEditionDTO Appointment { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveAppointmentResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchSalesOrdersRequest : AbstractMessage
    {
        public bool IsTrainingMode { get; set; }
        /// <summary>
        /// Tags: IsTrainingMode 1, SearchText 2. Matching orders come back as PendingSalesOrderDTO
        /// entries, which declare no properties.
        /// </summary>
        public string SearchText { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchSalesOrdersResponse : AbstractMessage
    {
        public PendingSalesOrderDTO[] Orders { get; set; }
    }
}
