/*
 * Declares the warehouse request and response messages: serial-number and lot traceability,
 * incoming delivery notes, inventories, purchase orders, stock changes, stock and cost queries,
 * and product import and export. Every class derives from AbstractMessage and holds data only, and
 * most requests have a response named the same way. Entities follow one shape: Create (no input),
 * Edit (an Id) and Duplicate (an Id) return a ForEdition DTO, Save sends that DTO type back,
 * Delete takes an Id, and GetAll returns InList DTOs. Each class is a protobuf-net contract with
 * ImplicitFields.AllPublic, so its public properties are numbered in alphabetical order of name,
 * starting at 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;

namespace CALVILIO.POS.Bus.Warehouse.Messages
{
    /// <summary>
    /// Field numbers follow property names, not source order; here Movements is field 1. Renaming a
    /// property, or adding one that sorts before an existing one, renumbers the fields, and a peer
    /// built from the older class then reads values into the wrong properties.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddSerialNumberMovementsRequest : AbstractMessage
    {
        /// <summary>
        /// Same SerialNumberMovementDTO type that SearchSerialNumberMovementsResponse returns.
        /// protobuf-net writes nothing for an empty array, so the receiver sees null rather than an
        /// empty array.
        /// </summary>
        public SerialNumberMovementDTO[] Movements { get; set; }
    }

    /// <summary>
    /// Declares no properties; its wire content is only what AbstractMessage carries.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AddSerialNumberMovementsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Takes no input; the response's Data has the IncomingDeliveryNoteForEditionDTO type that
    /// SaveIncomingDeliveryNoteRequest.Data takes, so that data goes back through Save.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateIncomingDeliveryNoteRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateIncomingDeliveryNoteResponse : AbstractMessage
    {
        public IncomingDeliveryNoteForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Like the other Create requests it carries no fields; CreateInventoryResponse.Data is the
    /// InventoryForEditionDTO type that SaveInventoryRequest takes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateInventoryRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateInventoryResponse : AbstractMessage
    {
        public InventoryForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// CreateLotResponse.Data is a LotForEditionDTO, the type taken by both SaveLotRequest and
    /// ValidateLotRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateLotRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateLotResponse : AbstractMessage
    {
        public LotForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Unlike the other Create requests this one carries input, a purchase order in its edit DTO,
    /// and is answered with an array of RestockProposalDTO instead of a single Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateRestockProposalRequest : AbstractMessage
    {
        public PurchaseOrderForEditionDTO Order { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateRestockProposalResponse : AbstractMessage
    {
        /// <summary>
        /// An array, so an empty proposal reaches the receiver as null.
        /// </summary>
        public RestockProposalDTO[] Proposal { get; set; }
    }

    /// <summary>
    /// CreateStockChangeResponse.Data is the StockChangeForEditionDTO type that
    /// SaveStockChangeRequest takes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateStockChangeRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateStockChangeResponse : AbstractMessage
    {
        public StockChangeForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Delete requests carry only the entity's Id as field 1, and their responses declare no
    /// properties. An Id of 0 is sent like any other value; nothing in the message rejects it.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteIncomingDeliveryNoteRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteIncomingDeliveryNoteResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteInventoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteInventoryResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteLotRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteLotResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePurchaseOrderRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePurchaseOrderResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteStockChangeRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteStockChangeResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Duplicate requests name the source entity by Id; the response's Data has the same ForEdition
    /// type that the matching Save request takes, so the returned data goes back through that Save.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateIncomingDeliveryNoteRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateIncomingDeliveryNoteResponse : AbstractMessage
    {
        public IncomingDeliveryNoteForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateInventoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateInventoryResponse : AbstractMessage
    {
        public InventoryForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePurchaseOrderRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePurchaseOrderResponse : AbstractMessage
    {
        public PurchaseOrderForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateStockChangeRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateStockChangeResponse : AbstractMessage
    {
        public StockChangeForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Edit requests carry an Id and are answered with the entity's ForEdition DTO; the Create,
    /// Edit and Duplicate responses of one entity share that Data type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditIncomingDeliveryNoteRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditIncomingDeliveryNoteResponse : AbstractMessage
    {
        public IncomingDeliveryNoteForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditInventoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditInventoryResponse : AbstractMessage
    {
        public InventoryForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Lots have Create, Edit, Save, Delete and Validate messages, all built on LotForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditLotRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditLotResponse : AbstractMessage
    {
        public LotForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPurchaseOrderRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPurchaseOrderResponse : AbstractMessage
    {
        public PurchaseOrderForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditStockChangeRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditStockChangeResponse : AbstractMessage
    {
        public StockChangeForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Numbered Number = 1, ProductId = 2; SearchLotsRequest uses NumberPattern = 1, ProductId = 2,
    /// and both are answered with LotInListDTO arrays. A null Number is not written and arrives as
    /// null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindLotsByExactNumberRequest : AbstractMessage
    {
        public string Number { get; set; }
        public int ProductId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindLotsByExactNumberResponse : AbstractMessage
    {
        public LotInListDTO[] Lots { get; set; }
    }

    /// <summary>
    /// Takes no input; returns ProductForTraceabilityDTO items, the same DTO type that
    /// FindProductsForSerialNumbersResponse uses.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindProductsForLotsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindProductsForLotsResponse : AbstractMessage
    {
        public ProductForTraceabilityDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindProductsForSerialNumbersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FindProductsForSerialNumbersResponse : AbstractMessage
    {
        public ProductForTraceabilityDTO[] Products { get; set; }
    }

    /// <summary>
    /// GetAll requests carry no filter; each response returns its list in a property named All,
    /// typed with the entity's InList DTO. An empty list arrives as null, because protobuf-net
    /// writes nothing for an empty array.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllIncomingDeliveryNotesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllIncomingDeliveryNotesResponse : AbstractMessage
    {
        public IncomingDeliveryNoteInListDTO[] All { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllInventoriesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllInventoriesResponse : AbstractMessage
    {
        public InventoryInListDTO[] All { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPurchaseOrdersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPurchaseOrdersResponse : AbstractMessage
    {
        public PurchaseOrderInListDTO[] All { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllStockChangesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllStockChangesResponse : AbstractMessage
    {
        public StockChangeInListDTO[] All { get; set; }
    }

    /// <summary>
    /// ProductIds is field 1; a null or empty array reaches the receiver as null.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCostPricesRequest : AbstractMessage
    {
        public int[] ProductIds { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCostPricesResponse : AbstractMessage
    {
        public CostPriceDTO[] CostPrices { get; set; }
    }

    /// <summary>
    /// Numbered PosId = 1, ProductId = 2, while GetCurrentStockByProductRequest has ProductId = 1,
    /// WarehouseId = 2. Each class is numbered on its own, so a property with the same name can
    /// have a different number in another message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentStockByProductInPosRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int ProductId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentStockByProductInPosResponse : AbstractMessage
    {
        public CurrentStockDTO[] CurrentStock { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentStockByProductRequest : AbstractMessage
    {
        public int ProductId { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentStockByProductResponse : AbstractMessage
    {
        public CurrentStockDTO[] CurrentStock { get; set; }
    }

    /// <summary>
    /// Five properties numbered by name: ColorId = 1, Date = 2, ProductId = 3, SizeId = 4,
    /// WarehouseId = 5. Adding a property named Location would take number 3 and push ProductId to
    /// 4, SizeId to 5 and WarehouseId to 6, so both ends must be rebuilt together.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetExpectedStockInSaleUnitRequest : AbstractMessage
    {
        public int ColorId { get; set; }
        public DateTime Date { get; set; }
        public int ProductId { get; set; }
        public int SizeId { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetExpectedStockInSaleUnitResponse : AbstractMessage
    {
        /// <summary>
        /// One decimal, not an array like the current-stock responses.
        /// </summary>
        public decimal Stock { get; set; }
    }

    /// <summary>
    /// Takes no input; Products comes back as ProductForInventoryDTO items.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsForInventoryRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsForInventoryResponse : AbstractMessage
    {
        public ProductForInventoryDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsForPurchaseRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsForPurchaseResponse : AbstractMessage
    {
        public ProductForPurchaseDTO[] Products { get; set; }
    }

    /// <summary>
    /// Answers GetProductsToExportForInventoryRequest, which is declared in the
    /// CALVILIO.POS.Bus.Warehouse.Exporting namespace rather than this one; it holds the same
    /// ProductToExportDTO array as the purchase export response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsToExportForInventoryResponse : AbstractMessage
    {
        public ProductToExportDTO[] Products { get; set; }
    }

    /// <summary>
    /// Same shape as the inventory export request: Format = 1, WarehouseId = 2, with Format an enum
    /// from CALVILIO.POS.Common.Warehouse written out in full.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsToExportForPurchaseRequest : AbstractMessage
    {
        public CALVILIO.POS.Common.Warehouse.ProductExportFormat Format { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsToExportForPurchaseResponse : AbstractMessage
    {
        public ProductToExportDTO[] Products { get; set; }
    }

    /// <summary>
    /// Sends recipe items and gets a single decimal cost back.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRecipeCostPriceRequest : AbstractMessage
    {
        public RecipeItemDTO[] Items { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRecipeCostPriceResponse : AbstractMessage
    {
        public decimal CostPrice { get; set; }
    }

    /// <summary>
    /// Numbered PosId = 1, ProductId = 2, UpTo = 3; the warehouse variant below is ProductId = 1,
    /// UpTo = 2, WarehouseId = 3. Both answer with plain strings, not DTOs.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersInStockByPosRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public int ProductId { get; set; }
        public DateTime UpTo { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersInStockByPosResponse : AbstractMessage
    {
        public string[] SerialNumbers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersInStockByWarehouseRequest : AbstractMessage
    {
        public int ProductId { get; set; }
        public DateTime UpTo { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersInStockByWarehouseResponse : AbstractMessage
    {
        public string[] SerialNumbers { get; set; }
    }

    /// <summary>
    /// No filter; returns SerialNumberStockDTO items.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersStockRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSerialNumbersStockResponse : AbstractMessage
    {
        public SerialNumberStockDTO[] SerialNumbers { get; set; }
    }

    /// <summary>
    /// Takes the whole note DTO rather than an Id, and answers with PurchaseOrderForDeliveryDTO
    /// items.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteRequest : AbstractMessage
    {
        public IncomingDeliveryNoteForEditionDTO Note { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteResponse : AbstractMessage
    {
        public PurchaseOrderForDeliveryDTO[] Orders { get; set; }
    }

    /// <summary>
    /// ImportCompleteInventoryRequest and ImportPartialInventoryFromRequest have the same three
    /// properties and so the same numbers (Date = 1, InventoryCsvLines = 2, WarehouseId = 3), and
    /// both answer with InventoryLineForEditionDTO lines; only the type tells them apart.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportCompleteInventoryRequest : AbstractMessage
    {
        public DateTime Date { get; set; }
        public InventoryLineInFileDTO[] InventoryCsvLines { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportCompleteInventoryResponse : AbstractMessage
    {
        public InventoryLineForEditionDTO[] Lines { get; set; }
    }

    /// <summary>
    /// Import requests send lines read from a file as InFile DTOs and get ForEdition lines back,
    /// not a whole document; the purchase-order import takes the same PurchaseLineInFileDTO type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportIncomingDeliveryNoteRequest : AbstractMessage
    {
        public PurchaseLineInFileDTO[] PurchaseLines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportIncomingDeliveryNoteResponse : AbstractMessage
    {
        public IncomingDeliveryNoteLineForEditionDTO[] Lines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportPartialInventoryFromRequest : AbstractMessage
    {
        public DateTime Date { get; set; }
        public InventoryLineInFileDTO[] InventoryCsvLines { get; set; }
        public int WarehouseId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportPartialInventoryFromResponse : AbstractMessage
    {
        public InventoryLineForEditionDTO[] Lines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportPurchaseOrderRequest : AbstractMessage
    {
        public PurchaseLineInFileDTO[] PurchaseLines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportPurchaseOrderResponse : AbstractMessage
    {
        public PurchaseOrderLineForEditionDTO[] Lines { get; set; }
    }

    /// <summary>
    /// Stock-change import: StockChangeLineInFileDTO lines in, StockChangeLineForEditionDTO lines
    /// out.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportStockChangeRequest : AbstractMessage
    {
        public StockChangeLineInFileDTO[] StockChangeLines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportStockChangeResponse : AbstractMessage
    {
        public StockChangeLineForEditionDTO[] Lines { get; set; }
    }

    /// <summary>
    /// Save requests send back the ForEdition DTO that Create or Edit (and Duplicate, where one
    /// exists) returned; their responses declare no properties of their own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveIncomingDeliveryNoteRequest : AbstractMessage
    {
        public IncomingDeliveryNoteForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveIncomingDeliveryNoteResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveInventoryRequest : AbstractMessage
    {
        public InventoryForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveInventoryResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveLotRequest : AbstractMessage
    {
        public LotForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveLotResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePurchaseOrderRequest : AbstractMessage
    {
        public PurchaseOrderForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePurchaseOrderResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveStockChangeRequest : AbstractMessage
    {
        public StockChangeForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveStockChangeResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Answered with the same LotInListDTO array as FindLotsByExactNumberResponse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchLotsRequest : AbstractMessage
    {
        public string NumberPattern { get; set; }
        public int ProductId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchLotsResponse : AbstractMessage
    {
        public LotInListDTO[] Lots { get; set; }
    }

    /// <summary>
    /// Numbered ProductId = 1, SerialNumber = 2; the response lists SerialNumberMovementDTO items,
    /// the type AddSerialNumberMovementsRequest sends.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchSerialNumberMovementsRequest : AbstractMessage
    {
        public int ProductId { get; set; }
        public string SerialNumber { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SearchSerialNumberMovementsResponse : AbstractMessage
    {
        public SerialNumberMovementDTO[] Movements { get; set; }
    }

    /// <summary>
    /// Declares no properties.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdateCostPricesResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Products = 1, Supplier = 2: one supplier with many products, both in InList DTO shapes from
    /// the imported namespaces.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdateRegularSuppliersRequest : AbstractMessage
    {
        public ProductInListDTO[] Products { get; set; }
        public SupplierInListDTO Supplier { get; set; }
    }

    /// <summary>
    /// Takes the same LotForEditionDTO as SaveLotRequest and answers with a single NotificationDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateLotRequest : AbstractMessage
    {
        public LotForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateLotResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }
}
