/*
 * Saves a product edited on the client in one unit-of-work transaction that is committed at the
 * end. The edit DTO becomes a new or existing Product entity, the product is saved, and its sale
 * price is set in each price list the request names. An audit event is then registered. Related
 * entities such as family, VAT, size and color groups, suppliers, categories, warehouses and
 * recipe ingredients are found by Id through the injected repositories. GetProduct fixes the order
 * of the steps, because barcode and storage handling read the size and color groups it assigns
 * first.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Ordering;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class SaveProductHandler : AbstractMessageHandler<SaveProductRequest>
    {
        private readonly IProductRepository productRepository;
        private readonly IFamilyRepository familyRepository;
        private readonly IVatRepository vatRepository;
        private readonly ICategoryRepository categoryRepository;
        private readonly IPriceListRepository priceListRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IStyleService styleService;
        private readonly ISupplierRepository supplierRepository;
        private readonly ISizeGroupRepository sizeGroupRepository;
        private readonly IColorGroupRepository colorGroupRepository;
        private readonly IMapper<ProductBarcodeDTO, ProductBarcode> barcodeMapper;
        private readonly ICostPriceCalculator costPriceCalculator;
        private readonly IWarehouseRepository warehouseRepository;

        public SaveProductHandler(IProductRepository productRepository, ICategoryRepository categoryRepository, IFamilyRepository familyRepository, IVatRepository vatRepository, IAuditEventDAO auditory, IPriceListRepository priceListRepository, IStyleService styleService, ISupplierRepository supplierRepository, ISizeGroupRepository sizeGroupRepository, IColorGroupRepository colorGroupRepository, IMapper<ProductBarcodeDTO, ProductBarcode> barcodeMapper, ICostPriceCalculator costPriceCalculator, IWarehouseRepository warehouseRepository)
        {
            this.productRepository = productRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.warehouseRepository = warehouseRepository;
            this.barcodeMapper = barcodeMapper;
            this.colorGroupRepository = colorGroupRepository;
            this.sizeGroupRepository = sizeGroupRepository;
            this.supplierRepository = supplierRepository;
            this.styleService = styleService;
            this.priceListRepository = priceListRepository;
            this.vatRepository = vatRepository;
            this.familyRepository = familyRepository;
            this.categoryRepository = categoryRepository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveProductRequest message)
        {
            using (var scope = UnitOfWork.Current.BeginTransaction())
            {
                var product = this.GetProduct(message.Data);
                this.productRepository.Save(product);

                // Each request price must name an existing price list; First throws
                // InvalidOperationException when no list has that Id, and Commit is not reached.
                // SetPrice runs after GetProduct and Save, so it receives the product's Id and the
                // cost price set by UpdateCostPrice.
                var priceLists = this.priceListRepository.FindAll();
                foreach (var productPrice in message.Data.Prices)
                {
                    var priceId = productPrice.PriceListId;
                    var priceList = priceLists.First(p => p.Id == priceId);
                    priceList.SetPrice(product.Id, product.CostPrice, productPrice.Price, ReferenceCostPriceUpdateMode.Undefined);
                }

                // The audit event is registered before Commit, inside the same transaction.
                this.auditory.Register((AuditEventDTO)Audit.Event(AuditEventType.ProductSaved, message).Text(Res.Msg.MSG_PRODUCT_SAVED, Audit.String(product)).Details(Audit.Details(product)));
                scope.Commit();
                return new SaveProductResponse();
            }
        }

        private Supplier[] GetRegularSuppliers(ProductForEditionDTO product)
        {
            // Supplier Ids for which the repository returns null are dropped rather than failing
            // the save.
            return (from x in product.RegularSuppliers select this.supplierRepository.FindById(x.Id)).Where(x => x != null).ToArray();
        }

        private Product GetProduct(ProductForEditionDTO data)
        {
            // An Id of 0 means a new product, as sent by the create and duplicate handlers; any
            // other Id loads the stored product, whose fields are then overwritten.
            var product = data.Id == 0 ? new Product() : this.productRepository.FindById(data.Id);

            product.Name = data.Name.Trim();
            // Size and color groups are set only for size-and-color products and are cleared
            // otherwise. They must be assigned before AddBarcodes and AddStorageOptions, which
            // read their values.
            product.SizeGroup = data.IsSoldBySizeAndColor ? this.sizeGroupRepository.FindById(data.SelectedSizeGroup.Id) : null;
            product.ColorGroup = data.IsSoldBySizeAndColor ? this.colorGroupRepository.FindById(data.SelectedColorGroup.Id) : null;
            // Changes the incoming DTO itself, so size-and-color barcodes are ignored for a
            // product not sold by size and color.
            data.SizingAndColorBarcodes = data.IsSoldBySizeAndColor ? data.SizingAndColorBarcodes : null;
            this.AddBarcodes(data, product);
            // A null price look-up code is stored as an empty string.
            product.PriceLookUpCode = (data.PriceLookUpCode ?? "").Trim();
            product.Family = this.familyRepository.FindById(data.Family.Id);
            this.styleService.Synchronize(data.Style, product.Style);
            product.Vat = this.vatRepository.FindById(data.Vat.Id);
            product.Saleable = data.Saleable;
            product.IsSoldByWeight = data.IsSoldByWeight;
            product.PrintMode = data.DisablePrintIfPriceIsZero ? ProductPrintMode.NotPrint : ProductPrintMode.Print;

            product.SetCategories(this.GetCategories(data));
            product.SetRegularSuppliers(this.GetRegularSuppliers(data));
            product.Origin = data.Origin.ToEnum<ProductOrigin>();

            this.AddStorageOptions(data, product);
            product.UseAsDirectSale = data.UseAsDirectSale;
            product.ShelfInfo = new ShelfPriceInfo(data.ShelfInfoReferenceUnits, data.ShelfInfoReferenceQuantity, data.ShelfInfoActualQuantity);
            this.AddIngredients(data, product);
            // Runs after AddIngredients has rebuilt the recipe; Handle later passes the resulting
            // CostPrice to each price list.
            product.UpdateCostPrice(data.CostPrice, this.costPriceCalculator);
            ApplyPurchaseOptions(data, product);

            product.HasTraceability = data.HasTraceability;
            // When traceability is off, the previous TraceabilityMode is left as it was.
            if (data.HasTraceability)
            {
                product.TraceabilityMode = data.TraceabilityMode.ToEnum<TraceabilityMode>();
            }

            // Lot control on sale needs all three conditions. For example, HasLotControlOnSale
            // true with traceability off gives false, and so does any mode other than Global.
            product.HasLotControlOnSale = data.HasLotControlOnSale && data.HasTraceability && data.TraceabilityMode.ToEnum<TraceabilityMode>() == TraceabilityMode.Global;

            return product;
        }

        /// <summary>
        /// Builds the whole barcode list and passes it to SetBarcodes in one call. Regular barcodes
        /// are trimmed, and size-and-color barcodes are kept only when both their size and their
        /// color belong to the product's groups.
        /// </summary>
        private void AddBarcodes(ProductForEditionDTO data, Product product)
        {
            var barcodes = new System.Collections.Generic.List<ProductBarcode>();
            if (data.RegularBarcodes != null)
            {
                barcodes.AddRange(data.RegularBarcodes.Select(x => new ProductBarcode(x.Trim())));
            }

            if (data.IsSoldBySizeAndColor && data.SizingAndColorBarcodes != null)
            {
                // For example, with sizes {1, 2} and colors {5}, a barcode for size 3 and color 5
                // is dropped without error.
                var sizes = product.SizeGroup.GetValues().Select(x => x.Id).ToArray();
                var colors = product.ColorGroup.GetValues().Select(x => x.Id).ToArray();
                barcodes.AddRange(from x in data.SizingAndColorBarcodes where sizes.Contains(x.Size.Id) && colors.Contains(x.Color.Id) select this.barcodeMapper.Map(x));
            }

            product.SetBarcodes(barcodes.ToArray());
        }

        /// <summary>
        /// Stores the regular options and returns early for a product not sold by size and color.
        /// Otherwise it keeps only size-and-color options whose size and color are in the product's
        /// groups and attaches the matching group values.
        /// </summary>
        private void AddStorageOptions(ProductForEditionDTO data, Product product)
        {
            product.IsSoldBySizeAndColor = data.IsSoldBySizeAndColor;
            if (!product.IsSoldBySizeAndColor)
            {
                var options = data.RegularStorageOptions.Select(x => new StorageOptions(this.warehouseRepository.FindById(x.Warehouse.Id), x.Location, x.MinStock, x.MaxStock)).ToArray();
                product.SetStorageOptions(options);
                return;
            }

            var sizes = product.SizeGroup.GetValues();
            var colors = product.ColorGroup.GetValues();

            // The filter has already checked both Ids, so SingleOrDefault always finds a value
            // here; it throws if a group holds the same Id twice.
            var sizeAndColorstorageOptions = (from x in data.SizeAndColorStorageOptions where x.Color.Id.IsIn(colors.Select(c => c.Id).ToArray()) && x.Size.Id.IsIn(sizes.Select(s => s.Id).ToArray()) select new StorageOptions(this.warehouseRepository.FindById(x.Warehouse.Id), x.Location, x.MinStock, x.MaxStock, sizes.SingleOrDefault(s => s.Id == x.Size.Id), colors.SingleOrDefault(s => s.Id == x.Color.Id))).ToArray();
            product.SetStorageOptions(sizeAndColorstorageOptions);
        }

        /// <summary>
        /// Purchase VAT and the unit factor are taken from the request only for the OutOfSalePoint
        /// origin; every other origin gets no purchase VAT and a factor of 1.
        /// </summary>
        private void ApplyPurchaseOptions(ProductForEditionDTO data, Product product)
        {
            product.HasStockControl = data.HasStockControl;
            if (data.Origin.ToEnum<ProductOrigin>() == ProductOrigin.OutOfSalePoint)
            {
                product.PurchaseVat = this.vatRepository.FindById(data.PurchaseVat.Id);
                product.PurchaseToSaleUnitFactor = data.PurchaseToSaleUnitFactor;
            }
            else
            {
                product.PurchaseVat = null;
                product.PurchaseToSaleUnitFactor = 1m;
            }
        }

        private void AddIngredients(ProductForEditionDTO data, Product product)
        {
            // The recipe is cleared and rebuilt from the request, so items removed on the client
            // disappear. Each ingredient is looked up by Id and added with its quantity in sale
            // units.
            product.Recipe.Clear();
            data.Recipe.RecipeItems.Each(x => product.Recipe.Add(this.productRepository.FindById(x.Ingredient.Id), x.QuantityInSaleUnit));
        }

        private System.Collections.Generic.IEnumerable<Category> GetCategories(ProductForEditionDTO data)
        {
            // Category Ids for which the repository returns null are skipped, as with suppliers.
            return (from c in data.Categories select this.categoryRepository.FindById(c.Id)).Where(x => x != null).ToArray();
        }
    }
}
