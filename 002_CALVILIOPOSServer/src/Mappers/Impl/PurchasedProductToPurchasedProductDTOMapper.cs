/*
 * Copies a purchased product's id, name, VAT and surcharge rates, and purchase-to-sale unit factor
 * into a DTO unchanged, with no calculation. The attributes are handed to the injected attributes
 * mapper. The delivery-note edition mapper uses this for each line's product.
 */
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PurchasedProductToPurchasedProductDTOMapper : IMapper<PurchasedProduct, PurchasedProductDTO>
    {
        /// <summary>
        /// Handles the nested ProductAttributes; changes to attribute mapping belong in that
        /// mapper, not here.
        /// </summary>
        private readonly IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper;

        public PurchasedProductToPurchasedProductDTOMapper(IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper)
        {
            this.attributesMapper = attributesMapper;
        }
        
        public PurchasedProductDTO Map(PurchasedProduct source)
        {
            return new PurchasedProductDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           VatId = source.VatId,
                           VatRate = source.VatRate,
                           SurchargeRate = source.SurchargeRate,
                           PurchaseToSaleUnitFactor = source.PurchaseToSaleUnitFactor,
                           Attributes = attributesMapper.Map(source.Attributes)
                       };
        }
    }
}
