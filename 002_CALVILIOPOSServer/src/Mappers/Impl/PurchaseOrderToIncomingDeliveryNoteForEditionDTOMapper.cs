/*
 * Builds a new, unsaved incoming delivery note from a purchase order, prefilled with what is still
 * owed. Map reads the company and all warehouses, suppliers and purchasable products so the form
 * has its choice lists. It copies supplier, warehouse, discounts and notes from the order and
 * hands each line with quantity still outstanding to MapLine. MapLine works out the remaining
 * quantity and stamps each line with a reference back to its order. Every call queries the
 * company, warehouse and supplier repositories and the product loader afresh.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PurchaseOrderToIncomingDeliveryNoteForEditionDTOMapper : IMapper<PurchaseOrder,
        IncomingDeliveryNoteForEditionDTO>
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

        public PurchaseOrderToIncomingDeliveryNoteForEditionDTOMapper(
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

        /// <summary>
        /// A line is kept only when its ordered quantity exceeds its delivered one in absolute
        /// value, so fully delivered lines drop out. Comparing absolutes treats negative quantities
        /// the same way: ordered -5 with delivered -2 is kept. The order's DiscountRate is a
        /// fraction and is scaled to a percentage, so 0.05 becomes 5.
        /// </summary>
        public IncomingDeliveryNoteForEditionDTO Map(PurchaseOrder source)
        {
            var company = companyRepository.Get();
            var existingWarehouses =
                warehouseRepository.FindAll().Select(warehouseMapper.Map).ToArray();

            // Id 0 and an empty DocumentNumber mark the note as a new document. The date comes
            // from SystemTime.NowTruncToSeconds at mapping time, not from the order.
            return new IncomingDeliveryNoteForEditionDTO
                       {
                           Id = 0,
                           DocumentNumber = "",
                           Date = SystemTime.NowTruncToSeconds(),
                           Supplier = supplierDetailsMapper.Map(source.Supplier),
                           ExistingWarehouses = existingWarehouses,
                           Warehouse = warehouseMapper.Map(source.Warehouse),
                           Lines = source.Lines.Where(x => Math.Abs(x.OrderedQuantityInPurchaseUnit) >
                                Math.Abs(x.DeliveredQuantityInPurchaseUnit)).Select(
                                    (Func<PurchaseOrderLine, IncomingDeliveryNoteLineForEditionDTO>)
                                    (x => MapLine(source, x))).ToArray(),
                           ExistingSuppliers =
                               supplierRepository.FindAll().Select(
                                   (Func<Supplier, SupplierDetailsDTO>)(x => supplierMapper.Map(x))).ToArray(),
                           ExistingProducts = productLoader.FindForPurchase(),
                           CashDiscount = source.CashDiscount,
                           DiscountPercentage = source.DiscountRate*100,
                           Company = companyMapper.Map(company),
                           Notes = source.Notes
                       };
        }

        /// <summary>
        /// The quantity is what is left to deliver, ordered minus delivered: 10 ordered and 4
        /// delivered gives 6, and -5 with -2 gives -3. The line's id fills both Id and
        /// PurchaseOrderLineId. The reference joins the order's id and document number with a
        /// slash, so order 12 numbered "A-7" gives "12/A-7".
        /// </summary>
        private IncomingDeliveryNoteLineForEditionDTO MapLine(PurchaseOrder order,
                                                              PurchaseOrderLine line)
        {
            return new IncomingDeliveryNoteLineForEditionDTO
                       {
                           Id = line.Id,
                           Product = purchasedProductMapper.Map(line.Product),
                           QuantityInPurchaseUnit = line.OrderedQuantityInPurchaseUnit -
                                         line.DeliveredQuantityInPurchaseUnit,
                           PricePerPurchaseUnit = line.PricePerPurchaseUnit,
                           CashDiscount = line.CashDiscount,
                           DiscountPercentage = line.DiscountPercentage,
                           PurchaseOrderLineId = line.Id,
                           PurchaseOrderReference = string.Format("{0}/{1}", order.Id, order.DocumentNumber),
                       };
        }
    }
}
