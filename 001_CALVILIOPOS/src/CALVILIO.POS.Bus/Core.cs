/*
 * Declares the base of the bus protocol: AbstractMessage with its sender, ErrorMessage, class
 * marker attributes, the SenderDTO that describes a sender, and the audit event DTO with its type
 * enum. Types marked ProtoContract with ImplicitFields.AllPublic have their public properties
 * numbered by protobuf-net from the member names. Renaming or adding one therefore changes field
 * numbers that both ends of the bus must agree on.
 */
using System;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;

namespace CALVILIO.POS.Bus.Common.Messages
{
    /// <summary>
    /// Base of every message on the bus. Its subtypes are listed as ProtoIncludes (Registrations.cs),
    /// so a message deserialized as AbstractMessage keeps its runtime type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public abstract partial class AbstractMessage
    {
        /// <summary>
        /// Every message carries its sender. ServerMessageFactory fills the machine type, machine
        /// name, application name and version; the other SenderDTO fields keep their defaults.
        /// </summary>
        public SenderDTO Sender { get; set; }
    }

    /// <summary>
    /// A failed request: the handler's response is replaced by this message (or a subclass).
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public partial class ErrorMessage : AbstractMessage
    {
        /// <summary>
        /// The failure text; PrintError derives from this type and adds no fields.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Attaches a message type to a class. Only classes may carry it, and only once each, since
    /// AllowMultiple is off by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HandlessAttribute : Attribute
    {
        /// <summary>
        /// The type is fixed at construction, because MessageType has no public setter.
        /// </summary>
        public HandlessAttribute(Type messageType)
        {
            MessageType = messageType;
        }

        public Type MessageType { get; private set; }
    }

    /// <summary>
    /// A marker with no data; the only thing it conveys is its presence on a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoCommitAttribute : Attribute
    {
    }

    /// <summary>
    /// Another class marker without data, conveyed only by its presence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HandlerAttribute : Attribute
    {
    }
}

namespace CALVILIO.POS.Bus.Common.DTOs
{
    /// <summary>
    /// Pos is 0 and Server is 1. Both ends exchange the number, so the order of the two values must
    /// not change.
    /// </summary>
    public enum MachineType
    {
        Pos,
        Server
    }

