/*
 * Builds the edit-screen DTO for an incoming delivery note. Header fields are copied, and the
 * supplier, warehouse, company and lines are each mapped by an injected mapper. Lookup lists of
 * all warehouses, suppliers and purchasable products are loaded on every call. Each line also gets
 * a purchase-order reference string of the form "orderId/documentNumber". These references come
 * from a list of orders built during one MapLines call, so lines from an order already found don't
 * query the repository again.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class IncomingDeliveryNoteToIncomingDeliveryNoteForEditionDTOMapper : IMapper<IncomingDeliveryNote, IncomingDeliveryNoteForEditionDTO>
    {
        /// <summary>
        /// Two supplier mappers give one DTO type: the note's SupplierDetails are mapped for the
        /// selected supplier and Supplier entities for the list, so both appear in the same shape.
        /// </summary>
        private readonly IMapper<SupplierDetails, SupplierDetailsDTO> supplierDetailsMapper;
        private readonly IMapper<Supplier, SupplierDetailsDTO> supplierMapper;
        private readonly IMapper<PurchasedProduct, PurchasedProductDTO> purchasedProductMapper;
        private readonly IProductLoader productLoader;
        private readonly ISupplierRepository supplierRepository;
        private readonly IMapper<Lot, LotInDocumentDTO> lotMapper;
        private readonly ICompanyRepository companyRepository;
        private readonly IMapper<Domain.Restaurant.Company, CompanyDTO> companyMapper;
        private readonly IMapper<Domain.Warehouse.Warehouse, WarehouseInListDTO> warehouseMapper;
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IPurchaseOrderRepository purchaseOrderRepository;

        public IncomingDeliveryNoteToIncomingDeliveryNoteForEditionDTOMapper(IMapper<SupplierDetails, SupplierDetailsDTO> supplierDetailsMapper, IProductLoader productLoader, ISupplierRepository supplierRepository, IMapper<Supplier, SupplierDetailsDTO> supplierMapper, IMapper<PurchasedProduct, PurchasedProductDTO> purchasedProductMapper, IMapper<Lot, LotInDocumentDTO> lotMapper, ICompanyRepository companyRepository, IMapper<Domain.Restaurant.Company, CompanyDTO> companyMapper, IMapper<Domain.Warehouse.Warehouse, WarehouseInListDTO> warehouseMapper, IPurchaseOrderRepository purchaseOrderRepository, IWarehouseRepository warehouseRepository)
        {
            this.supplierDetailsMapper = supplierDetailsMapper;
            this.lotMapper = lotMapper;
            this.companyRepository = companyRepository;
            this.companyMapper = companyMapper;
            this.warehouseMapper = warehouseMapper;
            this.warehouseRepository = warehouseRepository;
            this.purchaseOrderRepository = purchaseOrderRepository;
            this.purchasedProductMapper = purchasedProductMapper;
            this.supplierMapper = supplierMapper;
            this.productLoader = productLoader;
            this.supplierRepository = supplierRepository;
        }

        public IncomingDeliveryNoteForEditionDTO Map(IncomingDeliveryNote source)
        {
            var company = companyRepository.Get();
            // Every warehouse is listed; the note's own warehouse is mapped again on its own for
            // the Warehouse field.
            var warehouses = warehouseRepository.FindAll().Select(warehouseMapper.Map).ToArray();

            return new IncomingDeliveryNoteForEditionDTO
                       {
                           Id = source.Id,
                           DocumentNumber = source.DocumentNumber,
                           Date = source.Date,
                           Supplier = supplierDetailsMapper.Map(source.Supplier),
                           ExistingWarehouses = warehouses,
                           Warehouse = warehouseMapper.Map(source.Warehouse),
                           Lines = MapLines(source),
                           ExistingSuppliers = supplierRepository.FindAll().Select(x => supplierMapper.Map(x)).ToArray(),
                           ExistingProducts = productLoader.FindForPurchase(),
                           CashDiscount = source.CashDiscount,
                           DiscountPercentage = source.DiscountRate * 100,
                           Company = companyMapper.Map(company),
                           Notes = source.Notes
                       };
        }

        private IncomingDeliveryNoteLineForEditionDTO[] MapLines(IncomingDeliveryNote source)
        {
            // The list starts empty and is filled as the Select runs. ToArray forces the
            // enumeration here, so the orders found are kept only for this one call.
            var orders = new List<PurchaseOrder>();

            // Each line's reference is worked out before MapLine runs, so the order of lines
            // decides which one first loads a given order.
            return source.Lines.Select(line => MapLine(line, GetPurchaseOrderReference(line.PurchaseOrderLineId, orders))).ToArray();
        }

        private string GetPurchaseOrderReference(int? purchaseOrderLineId, List<PurchaseOrder> orders)
        {
            // Lines not linked to a purchase-order line get an empty reference and don't touch the
            // repository.
            if (!purchaseOrderLineId.HasValue)
            {
                return string.Empty;
            }

            // Searches orders already loaded by their line ids first; SingleOrDefault throws if
            // more than one loaded order holds that line id.
            var order = orders.SingleOrDefault(x => x.Lines.Any(line => line.Id == purchaseOrderLineId.Value));

            if (order == null)
            {
                // On a miss the order is fetched by line id and added, so later lines of the same
                // order are answered from the list.
                order = purchaseOrderRepository.FindByLineId(purchaseOrderLineId.Value);
                orders.Add(order);
            }

            // For example, an order with Id 12 and DocumentNumber 345 gives "12/345".
            return string.Format("{0}/{1}", order.Id, order.DocumentNumber);
        }

        private IncomingDeliveryNoteLineForEditionDTO MapLine(IncomingDeliveryNoteLine line, string purchaseOrderReference)
        {
            return new IncomingDeliveryNoteLineForEditionDTO
                {
                    Id = line.Id,
                    Product = purchasedProductMapper.Map(line.Product),
                    QuantityInPurchaseUnit = line.QuantityInPurchaseUnit,
                    PricePerPurchaseUnit = line.PricePerPurchaseUnit,
                    CashDiscount = line.CashDiscount,
                    DiscountPercentage = line.DiscountPercentage,
                    PurchaseOrderLineId = line.PurchaseOrderLineId,
                    Lot = lotMapper.Map(line.Lot),
                    SerialNumbers = line.SerialNumbers.ToArray(),
                    PurchaseOrderReference = purchaseOrderReference
                };
        }
    }
}
