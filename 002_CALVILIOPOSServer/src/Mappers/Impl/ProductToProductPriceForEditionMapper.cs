/*
 * Builds the price-edition DTO for one product. Id, name and family come from the product. Prices
 * are produced by the injected IPriceListMapper from every price list in the repository together
 * with the product id, so each call reads the full price-list set.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductToProductPriceForEditionMapper : IMapper<Product, ProductPriceForEditionDTO>
    {
        private readonly IPriceListMapper mapper;
        private readonly IPriceListRepository repository;

        public ProductToProductPriceForEditionMapper(IPriceListRepository repository, IPriceListMapper mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        #region IMapper<Product,ProductPriceForEditionDTO> Members

        public ProductPriceForEditionDTO Map(Product source)
        {
            return new ProductPriceForEditionDTO()
            {
                Id = source.Id,
                Family = source.Family == null ? "": source.Family.Name,
                Name = source.Name,
                Prices = mapper.Map(repository.FindAll(), source.Id)

            };
        }

        #endregion
    }
}