    /// <summary>
    /// Fields a factory leaves unset are not written, so they arrive on the other end as null for
    /// strings and 0 for numbers.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SenderDTO
    {
        public MachineType MachineType { get; set; }
        public string MachineId { get; set; }
        public string MachineName { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }
        public string LanguageCode { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int PosId { get; set; }
        public string PosName { get; set; }
    }
}

namespace CALVILIO.POS.Bus.Common
{
    /// <summary>
    /// Implementers expose an integer entity id and a type name, both read-only through this
    /// interface.
    /// </summary>
    public interface ISortableDTO
    {
        int EntityId { get; }
        string EntityTypeName { get; }
    }
}

namespace CALVILIO.POS.Bus.Security.DTOs
{
    /// <summary>
    /// Values are numbered from 0 in declaration order: ABM_PosGrupoGuardar is 0 and
    /// ABM_PromocionGuardar is 1. AuditEventDTO sends Type as that number. Inserting a value
    /// anywhere but the end, for instance at its alphabetical place, shifts every later number, and
    /// an event carrying the old numbering would then read as a different type.
    /// </summary>
    public enum AuditEventType
    {
        ABM_PosGrupoGuardar,
        ABM_PromocionGuardar,
        ALTAS_FamiliasDeposito,
        ActionDisplayProfileDeleted,
        AppointmentSaved,
        AuditQueryDeleted,
        AuditQuerySaved,
        BusinessDayClosed,
        BusinessDayOpened,
        BusinessDayWithIncidentClosed,
        CASHTRANSACTION_PRINTED,
        COLOR_GROUP_DELETED,
        CONFIGURE_TRAINING,
        CardInvalid,
        CashPaymentMethodsDelete,
        CashPaymentMethodsSave,
        CashdrawerOpened,
        ChangeInvoicePayment,
        ChangePrintMode,
        CloseTicket,
        CustomerDeleted,
        CustomerSaved,
        DELETE_TRAINING_SESSIONS,
        DELETION_USER,
        DELIVERY_NOTE_CANCELLED,
        DataSaved,
        DeleteCashActivity,
        DeleteIncomingDeliveryNote,
        DeleteSupplier,
        DeletedPos,
        DeliveryNoteCancelled,
        DeliveryNotePaymentAdded,
        DeliveryNotePaymentRemoved,
        EMAILING_SAVE,
        EMAILING_START,
        EplLabelDeleted,
        EplLabelSaved,
        ExportedLabelsInCsvFormat,
        FamilyDeleted,
        FamilySaved,
        FixedSerialNumbersStock,
        ForzedDayClosed,
        GenericDelete,
        GenericEdit,
        GenericSave,
        /// <summary>
        /// High, Medium and Low sit among the other values and are numbered by the same declaration
        /// order.
        /// </summary>
        High,
        INPUT_CASH_TRANSACTION_REGISTERED,
        INVOICE_REPRINTED,
        IncomingDeliveryNoteSaved,
        InvalidAmount,
        Inventory,
        InvoiceCreated,
        LINE_ADDED,
        LotDelete,
        Low,
        MajorGroupDelete,
        MajorGroupSave,
        Medium,
        MigrateTicket,
        ModifyTicketLineMakesLineFree,
        ModifyTicketLineQuantity,
        NamedDiscountsDeleted,
        OUTPUT_CASH_TRANSACTION_REGISTERED,
        OfferDeleted,
        PRINT,
        PRODUCT_COST_PRICE_UPDATED,
        PartialBalancePrinted,
        PointOfSalesSave,
        PosAppointmentCancelled,
        PosAppointmentClosed,
        PosAppointmentDeleted,
        PosGoingNegative,
        Pos_ProductDelete,
        PriceListDelete,
        PriceListProductModifyAction,
        PriceListSave,
        PriceListScheduleSaved,
        PrintCashControlStatusReport,
        PrintDeliveryNote,
        PrintDeliveryNoteReprint,
        PrintProductLabel,
        PrintSystemCloseOutReport,
        PrintTemplateDeleted,
        PrintTemplateSaved,
        PrintTrainingSessionReport,
        PrintedEplLabel,
        PrintedGiftTicket,
        PrintedTicket,
        ProductPricesModified,
        ProductSaved,
        RefundCreated,
        RegisterLoginFailed,
        RegisterUserLogin,
        RegularSuppliersUpdated,
        RemoveLineTicketDetailSale,
        RestoreMigratedTicket,
        SIZE_GROUP_DELETED,
        SIZE_GROUP_SAVED,
        SalesInvoicePrinted,
        SalesInvoiceReprinted,
        SalesOrderPaymentAdded,
        SalesOrderPaymentRemoved,
        SaveFormatPrintSettings,
        SaveIncomingDeliveryNote,
        SaveNamedDiscount,
        SavedLot,
        ScaleCounterDataExportedOk,
        ScaleCounterSaved,
        ScaleCounterValidationFailed,
        Sell_Cancel,
        Sell_ChangePriceLists,
        Sell_CloseSalesOrder,
        Sell_CreateSalesOrder,
        Sell_LossTicket,
        Sell_PrintSalesOrder,
        Sell_ReprintSalesOrder,
        SendInvoiceEmail,
        SerieDelete,
        SerieSave,
        SetCategoryProductsDisplayOrder,
        SetFamilyProductsDisplayOrder,
        SetTicketLineCashDiscount,
        SetTicketLineDiscountPercentage,
        StablishProductGroupsDisplayOrder,
        StockChangeDeleted,
        StockChangeSaved,
        SupplierDeleted,
        SuppliersSave,
        SystemDayClosed,
        SystemDayOpened,
        SystemManagementCRUD,
        SystemSettingsSaved,
        TICKET_DISCOUNT_ESTABLISHED,
        TICKET_LINE_CASH_DISCOUNT,
        TICKET_LINE_DISCOUNT_ESTABLISHED,
        TICKET_LINE_INVITED,
        TICKET_LINE_ON_THE_HOUSE,
        TICKET_LINE_PERCENTAGE_DISCOUNT,
        TICKET_LINE_USER_ESTABLISHED,
        TICKET_OFFERS_SET,
        TICKET_SET_LINE_LOT,
        TICKET_SET_LINE_SERIAL_NUMBERS,
        TemplateSaved,
        TicketBuyerCustomerSet,
        TicketCashDiscountEstablished,
        TicketConverted,
        TicketCreditNoteCreated,
        TicketLineChangePrice,
        TicketPaymentAdded,
        TicketPaymentRemoved,
        TicketPercentageDiscountEstablished,
        TicketPrintedLineRemoved,
        TicketReprinted,
        TimeFramesChanged,
        TotalBalancePrinted,
        UPDATE_USER,
        UPDATE_VAT,
        USER_LOGGED_OUT,
        UserLogin,
        UserProfileDeleted,
        UserProfileSave,
        WAREHOUSE_INVENTORY_DELETION,
        WarehouseSaved
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AuditEventDTO
    {
        /// <summary>
        /// protobuf-net creates the object through this parameterless constructor and then sets the
        /// properties one by one.
        /// </summary>
        public AuditEventDTO()
        {
        }

        /// <summary>
        /// Sets every property from its argument. ticketId may be null; a null TicketId is not
        /// written, so it is still null after the round trip.
        /// </summary>
        public AuditEventDTO(DateTime date, int userId, string userName, int posId, string posName, string machineName, string applicationName, string action, string details, AuditEventType type, int? ticketId)
        {
            Date = date;
            UserId = userId;
            UserName = userName;
            PosId = posId;
            PosName = posName;
            MachineName = machineName;
            ApplicationName = applicationName;
            Action = action;
            Details = details;
            Type = type;
            TicketId = ticketId;
        }

        public DateTime Date { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int PosId { get; set; }
        public string PosName { get; set; }
        public string MachineName { get; set; }
        public string ApplicationName { get; set; }
        public string Action { get; set; }
        public string Details { get; set; }
        public AuditEventType Type { get; set; }
        public int? TicketId { get; set; }
    }
}

namespace CALVILIO.POS.Bus.SystemManagement.DTOs
{
    /// <summary>
    /// Text is 0 and Image is 1, exchanged as numbers like the other enums.
    /// </summary>
    public enum TemplateElementType
    {
        Text,
        Image
    }
}
