/*
 * Converts a stocked product into its DTO by copying the id and name and passing the attributes
 * through the injected attributes mapper. The inventory line mapper takes an IMapper of these
 * types for each line's product, so nested product data is built in one place.
 */
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Sales.Catalogue.DTOs;
    using Domain.Catalogue;

    public class StockedProductToStockedProductDTOMapper : IMapper<StockedProduct, StockedProductDTO>
    {
        /// <summary>
        /// This is the only collaborator, and it is called once per product mapped.
        /// </summary>
        private readonly IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper;

        public StockedProductToStockedProductDTOMapper(IMapper<ProductAttributes, ProductAttributesDTO> attributesMapper)
        {
            this.attributesMapper = attributesMapper;
        }

        public StockedProductDTO Map(StockedProduct source)
        {
            return new StockedProductDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Attributes = this.attributesMapper.Map(source.Attributes)
                       };
        }
    }
}
