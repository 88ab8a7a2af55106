/*
 * Reduces a domain Product to the id, name and family name that a scale key needs in order to show
 * it.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductToProductForKeyDTOMapper : IMapper<Product, ProductForKeyDTO>
    {
        #region IMapper<Product,ProductForKeyDTO> Members

        public ProductForKeyDTO Map(Product source)
        {
            return new ProductForKeyDTO()
            {
                Id = source.Id,
                Name = source.Name,
                FamilyName = source.Family != null ? source.Family.Name : ""
            };
        }

        #endregion
    }
}
