/*
 * Projects a purchase order into the view used to record a delivery against it, keeping only lines
 * still awaiting goods. Each kept line shows its pending quantity and starts with a delivering
 * quantity of zero for the user to fill in. The header carries amounts, dates and discounts
 * straight from the order.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PurchaseOrderToPurchaseOrderForDeliveryDTOMapper : IMapper<PurchaseOrder, PurchaseOrderForDeliveryDTO>
    {
        private readonly IMapper<PurchasedProduct, PurchasedProductDTO> productMapper;

        public PurchaseOrderToPurchaseOrderForDeliveryDTOMapper(
            IMapper<PurchasedProduct, PurchasedProductDTO> productMapper)
        {
            this.productMapper = productMapper;
        }

        public PurchaseOrderForDeliveryDTO Map(PurchaseOrder source)
        {
            // A line is kept while its absolute delivered quantity is below its absolute ordered
            // one. Pending is ordered minus delivered, so 12 ordered and 5 delivered leaves 7. The
            // purchase-to-sale factor is read from the line's product itself, not from the mapped
            // product DTO.
            var lines =
                source.Lines.Where(
                    x => Math.Abs(x.DeliveredQuantityInPurchaseUnit) < Math.Abs(x.OrderedQuantityInPurchaseUnit)).Select(x =>
                    new PurchaseOrderLineForDeliveryDTO
                        {
                            CashDiscount = x.CashDiscount,
                            DeliveringQuantityInPurchaseUnit = 0,
                            DiscountPercentage = x.DiscountPercentage,
                            Id = x.Id,
                            PendingQuantityInPurchaseUnit =
                                x.OrderedQuantityInPurchaseUnit - x.DeliveredQuantityInPurchaseUnit,
                            PricePerPurchaseUnit = x.PricePerPurchaseUnit,
                            Product = productMapper.Map(x.Product),
                            PurchaseToSaleUnitFactor = x.Product.PurchaseToSaleUnitFactor,
                            TotalAmount = x.TotalAmount
                        }).ToArray();

            // DiscountRate is multiplied by 100 to give a percentage, so 0.1 becomes 10.
            return new PurchaseOrderForDeliveryDTO
                       {
                           CashDiscount = source.CashDiscount,
                           DeliveryDate = source.DeliveryDate,
                           DiscountPercentage = source.DiscountRate*100,
                           DocumentNumber = source.DocumentNumber,
                           GrossAmount = source.Amount.Gross,
                           NetAmount = source.Amount.Net,
                           Id = source.Id,
                           Lines = lines,
                           OrderedDate = source.OrderDate
                       };
        }
    }
}
