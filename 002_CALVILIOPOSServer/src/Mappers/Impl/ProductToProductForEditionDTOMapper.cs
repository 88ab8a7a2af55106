/*
 * Builds the data object for a product edit screen from one Product. It copies the product's own
 * values, maps its related entities through injected per-type mappers, and adds selection lists
 * read from the repositories: categories, families, suppliers, color groups, size groups and
 * enabled VATs. Stock figures come from the stock service in two ways. Map takes one global
 * summary for the product, and two helpers build storage options from per-warehouse current stock.
 * Regular products get one row per warehouse, and sized products get one row per warehouse, size
 * and color.
 */
using System.Collections.Generic;
using System.Linq;

using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Services;

using CALVILIO.Common.System;
using CALVILIO.Common.Extensions;

using EnumEx = CALVILIO.Common.System.EnumEx;


namespace CALVILIO.POS.Server.Mappers.Impl
{
    /// <summary>
    /// All collaborators arrive through the constructor and are held in read-only fields, so one
    /// instance can map any number of products.
    /// </summary>
    public class ProductToProductForEditionDTOMapper : IMapper<Product, ProductForEditionDTO>
    {
        /// <summary>
        /// Used only to fetch every ingredient for the recipe selection list.
        /// </summary>
        private readonly IProductLoader productLoader;
        /// <summary>
        /// Provides the global stock summary in Map and per-warehouse current stock and upcoming
        /// deliveries.
        /// </summary>
        private readonly IStockService stockService;
        private readonly ICategoryRepository categoryRepository;
        private readonly IVatRepository vatRepository;
        private readonly IFamilyRepository familyRepository;
        /// <summary>
        /// Its FindAll result drives both storage-option helpers, so every stored warehouse
        /// produces rows.
        /// </summary>
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IPriceListRepository priceListRepository;
        private readonly IPriceListMapper priceListMapper;
        private readonly IMapper<Category, CategoryInListDTO> categoryMapper;
        private readonly IMapper<Vat, VatDTO> vatMapper;
        private readonly IMapper<Family, FamilyInListDTO> familyMapper;
        private readonly IMapper<Domain.Style, CALVILIO.POS.Bus.Common.DTOs.StyleForEditionDTO> styleMapper;
        private readonly IMapper<Product, RecipeForEditionDTO> recipeMapper;
        private readonly IMapper<Supplier, SupplierInListDTO> supplierMapper;
        private readonly IMapper<SizeGroup, SizeGroupInListDTO> sizeGroupMapper;
        private readonly IMapper<ColorGroup, ColorGroupInListDTO> colorGroupMapper;
        private readonly ISizeGroupRepository sizeGroupRepository;
        private readonly IColorGroupRepository colorGroupRepository;
        private readonly ISupplierRepository supplierRepository;
        private readonly IMapper<ProductBarcode, ProductBarcodeDTO> barcodeMapper;
        /// <summary>
        /// Consulted only when the product's origin is Supplies; other origins report the stored
        /// cost price.
        /// </summary>
        private readonly ICostPriceCalculator costPriceCalculator;

        /// <summary>
        /// Parameters come in a different order than the assignments below, but each is stored in
        /// the field of the same name.
        /// </summary>
        public ProductToProductForEditionDTOMapper(IProductLoader productLoader, 
            ICategoryRepository categoryRepository,
            IVatRepository vatRepository,
            IFamilyRepository familyRepository,
            IWarehouseRepository warehouseRepository,
            IPriceListRepository priceListRepository,
            IMapper<Category, CategoryInListDTO> categoryMapper,
            IMapper<Domain.Style, CALVILIO.POS.Bus.Common.DTOs.StyleForEditionDTO> styleMapper,
            IMapper<Vat, VatDTO> vatMapper,
            IMapper<Family, FamilyInListDTO> familyMapper,
            IPriceListMapper priceListMapper,
            IMapper<Product, RecipeForEditionDTO> recipeMapper,
            IMapper<Supplier, SupplierInListDTO> supplierMapper,
            ISupplierRepository supplierRepository,
            IMapper<SizeGroup, SizeGroupInListDTO> sizeGroupMapper,
            IMapper<ColorGroup, ColorGroupInListDTO> colorGroupMapper,
            ISizeGroupRepository sizeGroupRepository,
            IColorGroupRepository colorGroupRepository,
            IMapper<ProductBarcode, ProductBarcodeDTO> barcodeMapper,
            IStockService stockService,
            ICostPriceCalculator costPriceCalculator)
        {
            this.costPriceCalculator = costPriceCalculator;
            this.stockService = stockService;
            this.productLoader = productLoader;
            this.barcodeMapper = barcodeMapper;
            this.colorGroupRepository = colorGroupRepository;
            this.sizeGroupRepository = sizeGroupRepository;
            this.colorGroupMapper = colorGroupMapper;
            this.sizeGroupMapper = sizeGroupMapper;
            this.supplierMapper = supplierMapper;
            this.supplierRepository = supplierRepository;
            this.recipeMapper = recipeMapper;
            this.priceListMapper = priceListMapper;
            this.priceListRepository = priceListRepository;
            this.familyMapper = familyMapper;
            this.vatMapper = vatMapper;
            this.styleMapper = styleMapper;
            this.categoryMapper = categoryMapper;
            this.familyRepository = familyRepository;
            this.warehouseRepository = warehouseRepository;
            this.vatRepository = vatRepository;
            this.categoryRepository = categoryRepository;
            this.stockService = stockService;
        }

