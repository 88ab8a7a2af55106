/*
 * Saves one point of sale from a PosForEditionDTO in a single transaction on the current unit of
 * work. Handle calls GetPos to get the entity, passes it to the repository's Save, registers an
 * audit event with the POS text and details, commits, and returns an empty SavePosResponse. GetPos
 * creates a new Pos from the DTO name when the Id is 0 and otherwise loads the existing one. It
 * then overwrites every setting from the DTO: related entities are fetched by id through the
 * injected repositories and the catalogue service, codes are converted with ToEnum, and port
 * settings are copied field by field.
 */
using System;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Restaurant;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;


namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
    /// <summary>
    /// Save a POS handler.
    /// </summary>
    public class SavePosHandler : AbstractMessageHandler<SavePosRequest>
    {
        /// <summary>
        /// The POS repository
        /// </summary>
        private readonly IPosRepository repository;

        /// <summary>
        /// The audit event DAO.
        /// </summary>
        private readonly IAuditEventDAO auditory;

        /// <summary>
        /// The print template repository.
        /// </summary>
        private readonly IPrintTemplateRepository templateRepository;

        /// <summary>
        /// The Catalogue Service.
        /// </summary>
        private readonly ICatalogueService catalogueService;

        /// <summary>
        /// The Price List Repositor.y
        /// </summary>
        private readonly IPriceListRepository priceListRepository;

        /// <summary>
        /// The Action Display Profile Repository
        /// </summary>
        private readonly IActionDisplayProfileRepository displayProfileRepository;

        /// <summary>
        /// The Warehouse Repository
        /// </summary>
        private readonly IWarehouseRepository warehouseRepository;

        /// <summary>
        /// The POS Group Repository
        /// </summary>
        private readonly IPosGroupRepository posGroupRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="SavePosHandler" />
        /// class.
        /// </summary>
        /// <param name="repository">The POS repository</param>
        /// <param name="auditory">The Audit DAO.</param>
        /// <param name="templateRepository">The Template repository.</param>
        /// <param name="catalogueService">The Catalogue Service.</param>
        /// <param name="priceListRepository">The Pirce List Repository.</param>
        /// <param name="displayProfileRepository">The Display Profile Repository</param>
        /// <param name="warehouseRepository">The Warehouse Repository</param>
        /// <param name="posGroupRepository">The POS Group repository</param>
        public SavePosHandler(IPosRepository repository, IAuditEventDAO auditory,
            IPrintTemplateRepository templateRepository, ICatalogueService catalogueService,
            IPriceListRepository priceListRepository, IActionDisplayProfileRepository displayProfileRepository,
            IWarehouseRepository warehouseRepository, IPosGroupRepository posGroupRepository)
        {
            // Each field only keeps the injected instance for later use by Handle and GetPos, so
            // the order of these assignments has no effect.
            this.repository = repository;
            this.displayProfileRepository = displayProfileRepository;
            this.warehouseRepository = warehouseRepository;
            this.posGroupRepository = posGroupRepository;
            this.priceListRepository = priceListRepository;
            this.catalogueService = catalogueService;
            this.templateRepository = templateRepository;
            this.auditory = auditory;
        }

        #region AbstractMessageHandler<SavePosRequest> Implementation

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The response true.</returns>
        public override AbstractMessage Handle(SavePosRequest message)
        {
            // Commit is reached only when GetPos, Save and Register all succeed. An exception in
            // any of them leaves the using block and disposes tx without calling Commit.
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Get the POS from database if exist or new pos
                var pos = GetPos(message.Data);

                //Save the pos
                this.repository.Save(pos);

                //Audit this acion.
                this.auditory.Register(Audit
                    .Event(AuditEventType.PointOfSalesSave, message)
                    .Text(Msg.MSG_POS_SAVED, Audit.String(pos))
                    .Details(Audit.Details(pos)));

                //Finish the transaction
                tx.Commit();

                //return the response
                return new SavePosResponse();
            }
        }

        /// <summary>
        /// Get the POS from POS DTO
        /// </summary>
        /// <param name="dto">The POS DTO</param>
        /// <returns>The POS</returns>
        private Domain.Restaurant.Pos GetPos(PosForEditionDTO dto)
        {
            //Finf the pos or create new
            var pos = dto.Id == 0 ? new Domain.Restaurant.Pos(dto.Name) : this.repository.FindById(dto.Id);

            //Find the price list gor tje default pricde list of the pos and put it
            pos.DefaultPriceList = this.priceListRepository.FindById(dto.DefaultPriceList.Id);
            // Name is set again, trimmed, even for a new Pos built from the raw name above. For
            // example, " Bar 1 " becomes "Bar 1". dto.Name must not be null, or Trim throws.
            pos.Name = dto.Name.Trim();
            pos.AllowCashTransactions = dto.AllowCashTransactions;
            // The ticket group sets its mode, printer, template looked up by id, and copies.
            // ResetPrintMode comes only after all four are assigned, and the same order holds for
            // the other three print groups.
            pos.TicketOptions.DefaultWhenPrint = dto.TicketDefaultWhenPrint.ToEnum<WhenPrint>();
            pos.TicketOptions.PrinterName = dto.TicketPrinterName;
            // dto.TicketTemplate must be non-null because its Id is read directly. The same
            // applies to every nested DTO reference read for a lookup below.
            pos.TicketOptions.PrintTemplate = this.templateRepository.FindById(dto.TicketTemplate.Id);
            pos.TicketOptions.NumberOfCopies = dto.TicketNumberOfCopies;
            pos.TicketOptions.ResetPrintMode();
         
            // The basic invoice options follow the same four-setting pattern as the ticket, with
            // their own printer, template and copy count.
            pos.BasicInvoiceOptions.DefaultWhenPrint = dto.BasicInvoiceDefaultWhenPrint.ToEnum<WhenPrint>();
            pos.BasicInvoiceOptions.PrinterName = dto.BasicInvoicePrinterName;
            pos.BasicInvoiceOptions.PrintTemplate = this.templateRepository.FindById(dto.BasicInvoiceTemplate.Id);
            pos.BasicInvoiceOptions.NumberOfCopies = dto.BasicInvoiceNumberOfCopies;
            pos.BasicInvoiceOptions.ResetPrintMode();
         
            // These two plain settings sit between the print groups. Where they are placed has no
            // effect on the print options around them.
            pos.CashdrawerPrinter = dto.CashdrawerPrinterName;
            pos.MakeBalanceOnCloseDay = dto.MakeBalanceOnCloseDay;

            // For the standard invoice and the delivery note, DefaultWhenPrint is assigned after
            // the template rather than first. Within a group only the position of ResetPrintMode
            // as the last call matters.
            pos.StandardInvoiceOptions.PrinterName = dto.StandardInvoicePrinterName;
            pos.StandardInvoiceOptions.PrintTemplate = this.templateRepository.FindById(dto.StandardInvoiceTemplate.Id);
            pos.StandardInvoiceOptions.DefaultWhenPrint = dto.StandardInvoiceDefaultWhenPrint.ToEnum<WhenPrint>();
            pos.StandardInvoiceOptions.NumberOfCopies = dto.StandardInvoiceNumberOfCopies;
            pos.StandardInvoiceOptions.ResetPrintMode();

            // The delivery note options are the fourth and last print group. Each group reads its
            // own template id from the DTO.
            pos.DeliveryNoteOptions.PrinterName = dto.DeliveryNotePrinterName;
            pos.DeliveryNoteOptions.PrintTemplate = this.templateRepository.FindById(dto.DeliveryNoteTemplate.Id);
            pos.DeliveryNoteOptions.DefaultWhenPrint = dto.DeliveryNoteDefaultWhenPrint.ToEnum<WhenPrint>();
            pos.DeliveryNoteOptions.NumberOfCopies = dto.DeliveryNoteNumberOfCopies;
            pos.DeliveryNoteOptions.ResetPrintMode();

            // The flow action after closing a ticket is converted from the DTO value with ToEnum.
            // The default product group that follows is resolved by both Id and Type through the
            // catalogue service, not through a repository.
            pos.AfterCloseTicketAction = dto.AfterCloseTicketAction.ToEnum<FlowAction>();
            
            //Set the default family.

            pos.DefaultProductGroup = this.catalogueService.GetProductGroup(dto.DefaultProductGroup.Id, dto.DefaultProductGroup.Type);
            pos.SearchMode = dto.SearchMode.ToEnum<SearchMode>();
            pos.PrintTotalBalanceOnCloseDay = dto.PrintTotalBalanceOnCloseDay;
            pos.ReportOptions.IncludeFamilySales = dto.ReportOptions.IncludeFamilySales;
            // Product sales are included only when family sales are included too. With
            // IncludeFamilySales false and IncludeProductSales true the result is false; with both
            // true it is true.
            pos.ReportOptions.IncludeProductSales = dto.ReportOptions.IncludeFamilySales && dto.ReportOptions.IncludeProductSales;            
            pos.ReportOptions.IncludeUserSales = dto.ReportOptions.IncludeUserSales;
            // The domain property UseCashControl is filled from the DTO property UseCashKeeper.
            // The two names differ, but they carry the same flag.
            pos.UseCashControl = dto.UseCashKeeper;
            pos.ShowLastSaleInLoginView = dto.ShowLastSaleInLoginView;
            pos.ReportOptions.IncludeDiscrepancyAmount = dto.ReportOptions.IncludeDiscrepancyAmount;
            pos.ReportOptions.IncludeInvitationsByUser = dto.ReportOptions.IncludeInvitationsByUser;
            // The display profile, warehouse and POS group are replaced by entities loaded by the
            // ids in the DTO. Each nested DTO reference must be non-null for its Id to be read.
            pos.ActionDisplayProfile = this.displayProfileRepository.FindById(dto.ActionDisplayProfile.Id);
            pos.Warehouse = this.warehouseRepository.FindById(dto.Warehouse.Id);
            pos.Group = this.posGroupRepository.FindById(dto.Group.Id);
            
            #region Scale

            // The port settings are copied one field at a time into the existing PortConfig of the
            // Pos rather than replacing that object. The local variable only shortens the reads
            // from the DTO.
            var scalePortConfig = dto.ScaleConfiguration.PortConfig;
            pos.ScaleConfiguration.ScaleEnabled = dto.ScaleConfiguration.ScaleEnabled;
            pos.ScaleConfiguration.PortConfig.PortName = scalePortConfig.PortName;
            pos.ScaleConfiguration.PortConfig.BaudRate = scalePortConfig.BaudRate;
            pos.ScaleConfiguration.PortConfig.Parity = scalePortConfig.Parity;
            pos.ScaleConfiguration.PortConfig.DataBits = scalePortConfig.DataBits;
            pos.ScaleConfiguration.PortConfig.StopBits = scalePortConfig.StopBits;
            pos.ScaleConfiguration.PortConfig.Handshake = scalePortConfig.Handshake;
            #endregion

            #region Customer Display

            // The customer display uses the same in-place copy as the scale: the enabled flag
            // first, then the six port fields from the DTO's own PortConfig.
            var customerDisplayportConfig = dto.CustomerDisplayConfiguration.PortConfig;
            pos.CustomerDisplayConfiguration.DisplayEnabled = dto.CustomerDisplayConfiguration.DisplayEnabled;
            pos.CustomerDisplayConfiguration.PortConfig.PortName = customerDisplayportConfig.PortName;
            pos.CustomerDisplayConfiguration.PortConfig.BaudRate = customerDisplayportConfig.BaudRate;
            pos.CustomerDisplayConfiguration.PortConfig.Parity = customerDisplayportConfig.Parity;
            pos.CustomerDisplayConfiguration.PortConfig.DataBits = customerDisplayportConfig.DataBits;
            pos.CustomerDisplayConfiguration.PortConfig.StopBits = customerDisplayportConfig.StopBits;
            pos.CustomerDisplayConfiguration.PortConfig.Handshake = customerDisplayportConfig.Handshake;
            #endregion

            // The entity is returned unsaved. Handle persists it with Save and audits it inside
            // the open transaction.
            return pos;
        }

        #endregion
    }
}
