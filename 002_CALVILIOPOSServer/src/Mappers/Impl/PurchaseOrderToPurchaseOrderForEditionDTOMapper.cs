/*
 * Prepares a purchase order for its edit form: the order's own header and every line, plus the
 * lists the form chooses from. Map first reads the company and maps all warehouses, then copies
 * the order's fields. It maps the order's supplier through the supplier-details mapper and each
 * line through MapLine. ExistingSuppliers is filled from every supplier in the repository,
 * converted by a second mapper, and products come from the product loader's FindForPurchase. No
 * line is filtered out, so fully delivered lines appear too.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PurchaseOrderToPurchaseOrderForEditionDTOMapper : IMapper<PurchaseOrder, PurchaseOrderForEditionDTO>
    {
        private readonly IMapper<SupplierDetails, SupplierDetailsDTO> supplierDetailsMapper;
        private readonly IMapper<Supplier, SupplierDetailsDTO> supplierMapper;
        private readonly IMapper<PurchasedProduct, PurchasedProductDTO> purchasedProductMapper;
        private readonly IProductLoader productLoader;
        private readonly ISupplierRepository supplierRepository;

        private readonly ICompanyRepository companyRepository;
        private readonly IMapper<CALVILIO.POS.Domain.Restaurant.Company, CompanyDTO> companyMapper;
        private readonly IMapper<Warehouse, WarehouseInListDTO> warehouseMapper;
        private readonly IWarehouseRepository warehouseRepository;

        /// <summary>
        /// Each of the nine injected collaborators is used by Map or MapLine. The two supplier
        /// mappers take different source types: SupplierDetails for the order's own supplier and
        /// Supplier for the repository list.
        /// </summary>
        public PurchaseOrderToPurchaseOrderForEditionDTOMapper(
            IMapper<SupplierDetails, SupplierDetailsDTO> supplierDetailsMapper,
            IProductLoader productLoader, ISupplierRepository supplierRepository,
            IMapper<Supplier, SupplierDetailsDTO> supplierMapper,
            IMapper<PurchasedProduct, PurchasedProductDTO> purchasedProductMapper,
            ICompanyRepository companyRepository,
            IMapper<CALVILIO.POS.Domain.Restaurant.Company, CompanyDTO> companyMapper,
            IMapper<Warehouse, WarehouseInListDTO> warehouseMapper,
            IWarehouseRepository warehouseRepository)
        {
            this.supplierDetailsMapper = supplierDetailsMapper;
            
            this.companyRepository = companyRepository;
            this.companyMapper = companyMapper;
            this.warehouseMapper = warehouseMapper;
            this.warehouseRepository = warehouseRepository;
            this.purchasedProductMapper = purchasedProductMapper;
            this.supplierMapper = supplierMapper;
            this.productLoader = productLoader;
            this.supplierRepository = supplierRepository;
        }

        public PurchaseOrderForEditionDTO Map(PurchaseOrder source)
        {
            var company = companyRepository.Get();
            var existingWarehouses =
                warehouseRepository.FindAll().Select(warehouseMapper.Map).ToArray();

            // Id and DocumentNumber keep the existing order's values, unlike the delivery note
            // mapper, which starts a new document with id 0. DiscountRate is a fraction sent as a
            // percentage, so 0.15 becomes 15.
            return new PurchaseOrderForEditionDTO
                       {
                           Id = source.Id,
                           DocumentNumber = source.DocumentNumber,
                           OrderDate = source.OrderDate,
                           DeliveryDate = source.DeliveryDate,
                           Supplier = supplierDetailsMapper.Map(source.Supplier),
                           ExistingWarehouses = existingWarehouses,
                           Warehouse = warehouseMapper.Map(source.Warehouse),
                           Lines = source.Lines.Select(MapLine).ToArray(),
                           ExistingSuppliers = supplierRepository.FindAll().Select(x => supplierMapper.Map(x)).ToArray(),
                           ExistingProducts = productLoader.FindForPurchase(),
                           CashDiscount = source.CashDiscount,
                           DiscountPercentage = source.DiscountRate*100,
                           Company = companyMapper.Map(company),
                           Notes = source.Notes
                       };
        }

        /// <summary>
        /// Ordered and delivered quantities are copied as they are, with no remaining-quantity
        /// arithmetic, so the form can show both. The delivered value goes into a property spelt
        /// DeliveredQuantityInPurchaseUnits.
        /// </summary>
        private PurchaseOrderLineForEditionDTO MapLine(PurchaseOrderLine line)
        {
            return new PurchaseOrderLineForEditionDTO
                       {
                           Id = line.Id,
                           Product = purchasedProductMapper.Map(line.Product),
                           OrderedQuantityInPurchaseUnit = line.OrderedQuantityInPurchaseUnit,
                           DeliveredQuantityInPurchaseUnits = line.DeliveredQuantityInPurchaseUnit,
                           PricePerPurchaseUnit = line.PricePerPurchaseUnit,
                           CashDiscount = line.CashDiscount,
                           DiscountPercentage = line.DiscountPercentage
                       };
        }
    }
}