        /// <summary>
        /// Used by Map for both the product's own categories and the full category list. It gives
        /// one DTO per input category in input order, and ToArray enumerates the sequence once.
        /// </summary>
        public CategoryInListDTO[] MapToCategoryInListDTO(IEnumerable<Category> categories)
        {
            return categories.
                Select(
                    c =>
                    categoryMapper.Map(c)).ToArray();
        }

        /// <summary>
        /// Each call runs FindAll on every repository, so the selection lists reflect the data
        /// stored when mapping happens.
        /// </summary>
        public ProductForEditionDTO Map(Product source)
        {
            // Read once so that GlobalStock, CurrentStockQuantity, LastInputDate and
            // LastInputPrice all come from the same result.
            StockInfoDTO stockInfo = this.stockService.GetGlobalStockInfo(source.Id);
            // Enum-backed fields (traceability mode, origin) go out as descriptions, alongside the
            // list of all descriptions for that enum. Regular barcodes are reduced to their
            // values, while size and color barcodes keep their full mapped form. For CostPrice, a
            // product whose Origin is Supplies gets
            // costPriceCalculator.GetUpdatedCostPrice(source), and any other origin returns
            // source.CostPrice unchanged.
            return new ProductForEditionDTO
            {
                Id = source.Id,
                Name = source.Name,
                RegularBarcodes = source.GetRegularBarcodes().Select(p => p.Value).ToArray(),
                SizingAndColorBarcodes = source.GetSizingAndColorBarcodes().Select(p => this.barcodeMapper.Map(p)).ToArray(),
                PriceLookUpCode = source.PriceLookUpCode,
                Style = styleMapper.Map(source.Style),
                HasStockControl = source.HasStockControl,
                HasTraceability = source.HasTraceability,
                PurchaseToSaleUnitFactor = source.PurchaseToSaleUnitFactor,
                ExistingTraceabilityModes = EnumEx.GetDescriptions<TraceabilityMode>(),
                TraceabilityMode = source.TraceabilityMode.GetDescription(),
                GlobalStock = stockInfo.Quantity,
                CurrentStockQuantity = stockInfo.Quantity,
                LastInputDate = stockInfo.LastInputDate,
                LastInputPrice = stockInfo.LastInputPrice,
                Categories = MapToCategoryInListDTO(source.GetCategories()),
                ExistingCategories = MapToCategoryInListDTO(categoryRepository.FindAll()),
                Vat = vatMapper.Map(source.Vat),
                PurchaseVat = vatMapper.Map(source.PurchaseVat),
                ExistingVats = this.vatRepository.FindAll().Where(v => v.Enabled).Select(v => this.vatMapper.Map(v)).ToArray(),
                Family = this.familyMapper.Map(source.Family),
                ExistingFamilies = this.familyRepository.FindAll().Select(f => this.familyMapper.Map(f)).ToArray(),
                Prices = this.priceListMapper.Map(this.priceListRepository.FindAll(), source.Id),
                ExistingOrigins = EnumEx.GetDescriptions<ProductOrigin>(),
                Origin = source.Origin.GetDescription(),
                ExistingIngredients = productLoader.GetAllIngredients(),
                Recipe = this.recipeMapper.Map(source),
                Saleable = source.Saleable,
                IsSoldByWeight = source.IsSoldByWeight,
                DisablePrintIfPriceIsZero = source.PrintMode == Common.Restaurant.ProductPrintMode.PrintAlways,
                UseAsDirectSale = source.UseAsDirectSale,
                RegularSuppliers = source.GetRegularSuppliers().Select(x => this.supplierMapper.Map(x)).ToArray(),
                ExistingSuppliers = this.supplierRepository.FindAll().Select(x => this.supplierMapper.Map(x)).ToArray(),
                ExistingColorGroups = this.colorGroupRepository.FindAll().Select(x => this.colorGroupMapper.Map(x)).ToArray(),
                ExistingSizeGroups = this.sizeGroupRepository.FindAll().Select(x => this.sizeGroupMapper.Map(x)).ToArray(),
                SelectedColorGroup = this.colorGroupMapper.Map(source.ColorGroup),
                SelectedSizeGroup = this.sizeGroupMapper.Map(source.SizeGroup),
                IsSoldBySizeAndColor = source.IsSoldBySizeAndColor,
                UpcomingDeliveries = this.stockService.GetUpcomingDeliveries(source.Id).ToArray(),
                CostPrice = source.Origin != ProductOrigin.Supplies ? source.CostPrice : costPriceCalculator.GetUpdatedCostPrice(source),
                RegularStorageOptions = this.GetRegularStorageOptions(source),
                SizeAndColorStorageOptions = this.GetSizeAndColorStorageOptions(source),
                ShelfInfoActualQuantity = source.ShelfInfo.ActualQuantity,
                ShelfInfoReferenceQuantity = source.ShelfInfo.ReferenceQuantity,
                ShelfInfoReferenceUnits = source.ShelfInfo.ReferenceUnits,
                HasLotControlOnSale = source.HasLotControlOnSale
            };
        }

