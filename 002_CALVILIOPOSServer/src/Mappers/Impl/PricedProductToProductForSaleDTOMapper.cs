/*
 * Maps a priced product to the DTO used at sale time. It copies the product's data, its VAT rates
 * and its mapped style and attributes. It then marks the product unsellable, with a localized
 * reason, when it is not saleable, has the null VAT, or has a disabled VAT.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PricedProductToProductForSaleDTOMapper: IMapper<Domain.Catalogue.PricedProduct, ProductForSaleDTO>
    {
        private readonly IMapper<Style, StyleDTO> styleMapper;       
        private readonly IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper;
        
        public PricedProductToProductForSaleDTOMapper(IMapper<Style, StyleDTO> styleMapper, IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper)
        {
            this.styleMapper = styleMapper;
            this.attributesMapper = attributesMapper;
        }

        public ProductForSaleDTO Map(PricedProduct product)
        {
            // HasFixedPrice is true only when Price has a value. IsSubFamily depends on the
            // runtime type. CannotBeSold starts false and can be set only by the checks below.
            var dto = new ProductForSaleDTO
            {
                Id = product.Id,
                Name = product.Name,
                VatId = product.Vat.Id,
                VatRate = product.Vat.VatRate,
                SurchargeRate = product.Vat.SurchargeRate,                
                Style = styleMapper.Map(product.Style),
                HasFixedPrice = product.Price.HasValue,
                Price = product.Price,
                CannotBeSold = false,
                CannotBeSoldReason = string.Empty,
                PriceListId = product.PriceListId,                
                Saleable = product.Saleable,
                FamilyName = product.FamilyName,
                Barcode = product.Barcode,
                IsSoldByWeight = product.IsSoldByWeight,
                HasSerialNumberControl = product.HasSerialNumberControl,                
                PrintMode = product.PrintMode,                
                IsSoldBySizeAndColor = product.IsSoldBySizeAndColor,
                Attributes = attributesMapper.Map(product.Attributes),
                IsSubFamily = product is SubFamilyAsPricedProduct,
                HasLotControlOnSale = product.HasLotControlOnSale
            };

            
            // The checks run in a fixed order, and the first failure sets the reason and returns.
            // For example, an unsaleable product without VAT reports the not-saleable message.
            if (!product.Saleable)
            {
                dto.CannotBeSold = true;
                dto.CannotBeSoldReason = Localize.Text(Msg.MSG_PRODUCT_NOT_SALEABLE_AS_MAIN, product.Name);
                return dto;
            }

            // Vat.Id and the rates above are read before this check, so the null VAT object
            // supplies those values too.
            if (product.Vat == Vat.Null)
            {
                dto.CannotBeSold = true;
                dto.CannotBeSoldReason = Localize.Text(Msg.MSG_PRODUCT_WITHOUT_VAT, product.Name);
                return dto;
            }

            if (!product.Vat.Enabled)
            {
                dto.CannotBeSold = true;
                dto.CannotBeSoldReason = Localize.Text(Msg.MSG_PRODUCT_WITH_DISABLE_VAT, product.Name);
                return dto;
            }            

            return dto;
        }       
    }
}
