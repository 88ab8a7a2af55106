/*
 * Applies a purchase order edit DTO to a domain PurchaseOrder, either a new one or the stored one
 * with the same Id. Header fields are copied first, with the warehouse reloaded by Id and the
 * supplier converted by a nested mapper. Lines are then reconciled against the DTO in three
 * passes: existing lines missing from it are removed, lines with Id 0 are added, and lines with a
 * nonzero Id are updated in place.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Collections.Generic;
    using System.Linq;
    using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
    using CALVILIO.POS.Bus.SystemManagement.DTOs;
    using CALVILIO.POS.Bus.Warehouse.DTOs;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Warehouse;

    public class PurchaseOrderForEditionDTOToPurchaseOrderMapper
        : IMapper<PurchaseOrderForEditionDTO, PurchaseOrder>
    {
        private readonly IPurchaseOrderRepository repository;
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IMapper<SupplierDetailsDTO, SupplierDetails> mapper;

        public PurchaseOrderForEditionDTOToPurchaseOrderMapper(IPurchaseOrderRepository repository,
                                                               IWarehouseRepository warehouseRepository,
                                                               IMapper<SupplierDetailsDTO, SupplierDetails> mapper)
        {
            this.repository = repository;
            this.warehouseRepository = warehouseRepository;
            this.mapper = mapper;
        }

        public PurchaseOrder Map(PurchaseOrderForEditionDTO dto)
        {
            // Id 0 means a new order; any other Id loads the stored order so it is updated rather
            // than replaced.
            PurchaseOrder purchaseOrder = dto.Id == 0 ? new PurchaseOrder() : repository.FindById(dto.Id);

            purchaseOrder.CashDiscount = dto.CashDiscount;
            // The DTO holds a percentage and the entity a rate: 15 becomes 0.15. Line discounts
            // use the same conversion.
            purchaseOrder.DiscountRate = dto.DiscountPercentage / 100;
            purchaseOrder.OrderDate = dto.OrderDate;
            purchaseOrder.DeliveryDate = dto.DeliveryDate;
            purchaseOrder.DocumentNumber = dto.DocumentNumber.Trim();
            purchaseOrder.Supplier = mapper.Map(dto.Supplier);
            purchaseOrder.Notes = dto.Notes;
            purchaseOrder.Warehouse = warehouseRepository.FindById(dto.Warehouse.Id);

            // Snapshot of the current lines: removal below changes purchaseOrder.Lines while
            // toBeRemoved is still being enumerated, and the update pass looks lines up in this
            // copy.
            var removedLines = purchaseOrder.Lines.ToList();

            // Lazy; an existing line is dropped only if no DTO line carries its Id.
            IEnumerable<PurchaseOrderLine> toBeRemoved = removedLines.Where(x => dto.Lines.All(nl => nl.Id != x.Id));

            foreach (PurchaseOrderLine removedLine in toBeRemoved)
                purchaseOrder.Remove(removedLine);

            IEnumerable<PurchaseOrderLineForEditionDTO> newLines = dto.Lines.Where(line => line.Id == 0);

            foreach (PurchaseOrderLineForEditionDTO newLine in newLines)
                purchaseOrder.AddLine(
                    BuildProduct(newLine.Product),
                    newLine.OrderedQuantityInPurchaseUnit,
                    0,
                    newLine.PricePerPurchaseUnit,
                    newLine.CashDiscount,
                    newLine.DiscountPercentage / 100);

            IEnumerable<PurchaseOrderLineForEditionDTO> modifiedLines = dto.Lines.Where(line => line.Id != 0);
            
            foreach (PurchaseOrderLineForEditionDTO newLine in modifiedLines)
            {
                PurchaseOrderLine line = removedLines.Single(x => x.Id == newLine.Id);

                line.CashDiscount = newLine.CashDiscount;
                line.DiscountRate = newLine.DiscountPercentage / 100;
                line.OrderedQuantityInPurchaseUnit = newLine.OrderedQuantityInPurchaseUnit;
                line.PricePerPurchaseUnit = newLine.PricePerPurchaseUnit;
            }

            return purchaseOrder;
        }

        /// <summary>
        /// Builds the product snapshot for a new line from the DTO's own values; no product is
        /// looked up.
        /// </summary>
        private static PurchasedProduct BuildProduct(PurchasedProductDTO product)
        {
            return new PurchasedProduct(
                product.Id,
                product.Name,
                product.VatId,
                product.VatRate,
                product.SurchargeRate,
                product.PurchaseToSaleUnitFactor,
                BuildAttributes(product.Attributes));
        }

        private static ProductAttributes BuildAttributes(ProductAttributesDTO attributes)
        {
            return new ProductAttributes(
                attributes.SizeId,
                attributes.SizeName,
                attributes.ColorId,
                attributes.ColorName);
        }
    }
}