        /// <summary>
        /// Yields one entry per warehouse in FindAll order, even where the product has no stock
        /// there. CurrentStock adds up every row returned for this product in that warehouse, and
        /// an empty result sums to 0.
        /// </summary>
        private StorageOptionsDTO[] GetRegularStorageOptions(Product source)
        {
            return this.warehouseRepository.FindAll().Select(warehouse =>
            {
                // Location and min/max limits come from the product's own settings for the
                // warehouse, not from the stock service.
                var storageOptions = source.GetStorageOptions(warehouse);
                return new StorageOptionsDTO
                {
                    CurrentStock = this.stockService.GetCurrentStock(warehouse.Id, new[] { source.Id }).Sum(y => y.Stock),
                    Location = storageOptions.Location,
                    MaxStock = storageOptions.MaxStock,
                    MinStock = storageOptions.MinStock,
                    Warehouse = new WarehouseInListDTO { Id = warehouse.Id, Name = warehouse.Name }
                };
            }).ToArray();
        }

        /// <summary>
        /// Produces one row for each warehouse, size and color combination, ordered by warehouse,
        /// then size, then color. For example, 2 warehouses, 3 sizes and 4 colors give 24 rows. An
        /// empty size or color group yields no rows at all.
        /// </summary>
        private StorageOptionsDTO[] GetSizeAndColorStorageOptions(Product source)
        {
            // Size and color values are read once, outside the warehouse loop, and reused for
            // every warehouse.
            IList<Size> sizes = source.SizeGroup.GetValues();
            IList<Color> colors = source.ColorGroup.GetValues();
            return
                this.warehouseRepository.FindAll().SelectMany(
                    warehouse =>
                    {
                        // The stock call is made once per warehouse, and each size and color pair
                        // then filters its result in memory.
                        IEnumerable<CurrentStockDTO> productStock =
                            this.stockService.GetCurrentStock(warehouse.Id, new[] { source.Id });
                        return
                            sizes.SelectMany(size =>
                            colors.Select(color =>
                            {
                                var storageOptions = source.GetStorageOptions(warehouse, size, color);
                                // Rows match on size Id and color Id, and several rows for the
                                // same pair are added together. For example, rows of 2 and 3 for
                                // the same size and color give 5, and no matching row gives 0.
                                decimal currentStock = productStock
                                        .Where(x => x.Size.Id == size.Id && x.Color.Id == color.Id)
                                        .Sum(x => x.Stock);

                                // The color and size written here are taken from the storage
                                // options returned for the pair, not from the loop variables.
                                return new StorageOptionsDTO
                                {
                                    CurrentStock = currentStock,
                                    Location = storageOptions.Location,
                                    MaxStock = storageOptions.MaxStock,
                                    MinStock = storageOptions.MinStock,
                                    Warehouse = new WarehouseInListDTO { Id = warehouse.Id, Name = warehouse.Name },
                                    Color = new Bus.Common.DTOs.ColorDTO { Id = storageOptions.Color.Id, Name = storageOptions.Color.Name, Value = storageOptions.Color.Value },
                                    Size = new Bus.Common.DTOs.SizeDTO { Id = storageOptions.Size.Id, Name = storageOptions.Size.Name, }
                                };
                            }));
                    }).ToArray();
        }
    }
}
