/*
 * Holds the data shapes sent over the bus to list and edit back-office records such as points of
 * sale, catalogue items, customers, suppliers, offers, print templates, VAT rates, close-outs and
 * settings. Each class is a protobuf-net contract with ImplicitFields.AllPublic, so public
 * properties are numbered from 1 in alphabetical order, and they are declared alphabetically. The
 * ...ForEditionDTO classes pair selected values with Existing... arrays of the same element type,
 * and the ...InListDTO classes are the smaller rows that fill those arrays.
 * VatCollectionDTO.Collection and the explicit ISortableDTO members are computed, and none of them
 * is serialized.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Security.DTOs;

namespace CALVILIO.POS.Bus.SystemManagement.DTOs
{
    /// <summary>
    /// The three arrays hold action names as plain strings, numbered CommonActions 1, Id 2, Name 3,
    /// OtherActions 4 and QuickActions 5. Nothing in the class stops one name from appearing in
    /// more than one array.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ActionDisplayProfileForEditionDTO
    {
        public string[] CommonActions { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string[] OtherActions { get; set; }
        public string[] QuickActions { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ActionDisplayProfileInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Products and ExistingProducts share ProductInGroupDTO, and ValidPosGroups and
    /// ExistingPosGroups share PosGroupInListDTO, so an entry can move from one array to the other
    /// unchanged. ValidForAllPosGroups is a separate flag, and nothing in this class ties it to
    /// what ValidPosGroups contains.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CategoryForEditionDTO
    {
        public PosGroupInListDTO[] ExistingPosGroups { get; set; }
        public ProductInGroupDTO[] ExistingProducts { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public ProductInGroupDTO[] Products { get; set; }
        public bool ShowInPos { get; set; }
        public StyleForEditionDTO Style { get; set; }
        public bool ValidForAllPosGroups { get; set; }
        public PosGroupInListDTO[] ValidPosGroups { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CategoryInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The edit form sends each color as a full ColorDTO in Values, while ColorGroupInListDTO
    /// carries only a GroupSummary string. Nothing here derives that summary from Values, so the
    /// two are filled independently.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ColorGroupForEditionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ColorDTO[] Values { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ColorGroupInListDTO
    {
        public string GroupSummary { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CompanyDTO
    {
        public AddressDTO Address { get; set; }
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string Email { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
        public string Telephone { get; set; }
        public string Web { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CostPriceDTO
    {
        public decimal CostPrice { get; set; }
        public int ProductId { get; set; }
    }

    /// <summary>
    /// Both arrays use ProductInListDTO, so chosen coupon formats and candidates have one shape,
    /// each with its own Prices array.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CouponSettingsDTO
    {
        public ProductInListDTO[] CouponSaleFormats { get; set; }
        public ProductInListDTO[] ExistingSaleFormats { get; set; }
    }

    /// <summary>
    /// Offers and PriceList are drawn from ExistingOffers and ExistingPriceLists of the same
    /// element types. PriceList is a single reference, so a customer without one arrives with it
    /// null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerForEditionDTO
    {
        public AddressDTO Address { get; set; }
        public bool ApplySurcharge { get; set; }
        public string BusinessName { get; set; }
        public string CardNumber { get; set; }
        public string Cif { get; set; }
        public string ContactPerson { get; set; }
        public decimal DiscountPercentage { get; set; }
        public string Email { get; set; }
        public OfferInListDTO[] ExistingOffers { get; set; }
        public PriceListInListDTO[] ExistingPriceLists { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
        public string Notes { get; set; }
        public OfferInListDTO[] Offers { get; set; }
        public PriceListInListDTO PriceList { get; set; }
        public bool SendMailing { get; set; }
        public bool ShowNotes { get; set; }
        public string Telephone { get; set; }
    }

    /// <summary>
    /// Shares names with CustomerForEditionDTO but not field numbers. Email is 4 here (after
    /// BusinessName, Cif, ContactPerson) but 8 there, behind Address, ApplySurcharge and
    /// CardNumber, so neither class can read the other's bytes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerInListDTO
    {
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string ContactPerson { get; set; }
        public string Email { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
        public bool SendMailing { get; set; }
        public string Telephone { get; set; }
    }

    /// <summary>
    /// Derives from AbstractMessage like the bus messages, even though it sits among the DTOs; its
    /// only field is Id, number 1.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePosGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Declares no properties, so an instance is written as an empty message and read back as a new
    /// default object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeliveryNoteDTO
    {
    }

    /// <summary>
    /// Matches InvoiceInListDTO field for field from GrossAmount 1 to Serie 4. The invoice row adds
    /// Type as field 5.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeliveryNoteInListDTO
    {
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
        public int Number { get; set; }
        public SerieDTO Serie { get; set; }
    }

    /// <summary>
    /// Unlike SortableProductDTO and SortableProductGroupDTO, this class stores EntityId and
    /// EntityTypeName as its own public properties. They are serialized as fields 1 and 2, with
    /// Priority as 3.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DisplayOrderDTO : CALVILIO.POS.Bus.Common.ISortableDTO
    {
        public int EntityId { get; set; }
        public string EntityTypeName { get; set; }
        public int Priority { get; set; }
    }

    /// <summary>
    /// EplContent carries the whole label body as one string. InstalledPrinters travels with it, as
    /// in the ESC/POS, RDL and print-option classes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EplLabelForEditionDTO
    {
        public string EplContent { get; set; }
        public int Id { get; set; }
        public string[] InstalledPrinters { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EplLabelInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Header and Footer are ordered TemplateElementDTO arrays, and protobuf keeps element order
    /// across the bus. Configuration has the same type as the ExistingConfigurations entries, whose
    /// Id is a Guid rather than an int.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EscPosTemplateForEditionDTO
    {
        public string[] AvailableLanguages { get; set; }
        public TemplateConfigurationInListDTO Configuration { get; set; }
        public bool ConsolidateLines { get; set; }
        public TemplateConfigurationInListDTO[] ExistingConfigurations { get; set; }
        public TemplateElementDTO[] Footer { get; set; }
        public TemplateElementDTO[] Header { get; set; }
        public int Id { get; set; }
        public string[] InstalledPrinters { get; set; }
        public string Language { get; set; }
        public string Name { get; set; }
        public bool ShowBarcode { get; set; }
        public bool ShowFreeLines { get; set; }
        public bool ShowMajorGroups { get; set; }
        public bool ShowQrCode { get; set; }
        public bool ShowReference { get; set; }
        public bool ShowTicketId { get; set; }
        public bool ShowTicketNotPaid { get; set; }
        public bool ShowTime { get; set; }
        public bool ShowVatDetail { get; set; }
    }

    /// <summary>
    /// ParentFamily uses FamilyInListDTO, the row type for families themselves, so one family can
    /// refer to another. It is null when no parent is sent.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FamilyForEditionDTO
    {
        public MajorGroupInListDTO[] ExistingMajorGroups { get; set; }
        public FamilyInListDTO[] ExistingParentFamilies { get; set; }
        public PosGroupInListDTO[] ExistingPosGroups { get; set; }
        public ProductInGroupDTO[] ExistingProducts { get; set; }
        public ProductInGroupDTO[] FamilyProducts { get; set; }
        public int Id { get; set; }
        public MajorGroupInListDTO MajorGroup { get; set; }
        public string Name { get; set; }
        public FamilyInListDTO ParentFamily { get; set; }
        public bool ShowInPos { get; set; }
        public StyleForEditionDTO Style { get; set; }
        public bool ValidForAllPosGroups { get; set; }
        public PosGroupInListDTO[] ValidPosGroups { get; set; }
    }

    /// <summary>
    /// MajorGroup and ParentFamily are plain display strings here. The edit form carries them as
    /// objects with ids, so a list row alone cannot identify the linked records.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FamilyInListDTO
    {
        public int Id { get; set; }
        public string MajorGroup { get; set; }
        public string Name { get; set; }
        public string ParentFamily { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class IngredientDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoiceInListDTO
    {
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
        public int Number { get; set; }
        public SerieDTO Serie { get; set; }
        public CALVILIO.POS.Common.Documents.DocumentType Type { get; set; }
    }

    /// <summary>
    /// Families and ExistingFamilies share FamilyInListDTO, like the selected and candidate arrays
    /// in the other edit forms.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MajorGroupForEditionDTO
    {
        public FamilyInListDTO[] ExistingFamilies { get; set; }
        public FamilyInListDTO[] Families { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MajorGroupInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Type is one value from ExistingTypes, an array of the NamedDiscountType enum. Percentage is
    /// a decimal with no range check in this class.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class NamedDiscountForEditionDTO
    {
        public string Code { get; set; }
        public CALVILIO.POS.Common.Restaurant.NamedDiscountType[] ExistingTypes { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Percentage { get; set; }
        public StyleForEditionDTO Style { get; set; }
        public CALVILIO.POS.Common.Restaurant.NamedDiscountType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class NamedDiscountInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Percentage { get; set; }
        public CALVILIO.POS.Common.Restaurant.NamedDiscountType Type { get; set; }
    }

    /// <summary>
    /// With no messages, Messages arrives null rather than empty, since an empty repeated field
    /// writes nothing.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class NotificationDTO
    {
        public NotificationMessageDTO[] Messages { get; set; }
    }

    /// <summary>
    /// PropertyName is a free string. Nothing here checks it against the members of any type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class NotificationMessageDTO
    {
        public string MessageText { get; set; }
        public string PropertyName { get; set; }
    }

    /// <summary>
    /// SourceProducts and TargetProducts are both chosen from the one ExistingProducts array. With
    /// seventeen implicit fields, To is 16 and Type 17, and protobuf needs two bytes for tags from
    /// 16 up, against one for 1 to 15.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OfferForEditionDTO
    {
        public CALVILIO.POS.Common.Offers.OfferApplicationMode ApplicationMode { get; set; }
        public string Code { get; set; }
        public decimal DiscountPercentage { get; set; }
        public CALVILIO.POS.Common.Offers.OfferApplicationMode[] ExistingApplicationModes { get; set; }
        public ProductInGroupDTO[] ExistingProducts { get; set; }
        public CALVILIO.POS.Common.Offers.OfferType[] ExistingTypes { get; set; }
        public PriceListFixedPriceDTO[] FixedPrices { get; set; }
        public DateTime From { get; set; }
        public int Id { get; set; }
        public decimal MaxTargetQuantity { get; set; }
        public string Name { get; set; }
        public decimal RequiredSourceQuantity { get; set; }
        public OfferScheduleDTO Schedule { get; set; }
        public ProductInGroupDTO[] SourceProducts { get; set; }
        public ProductInGroupDTO[] TargetProducts { get; set; }
        public DateTime To { get; set; }
        public CALVILIO.POS.Common.Offers.OfferType Type { get; set; }
    }

    /// <summary>
    /// ScheduleDescription replaces the OfferScheduleDTO of the edit form with a single string, so
    /// a list row cannot rebuild the schedule.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OfferInListDTO
    {
        public CALVILIO.POS.Common.Offers.OfferApplicationMode ApplicationMode { get; set; }
        public string Code { get; set; }
        public DateTime From { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string ScheduleDescription { get; set; }
        public DateTime To { get; set; }
        public CALVILIO.POS.Common.Offers.OfferType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OrderedProductDTO
    {
    }

    /// <summary>
    /// Each flag defaults to false, and protobuf-net does not write default values, so a flag left
    /// unset and one sent as false read back the same.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PaymentMethodDTO
    {
        public bool AllowExtraInformation { get; set; }
        public bool AllowOverPaid { get; set; }
        public bool GiveChange { get; set; }
        public int Id { get; set; }
        public bool IncludeInBalance { get; set; }
        public bool IsCash { get; set; }
        public string Name { get; set; }
        public bool OpenCashDrawer { get; set; }
    }

    /// <summary>
    /// ActualEndAmount, ExpectedEndAmount and DiscrepancyAmount are separate fields, and none is
    /// computed from the others here, so their consistency depends on whoever fills them.
    /// HasIncident and Incident are likewise independent.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosCloseOutDTO
    {
        public decimal ActualEndAmount { get; set; }
        public PrintPreviewDTO BalanceReportPreview { get; set; }
        public DateTime BusinessDay { get; set; }
        public DateTime CloseDate { get; set; }
        public string CloserUser { get; set; }
        public decimal DiscrepancyAmount { get; set; }
        public decimal ExpectedEndAmount { get; set; }
        public bool HasIncident { get; set; }
        public int Id { get; set; }
        public string Incident { get; set; }
        public decimal InitialAmount { get; set; }
        public DateTime OpenDate { get; set; }
        public string OpenerUser { get; set; }
        public string Pos { get; set; }
    }

    /// <summary>
    /// Ticket, basic invoice, standard invoice and delivery note each get four settings: a
    /// DefaultWhenPrint string, NumberOfCopies, PrinterName and a template. With 45 fields, the
    /// Ticket group is numbered 40 to 43. A new property named, say, Theme would become 40 and push
    /// all four up by one.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosForEditionDTO
    {
        public ActionDisplayProfileInListDTO ActionDisplayProfile { get; set; }
        public string AfterCloseTicketAction { get; set; }
        public bool AllowCashTransactions { get; set; }
        public string BasicInvoiceDefaultWhenPrint { get; set; }
        public int BasicInvoiceNumberOfCopies { get; set; }
        public string BasicInvoicePrinterName { get; set; }
        public PrintTemplateInListDTO BasicInvoiceTemplate { get; set; }
        public string CashdrawerPrinterName { get; set; }
        public CustomerDisplayConfigurationDTO CustomerDisplayConfiguration { get; set; }
        public PriceListInListDTO DefaultPriceList { get; set; }
        public ProductGroupDTO DefaultProductGroup { get; set; }
        public string DeliveryNoteDefaultWhenPrint { get; set; }
        public int DeliveryNoteNumberOfCopies { get; set; }
        public string DeliveryNotePrinterName { get; set; }
        public PrintTemplateInListDTO DeliveryNoteTemplate { get; set; }
        public ActionDisplayProfileInListDTO[] ExistingActionDisplayProfiles { get; set; }
        public string[] ExistingFlowActions { get; set; }
        public PosGroupInListDTO[] ExistingGroups { get; set; }
        public PriceListInListDTO[] ExistingPriceLists { get; set; }
        public PrintTemplateInListDTO[] ExistingPrintTemplates { get; set; }
        public string[] ExistingPrinters { get; set; }
        public ProductGroupDTO[] ExistingProductGroups { get; set; }
        public string[] ExistingSearchModes { get; set; }
        public WarehouseInListDTO[] ExistingWarehouses { get; set; }
        public string[] ExistingWhenPrint { get; set; }
        public PosGroupInListDTO Group { get; set; }
        public int Id { get; set; }
        public bool IsCashControlModuleGloballyEnabled { get; set; }
        public bool MakeBalanceOnCloseDay { get; set; }
        public string Name { get; set; }
        public bool PrintTotalBalanceOnCloseDay { get; set; }
        public BalanceReportOptionsDTO ReportOptions { get; set; }
        public ScaleConfigurationDTO ScaleConfiguration { get; set; }
        public string SearchMode { get; set; }
        public bool ShowLastSaleInLoginView { get; set; }
        public string StandardInvoiceDefaultWhenPrint { get; set; }
        public int StandardInvoiceNumberOfCopies { get; set; }
        public string StandardInvoicePrinterName { get; set; }
        public PrintTemplateInListDTO StandardInvoiceTemplate { get; set; }
        public string TicketDefaultWhenPrint { get; set; }
        public int TicketNumberOfCopies { get; set; }
        public string TicketPrinterName { get; set; }
        public PrintTemplateInListDTO TicketTemplate { get; set; }
        public bool UseCashKeeper { get; set; }
        public WarehouseInListDTO Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosGroupForEditionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosGroupInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PosInListDTO
    {
        public string Group { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// TicketType is a string here, picked from ExistingTicketTypes, but PriceListInListDTO holds
    /// it as the TicketType enum. It is field 4 here and 3 there, with a different wire type as
    /// well.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListForEditionDTO
    {
        public string[] ExistingTicketTypes { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string TicketType { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public CALVILIO.POS.Common.Restaurant.TicketType TicketType { get; set; }
    }

    /// <summary>
    /// StartTime and EndTime are nullable, so either can arrive as null. The weekdays are seven
    /// separate bools, scattered through the alphabetical numbering rather than held in one mask.
    /// Pos and PriceList are single references, each null when not set.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListScheduleForEditionDTO
    {
        public CALVILIO.POS.Common.Restaurant.PriceListScheduleDateKind DateKind { get; set; }
        public TimeSpan? EndTime { get; set; }
        public bool Friday { get; set; }
        public DateTime FromDate { get; set; }
        public bool Monday { get; set; }
        public PosInListDTO Pos { get; set; }
        public PriceListInListDTO PriceList { get; set; }
        public bool Saturday { get; set; }
        public TimeSpan? StartTime { get; set; }
        public bool Sunday { get; set; }
        public bool Thursday { get; set; }
        public DateTime ToDate { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
    }

    /// <summary>
    /// Sends the whole table in one object: Schedules beside the Existing arrays of date kinds,
    /// points of sale and price lists that each row's values come from.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListScheduleTableDTO
    {
        public CALVILIO.POS.Common.Restaurant.PriceListScheduleDateKind[] ExistingDateKinds { get; set; }
        public PosInListDTO[] ExistingPos { get; set; }
        public PriceListInListDTO[] ExistingPriceLists { get; set; }
        public PriceListScheduleForEditionDTO[] Schedules { get; set; }
    }

    /// <summary>
    /// Printer is a plain name string, not checked against InstalledPrinters here. Template is a
    /// single reference beside ExistingTemplates.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoiceOptionsDTO
    {
        public PrintTemplateInListDTO[] ExistingTemplates { get; set; }
        public string[] InstalledPrinters { get; set; }
        public string Printer { get; set; }
        public PrintTemplateInListDTO Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintLabelOptionsDTO
    {
        public EplLabelInListDTO[] ExistingEplLabels { get; set; }
        public string[] InstalledPrinters { get; set; }
    }

    /// <summary>
    /// BodyTemplate travels in the list row itself, so even a list of templates carries each
    /// template's body text.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTemplateInListDTO
    {
        public string BodyTemplate { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public CALVILIO.POS.Common.Printing.PrintTemplateType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductBarcodeDTO
    {
        public ColorDTO Color { get; set; }
        public SizeDTO Size { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Holds both the plain Regular* arrays and the SizeAndColorStorageOptions and
    /// SizingAndColorBarcodes arrays, whatever IsSoldBySizeAndColor says. Which set applies is not
    /// decided here. Each single reference (Family, Vat, PurchaseVat, Recipe, Style and the
    /// selected groups) arrives null when not sent.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForEditionDTO
    {
        public CategoryInListDTO[] Categories { get; set; }
        public decimal CostPrice { get; set; }
        public decimal CurrentStockQuantity { get; set; }
        public bool DisablePrintIfPriceIsZero { get; set; }
        public CategoryInListDTO[] ExistingCategories { get; set; }
        public ColorGroupInListDTO[] ExistingColorGroups { get; set; }
        public FamilyInListDTO[] ExistingFamilies { get; set; }
        public IngredientForRecipeDTO[] ExistingIngredients { get; set; }
        public string[] ExistingOrigins { get; set; }
        public SizeGroupInListDTO[] ExistingSizeGroups { get; set; }
        public SupplierInListDTO[] ExistingSuppliers { get; set; }
        public string[] ExistingTraceabilityModes { get; set; }
        public VatDTO[] ExistingVats { get; set; }
        public FamilyInListDTO Family { get; set; }
        public decimal GlobalStock { get; set; }
        public bool HasLotControlOnSale { get; set; }
        public bool HasStockControl { get; set; }
        public bool HasTraceability { get; set; }
        public int Id { get; set; }
        public bool IsSoldBySizeAndColor { get; set; }
        public bool IsSoldByWeight { get; set; }
        public DateTime LastInputDate { get; set; }
        public decimal LastInputPrice { get; set; }
        public string Name { get; set; }
        public string Origin { get; set; }
        public string PriceLookUpCode { get; set; }
        public ProductPriceDTO[] Prices { get; set; }
        public decimal PurchaseToSaleUnitFactor { get; set; }
        public VatDTO PurchaseVat { get; set; }
        public RecipeForEditionDTO Recipe { get; set; }
        public string[] RegularBarcodes { get; set; }
        public StorageOptionsDTO[] RegularStorageOptions { get; set; }
        public SupplierInListDTO[] RegularSuppliers { get; set; }
        public bool Saleable { get; set; }
        public ColorGroupInListDTO SelectedColorGroup { get; set; }
        public SizeGroupInListDTO SelectedSizeGroup { get; set; }
        /// <summary>
        /// Only ShelfInfoActualQuantity is nullable, so it alone can arrive as not set. The
        /// reference quantity defaults to 0.
        /// </summary>
        public decimal? ShelfInfoActualQuantity { get; set; }
        public decimal ShelfInfoReferenceQuantity { get; set; }
        public string ShelfInfoReferenceUnits { get; set; }
        public StorageOptionsDTO[] SizeAndColorStorageOptions { get; set; }
        public ProductBarcodeDTO[] SizingAndColorBarcodes { get; set; }
        public StyleForEditionDTO Style { get; set; }
        public string TraceabilityMode { get; set; }
        /// <summary>
        /// UpcomingDeliveryDTO declares no properties, yet protobuf writes each array element as a
        /// zero-length entry. The array's length survives a round trip even though the items carry
        /// nothing.
        /// </summary>
        public UpcomingDeliveryDTO[] UpcomingDeliveries { get; set; }
        public bool UseAsDirectSale { get; set; }
        public VatDTO Vat { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForKeyDTO
    {
        public string FamilyName { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductGroupDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public CALVILIO.POS.Common.Ordering.ProductGroupType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductInGroupDTO
    {
        public string CategorySummary { get; set; }
        public string FamilyName { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The first four fields line up with ProductInGroupDTO: Family here and FamilyName there both
    /// sort second, so both classes number CategorySummary 1, family 2, Id 3 and Name 4. This class
    /// adds Prices as 5.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductInListDTO
    {
        public string CategorySummary { get; set; }
        public string Family { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public ProductPriceDTO[] Prices { get; set; }
    }

    /// <summary>
    /// Price is decimal?, so a null price arrives distinct from 0. PriceListName and
    /// PriceListTicketType are copied into each row beside PriceListId rather than referenced.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductPriceDTO
    {
        public decimal? Price { get; set; }
        public int PriceListId { get; set; }
        public string PriceListName { get; set; }
        public CALVILIO.POS.Common.Restaurant.TicketType PriceListTicketType { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductPriceForEditionDTO
    {
        public string Family { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public ProductPriceDTO[] Prices { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductWithBarcodeDTO
    {
        public string Barcode { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RdlBodyDTO
    {
        public string Description { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Header and footer are stored as XML strings, while Body is one RdlBodyDTO from
    /// ExistingBodies that names a file and its description.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RdlTemplateForEditionDTO
    {
        public string[] AvailableLanguages { get; set; }
        public RdlBodyDTO Body { get; set; }
        public bool ConsolidateLines { get; set; }
        public RdlBodyDTO[] ExistingBodies { get; set; }
        public int Id { get; set; }
        public string[] InstalledPrinters { get; set; }
        public string Language { get; set; }
        public string Name { get; set; }
        public string RdlFooterXmlContent { get; set; }
        public string RdlHeaderXmlContent { get; set; }
        public bool ShowFreeLines { get; set; }
        public bool ShowReference { get; set; }
        public bool ShowTicketId { get; set; }
        public bool ShowTime { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RecipeForEditionDTO
    {
        public int ParentId { get; set; }
        public RecipeItemDTO[] RecipeItems { get; set; }
    }

    /// <summary>
    /// QuantityInSaleUnit sits beside a full IngredientDTO, so each recipe line carries the
    /// ingredient's id and name.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RecipeItemDTO
    {
        public IngredientDTO Ingredient { get; set; }
        public decimal QuantityInSaleUnit { get; set; }
    }

    /// <summary>
    /// AllowedPaymentMethods and VoucherPaymentMethod use the same PaymentMethodDTO as
    /// ExistingPaymentMethods, so each selection carries every flag of the method.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RefundSettingsDTO
    {
        public PaymentMethodDTO[] AllowedPaymentMethods { get; set; }
        public PaymentMethodDTO[] ExistingPaymentMethods { get; set; }
        public bool PrintVoucher { get; set; }
        public PaymentMethodDTO VoucherPaymentMethod { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RestockProposalDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SalesOrderInListDTO
    {
    }

    /// <summary>
    /// KeyTables, KeyTableRows and KeyTableColumns are separate ints, and each ScaleKeyDTO in Keys
    /// gives its own Table, Row and Column. The class has no check tying those coordinates to the
    /// sizes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ScaleCounterForEditionDTO
    {
        public CategoryInListDTO Category { get; set; }
        public int CounterNumber { get; set; }
        public CategoryInListDTO[] ExistingCategories { get; set; }
        public PriceListInListDTO[] ExistingPriceLists { get; set; }
        public int Id { get; set; }
        public int KeyTableColumns { get; set; }
        public int KeyTableRows { get; set; }
        public int KeyTables { get; set; }
        public ScaleKeyDTO[] Keys { get; set; }
        public string Name { get; set; }
        public PriceListInListDTO PriceList { get; set; }
        public int ScaleCount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ScaleCounterInListDTO
    {
        public int CounterNumber { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int ScaleCount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ScaleKeyDTO
    {
        public int Column { get; set; }
        public ProductForKeyDTO Product { get; set; }
        public int Row { get; set; }
        public int Table { get; set; }
    }

    /// <summary>
    /// NewNextNumber here and NextNumber in SerieInListDTO differ in name, so they sort to
    /// different positions: field 6 here and field 5 there.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerieForEditionDTO
    {
        public CALVILIO.POS.Common.Documents.DocumentType DocumentType { get; set; }
        public CALVILIO.POS.Common.Documents.DocumentType[] ExistingDocumentTypes { get; set; }
        public int Id { get; set; }
        public bool IsInUse { get; set; }
        public string Name { get; set; }
        public int NewNextNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerieInListDTO
    {
        public CALVILIO.POS.Common.Documents.DocumentType DocumentType { get; set; }
        public int Id { get; set; }
        public bool IsInUse { get; set; }
        public string Name { get; set; }
        public int NextNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SizeGroupForEditionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public SizeDTO[] Values { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SizeGroupInListDTO
    {
        public string GroupSummary { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SizesAndColorsDTO
    {
        public ColorDTO[] Colors { get; set; }
        public SizeDTO[] Sizes { get; set; }
    }

    /// <summary>
    /// The explicit ISortableDTO members are not public, so AllPublic skips them and only Id, Name
    /// and TypeName (fields 1 to 3) are sent. On the receiver, EntityId is read straight from Id,
    /// so the two never differ.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SortableProductDTO : CALVILIO.POS.Bus.Common.ISortableDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        int CALVILIO.POS.Bus.Common.ISortableDTO.EntityId { get { return Id; } }
        string CALVILIO.POS.Bus.Common.ISortableDTO.EntityTypeName { get { return TypeName; } }
    }

    /// <summary>
    /// Maps ISortableDTO to Id and TypeName in the same way as SortableProductDTO, with the same
    /// three wire fields.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SortableProductGroupDTO : CALVILIO.POS.Bus.Common.ISortableDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        int CALVILIO.POS.Bus.Common.ISortableDTO.EntityId { get { return Id; } }
        string CALVILIO.POS.Bus.Common.ISortableDTO.EntityTypeName { get { return TypeName; } }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StockInfoDTO
    {
        public DateTime LastInputDate { get; set; }
        public decimal LastInputPrice { get; set; }
        public decimal Quantity { get; set; }
    }

    /// <summary>
    /// Color and Size are references that arrive null when not sent. MinStock, MaxStock and
    /// CurrentStock are independent decimals with no ordering check between them.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StorageOptionsDTO
    {
        public ColorDTO Color { get; set; }
        public decimal CurrentStock { get; set; }
        public string Location { get; set; }
        public decimal MaxStock { get; set; }
        public decimal MinStock { get; set; }
        public SizeDTO Size { get; set; }
        public WarehouseInListDTO Warehouse { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SupplierDetailsDTO
    {
        public AddressDTO Address { get; set; }
        public bool ApplySurcharge { get; set; }
        public string Cif { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// Carries contact and web fields that SupplierDetailsDTO lacks, while SupplierInListDTO keeps
    /// only ContactPerson, FiscalName, Id and Telephone.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SupplierForEditionDTO
    {
        public AddressDTO Address { get; set; }
        public bool ApplySurcharge { get; set; }
        public string BusinessName { get; set; }
        public string Cif { get; set; }
        public string ContactPerson { get; set; }
        public string Email { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
        public string Telephone { get; set; }
        public string Web { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SupplierInListDTO
    {
        public string ContactPerson { get; set; }
        public string FiscalName { get; set; }
        public int Id { get; set; }
        public string Telephone { get; set; }
    }

    /// <summary>
    /// GrossAmount, NetAmount and TaxAmount are sent separately. Nothing here computes one from the
    /// others.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SystemCloseOutDTO
    {
        public DateTime BusinessDay { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal NetAmount { get; set; }
        public int Number { get; set; }
        public PrintPreviewDTO ReportPreview { get; set; }
        public decimal TaxAmount { get; set; }
    }

    /// <summary>
    /// The six Selected...Serie fields all use SerieInListDTO like ExistingSeries. Nothing here
    /// requires them to differ or to be present in that array.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SystemSettingsDTO
    {
        public DateTime AutoCloseTime { get; set; }
        public bool CompactLinesOnSale { get; set; }
        public bool EnableAutoClose { get; set; }
        public SerieInListDTO[] ExistingSeries { get; set; }
        public int Id { get; set; }
        public bool IncludeFamilySalesInSystemCloseOut { get; set; }
        public bool IncludeInvitationsByUserInSystemCloseOut { get; set; }
        public bool IncludeProductSalesInSystemCloseOut { get; set; }
        public bool IncludeUserSalesInSystemCloseOut { get; set; }
        public SerieInListDTO SelectedDeliveryNoteSerie { get; set; }
        public SerieInListDTO SelectedInvoiceRefundSerie { get; set; }
        public SerieInListDTO SelectedInvoiceSerie { get; set; }
        public SerieInListDTO SelectedSalesOrderSerie { get; set; }
        public SerieInListDTO SelectedTicketRefundSerie { get; set; }
        public SerieInListDTO SelectedTicketSerie { get; set; }
        public bool WarnOnLowStock { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TemplateConfigurationInListDTO
    {
        public string Description { get; set; }
        public Guid Id { get; set; }
        public int NumberOfColumns { get; set; }
    }

    /// <summary>
    /// The bold, underline and double-size flags sit beside both Text and ImageData. Which of the
    /// two applies for a given Type is not decided in this class.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TemplateElementDTO
    {
        public bool Bold { get; set; }
        public bool DoubleHeight { get; set; }
        public bool DoubleWidth { get; set; }
        public string ImageData { get; set; }
        public string Text { get; set; }
        public TemplateElementType Type { get; set; }
        public bool Underlined { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TrainingSessionDTO
    {
        public DateTime BusinessDay { get; set; }
        public DateTime CloseDate { get; set; }
        public int Id { get; set; }
        public DateTime OpenDate { get; set; }
        public string PosName { get; set; }
        public PrintPreviewDTO Preview { get; set; }
        public int TotalDocuments { get; set; }
        public decimal TotalPayments { get; set; }
    }

    /// <summary>
    /// TrainingUsers and ExistingUsers share UserInListDTO, so users move between them unchanged.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TrainingSettingsDTO
    {
        public UserInListDTO[] ExistingUsers { get; set; }
        public UserInListDTO[] TrainingUsers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpcomingDeliveryDTO
    {
    }

    /// <summary>
    /// Language is a plain string beside AvailableLanguages, and Password travels in the same
    /// object as the other user fields.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserForEditionDTO
    {
        public string[] AvailableLanguages { get; set; }
        public string CardNumber { get; set; }
        public UserProfileInListDTO[] ExistingProfiles { get; set; }
        public int Id { get; set; }
        public string Language { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public UserProfileInListDTO Profile { get; set; }
        public bool ShowInPos { get; set; }
        public StyleForEditionDTO Style { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserInListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ProfileName { get; set; }
    }

    /// <summary>
    /// Permissions and ExistingPermissions share PermissionDTO. IsAdmin is a separate flag and does
    /// not fill Permissions here.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserProfileForEditionDTO
    {
        public PermissionDTO[] ExistingPermissions { get; set; }
        public int Id { get; set; }
        public bool IsAdmin { get; set; }
        public string Name { get; set; }
        public PermissionDTO[] Permissions { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UserProfileInListDTO
    {
        public int Id { get; set; }
        public bool IsAdmin { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Declared Vat1, Vat10, Vat2 because field numbers follow alphabetical order. Vat1 is field 1,
    /// Vat10 is 2, Vat2 is 3, and so on up to Vat9 at 10. Renaming any of them renumbers the rest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VatCollectionDTO
    {
        public VatDTO Vat1 { get; set; }
        public VatDTO Vat10 { get; set; }
        public VatDTO Vat2 { get; set; }
        public VatDTO Vat3 { get; set; }
        public VatDTO Vat4 { get; set; }
        public VatDTO Vat5 { get; set; }
        public VatDTO Vat6 { get; set; }
        public VatDTO Vat7 { get; set; }
        public VatDTO Vat8 { get; set; }
        public VatDTO Vat9 { get; set; }

        /// <summary>The ten VAT rows in order, Vat1 first; rows not sent are left out.</summary>
        [ProtoIgnore]
        public VatDTO[] Collection
        {
            // Each read builds a new array, so replacing an entry in it does not change the
            // properties, though the VatDTO objects are shared. If only Vat2 and Vat10 arrive, the
            // result is [Vat2, Vat10], so an index does not match the slot number.
            get { return new[] { Vat1, Vat2, Vat3, Vat4, Vat5, Vat6, Vat7, Vat8, Vat9, Vat10 }.Where(x => x != null).ToArray(); }
        }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class VatDTO
    {
        public bool Enabled { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal SurchargePercentage { get; set; }
        public decimal VatPercentage { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class WarehouseForEditionDTO
    {
        public AddressDTO Address { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Flattens the warehouse address into City, Region, Street and ZipCode strings, while
    /// WarehouseForEditionDTO keeps a nested AddressDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class WarehouseInListDTO
    {
        public string City { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Region { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
    }
}
