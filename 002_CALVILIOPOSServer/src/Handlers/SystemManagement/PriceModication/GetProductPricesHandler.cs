/*
 * Returns every product from the product loader as a price-editing DTO, converting each one
 * through the injected mapper. Nothing is filtered or sorted here, so the response holds one entry
 * per product, in the order the loader returns them.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceModication
{
    public class GetProductPricesHandler : AutoCommitMessageHandler<GetProductPricesRequest>
    {
        private readonly IProductLoader productLoader;
        private readonly IMapper<ProductInListDTO, ProductPriceForEditionDTO> mapper;

        public GetProductPricesHandler(
            IMapper<ProductInListDTO, ProductPriceForEditionDTO> mapper,
            IProductLoader productLoader)
        {
            this.mapper = mapper;
            this.productLoader = productLoader;
        }

        protected override AbstractMessage Process(GetProductPricesRequest request)
        {
            // ToArray runs both the query and the mapping before the response is built, so the
            // array handed back is fully materialized.
            var productPrices = this.productLoader.FindAll()
                                                  .Select(x => this.mapper.Map(x))
                                                  .ToArray();
                                    
            return new GetProductPricesResponse
            {
                ProductPrices = productPrices
            };
        }
    }
}
