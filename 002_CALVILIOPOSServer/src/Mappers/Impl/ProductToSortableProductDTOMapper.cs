/*
 * Produces a sortable list entry for a product and labels it with the product's runtime class
 * name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductToSortableProductDTOMapper : IMapper<Product, SortableProductDTO>
    {
        #region IMapper<Product,SortableProductDTO> Members

        public SortableProductDTO Map(Product source)
        {
            return new SortableProductDTO()
            {
                Id = source.Id,
                Name = source.Name,
                TypeName = source.GetType().Name
            };
        }

        #endregion
    }
}
