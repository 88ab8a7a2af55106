/*
 * Maps product attributes to a DTO, copying the color and size ids together with their names.
 */
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductAttributesToProductAttributesDTOMapper : IMapper<ProductAttributes, ProductAttributesDTO>
    {
        public ProductAttributesDTO Map(ProductAttributes source)
        {
            return new ProductAttributesDTO
            {
                ColorId = source.ColorId,
                ColorName = source.ColorName,
                SizeId = source.SizeId,
                SizeName = source.SizeName
            };
        }
    }
}
