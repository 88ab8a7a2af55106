/*
 * Builds the edit-screen model for one POS terminal: its own settings plus the lists of choices
 * the editor shows. For each of four printed documents (ticket, basic invoice, standard invoice
 * and delivery note) it sends the print template, printer name, default print moment and number of
 * copies. Enum-valued settings are sent as their description strings, and the matching option
 * lists come from EnumEx.GetDescriptions, so a selected value lines up with one list entry by its
 * text. Lookup lists are read fresh on every call from the repositories, the catalogue service,
 * the printer manager and the stored server settings. Nested objects are converted by the injected
 * mappers.
 */
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Printing;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.Stack;
using Pos = CALVILIO.POS.Domain.Restaurant.Pos;

namespace CALVILIO.POS.Server.Mappers.Impl {
    public class PosToPosForEditionDTOMapper
        : IMapper<Pos, PosForEditionDTO> {

        /// <summary>
        /// Persisted server-wide settings. They are loaded on each Map call, only to report whether
        /// the cash control module is enabled for the whole installation.
        /// </summary>
        private readonly IObjectPersister<ServerSettings> settingsStore;
        private readonly IPrintTemplateRepository templateRepository;
        private readonly IMapper<PrintTemplate, PrintTemplateInListDTO> templateMapper;
        private readonly IPrinterManager printerManager;
        /// <summary>
        /// Converts any IProductGroup. It is used both for the full group list and for the POS's
        /// default group.
        /// </summary>
        private readonly IMapper<IProductGroup, ProductGroupDTO> productGroupMapper;
        private readonly ICatalogueService service;
        private readonly IPriceListRepository priceListRepository;
        private readonly IMapper<PriceList, PriceListInListDTO> priceListMapper;
        private readonly IMapper<ScaleConfiguration, ScaleConfigurationDTO> scaleConfigurationMapper;
        private readonly IMapper<BalanceReportOptions, BalanceReportOptionsDTO> reportOptionsMapper;
        private readonly IMapper<CustomerDisplayConfiguration, CustomerDisplayConfigurationDTO> displayConfigurationMapper;
        private readonly IActionDisplayProfileRepository displayProfileRepository;
        private readonly IMapper<ActionDisplayProfile, ActionDisplayProfileInListDTO> displayProfileMapper;
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IMapper<Warehouse, WarehouseInListDTO> warehouseMapper;
        private readonly IMapper<PosGroup, PosGroupInListDTO> posGroupMapper;
        private readonly IPosGroupRepository posGroupRepository;

        public PosToPosForEditionDTOMapper(
            IPrintTemplateRepository templateRepository,
            IMapper<PrintTemplate, PrintTemplateInListDTO> templateMapper,
            IPrinterManager printerManager,
            IMapper<IProductGroup,ProductGroupDTO> productGroupMapper,
            ICatalogueService service,
            IPriceListRepository priceListRepository,
            IMapper<PriceList, PriceListInListDTO> priceListMapper,
            IMapper<ScaleConfiguration, ScaleConfigurationDTO> scaleConfigurationMapper,
            IMapper<BalanceReportOptions, BalanceReportOptionsDTO> reportOptionsMapper,
            IMapper<CustomerDisplayConfiguration, CustomerDisplayConfigurationDTO> displayConfigurationMapper,
            IObjectPersister<ServerSettings> settingsStore,
            IActionDisplayProfileRepository displayProfileRepository,
            IMapper<ActionDisplayProfile, ActionDisplayProfileInListDTO> displayProfileMapper,
            IWarehouseRepository warehouseRepository,
            IMapper<Warehouse, WarehouseInListDTO> warehouseMapper, 
            IMapper<PosGroup, PosGroupInListDTO> posGroupMapper, 
            IPosGroupRepository posGroupRepository)
        {
            this.templateRepository = templateRepository;
            this.displayProfileMapper = displayProfileMapper;
            this.warehouseRepository = warehouseRepository;
            this.warehouseMapper = warehouseMapper;
            this.posGroupMapper = posGroupMapper;
            this.posGroupRepository = posGroupRepository;
            this.displayProfileRepository = displayProfileRepository;
            this.settingsStore = settingsStore;
            this.displayConfigurationMapper = displayConfigurationMapper;
            this.reportOptionsMapper = reportOptionsMapper;
            this.scaleConfigurationMapper = scaleConfigurationMapper;
            this.priceListMapper = priceListMapper;
            this.priceListRepository = priceListRepository;
            this.service = service;
            this.productGroupMapper = productGroupMapper;
            this.printerManager = printerManager;
            this.templateMapper = templateMapper;
            this.posGroupMapper = posGroupMapper;
        }

        /// <summary>
        /// TicketOptions, BasicInvoiceOptions, StandardInvoiceOptions and DeliveryNoteOptions are
        /// each dereferenced without a null check, so all four must be set on the source.
        /// </summary>
        public PosForEditionDTO Map(Pos source) {
            // Deferred query: templates are read from the repository only when ToArray runs inside
            // the initializer below.
            var existingPrintTemplates = templateRepository.FindAll().Select(
                t =>
                templateMapper.Map(t));

            // Description strings for every WhenPrint value. The four DefaultWhenPrint fields
            // below are sent as descriptions of the same enum, so each one matches an entry in
            // this list.
            var printWhens = EnumEx.GetDescriptions<WhenPrint>();

            // Options for AfterCloseTicketAction, which is likewise sent as its description.
            var flowActions = EnumEx.GetDescriptions<FlowAction>();

            // Every product group from the catalogue service, offered as the choices for
            // DefaultProductGroup. The query is deferred until ToArray runs.
            var groups = service.GetAllProductGroups().Select(
                    x => productGroupMapper.Map(x));

            var priceLists = priceListRepository.FindAll().Select(
                priceList => priceListMapper.Map(priceList));

            // Passed on as ExistingSearchModes without a ToArray call, while the POS's own
            // SearchMode is sent as its description.
            var searchModes = EnumEx.GetDescriptions<SearchMode>();

            // The scale, customer display and report option sub-objects are handed straight to
            // their mappers, with no null check in this method.
            var scaleConfiguration = scaleConfigurationMapper.Map(source.ScaleConfiguration);

            var customerDisplayConfiguration = displayConfigurationMapper.Map(source.CustomerDisplayConfiguration);

            var reportOptions = reportOptionsMapper.Map(source.ReportOptions);

            // The POS's UseCashControl value is sent under the DTO name UseCashKeeper.
            var useCashControl = source.UseCashControl;
            var showLastSale = source.ShowLastSaleInLoginView;

            // Delivery-note settings are read into locals first. The result is the same as the
            // inline reads used for the ticket and the invoices.
            var deliveryPrinterName = source.DeliveryNoteOptions.PrinterName;
            var deliveryPrintTemplate = templateMapper.Map(source.DeliveryNoteOptions.PrintTemplate);

            var deliveryDefaultWhenPrint = source.DeliveryNoteOptions.DefaultWhenPrint.GetDescription();
            var deliveryNumberOfCopies = source.DeliveryNoteOptions.NumberOfCopies;

            // Null handling differs per reference. DefaultProductGroup and Group become empty DTOs
            // when null, ActionDisplayProfile stays null, and the remaining references go to their
            // mappers unchanged. IsCashControlModuleGloballyEnabled comes from the stored server
            // settings, not from the POS, and is independent of the per-POS UseCashKeeper value.
            return new PosForEditionDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           TicketTemplate = templateMapper.Map(source.TicketOptions.PrintTemplate),
                           TicketPrinterName = source.TicketOptions.PrinterName,
                           TicketDefaultWhenPrint = source.TicketOptions.DefaultWhenPrint.GetDescription(),
                           TicketNumberOfCopies = source.TicketOptions.NumberOfCopies,
                           BasicInvoiceTemplate = templateMapper.Map(source.BasicInvoiceOptions.PrintTemplate),
                           BasicInvoicePrinterName = source.BasicInvoiceOptions.PrinterName,
                           BasicInvoiceDefaultWhenPrint =
                               source.BasicInvoiceOptions.DefaultWhenPrint.GetDescription(),
                           BasicInvoiceNumberOfCopies = source.BasicInvoiceOptions.NumberOfCopies,
                           StandardInvoiceTemplate = templateMapper.Map(source.StandardInvoiceOptions.PrintTemplate),
                           StandardInvoicePrinterName = source.StandardInvoiceOptions.PrinterName,
                           StandardInvoiceDefaultWhenPrint =
                               source.StandardInvoiceOptions.DefaultWhenPrint.GetDescription(),
                           StandardInvoiceNumberOfCopies = source.StandardInvoiceOptions.NumberOfCopies,
                           DeliveryNoteTemplate = deliveryPrintTemplate,
                           DeliveryNotePrinterName = deliveryPrinterName,
                           DeliveryNoteDefaultWhenPrint = deliveryDefaultWhenPrint,
                           DeliveryNoteNumberOfCopies = deliveryNumberOfCopies,
                           UseCashKeeper = useCashControl,
                           IsCashControlModuleGloballyEnabled = settingsStore.Load().EnableCashControlModule,
                           ExistingWhenPrint = printWhens.ToArray(),
                           ExistingPrintTemplates = existingPrintTemplates.ToArray(),
                           MakeBalanceOnCloseDay = source.MakeBalanceOnCloseDay,
                           ExistingPrinters = printerManager.GetInstalledPrinters(),
                           ExistingFlowActions = flowActions.ToArray(),
                           AfterCloseTicketAction = source.AfterCloseTicketAction.GetDescription(),
                           ExistingProductGroups = groups.ToArray(),
                           ExistingPriceLists = priceLists.ToArray(),
                           ReportOptions = reportOptions,
                           DefaultPriceList =
                               priceListMapper.Map(source.DefaultPriceList),
                           DefaultProductGroup = source.DefaultProductGroup == null
                                                     ? new ProductGroupDTO()
                                                     : productGroupMapper.Map(source.DefaultProductGroup),
                           SearchMode = source.SearchMode.GetDescription(),
                           ExistingSearchModes = searchModes,
                           ScaleConfiguration = scaleConfiguration,
                           CustomerDisplayConfiguration = customerDisplayConfiguration,
                           CashdrawerPrinterName = source.CashdrawerPrinter,
                           PrintTotalBalanceOnCloseDay = source.PrintTotalBalanceOnCloseDay,
                           ShowLastSaleInLoginView = showLastSale,
                           AllowCashTransactions = source.AllowCashTransactions,
                           ActionDisplayProfile = source.ActionDisplayProfile != null ? displayProfileMapper.Map(source.ActionDisplayProfile) : null,
                           ExistingActionDisplayProfiles = displayProfileRepository.FindAll().Select(x => displayProfileMapper.Map(x)).ToArray(),
                           Warehouse = warehouseMapper.Map(source.Warehouse),
                           ExistingWarehouses = warehouseRepository.FindAll().Select(warehouseMapper.Map).ToArray(),
                           Group = source.Group != null ? posGroupMapper.Map(source.Group) : new PosGroupInListDTO(),
                           ExistingGroups = posGroupRepository.FindAll().Select(posGroupMapper.Map).ToArray()
                       };
        }

    }

}
