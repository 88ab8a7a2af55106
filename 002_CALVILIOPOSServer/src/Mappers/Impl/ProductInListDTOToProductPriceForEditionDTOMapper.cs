/*
 * Copies the family, id, name and prices of a product list row into a new price-edition DTO, with
 * no lookups or conversions.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductInListDTOToProductPriceForEditionDTOMapper : IMapper<ProductInListDTO, ProductPriceForEditionDTO>
    {
        #region IMapper<ProductInListDTO,ProductPriceForEditionDTO> Members

        public ProductPriceForEditionDTO Map(ProductInListDTO source)
        {
            return new ProductPriceForEditionDTO()
            {
                Family = source.Family,
                Id = source.Id,
                Name = source.Name,
                Prices = source.Prices
            };
        }

        #endregion
    }
}
