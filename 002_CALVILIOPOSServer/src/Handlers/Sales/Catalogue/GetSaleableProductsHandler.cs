/*
 * Returns the products that can be sold from one product group under a given price list, in that
 * group's display order. Products are fetched by group type, group id and price list, then
 * re-sorted by the display order service. They are mapped to ProductForSaleDTO and returned, and
 * the transaction is rolled back rather than committed.
 */
using System.Linq;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    using Bus.Common.Messages;
    using Bus.Sales.Catalogue.DTOs;
    using Bus.Sales.Catalogue.Messages;
    using Domain.Catalogue;
    using Stack.Persistence;

    public class GetSaleableProductsHandler : AbstractMessageHandler<GetSaleableProductsRequest>
    {
        private readonly ICatalogueService catalogue;
        private readonly IMapper<PricedProduct, ProductForSaleDTO> mapper;
        private readonly IDisplayOrderService displayService;

        public GetSaleableProductsHandler(IMapper<PricedProduct, ProductForSaleDTO> mapper, IDisplayOrderService displayService, ICatalogueService catalogue)
        {
            this.mapper = mapper;
            this.catalogue = catalogue;
            this.displayService = displayService;
        }

        public override AbstractMessage Handle(GetSaleableProductsRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var products = this.catalogue.GetSaleableProductsByProductGroup(message.ProductGroupType, message.ProductGroupId, message.PriceListId);
                var result = this.displayService.SortProductGroupProducts(message.ProductGroupType, message.ProductGroupId, products);
                // Select is deferred, so the ToArray below is what runs every mapping. It must
                // stay inside the using block so that mapping still happens within the open
                // transaction.
                var productsForSale = result.Select(p => this.mapper.Map(p));
                var response = new GetSaleableProductsResponse {Products = productsForSale.ToArray()};
                tx.Rollback();

                return response;
            }
        }
    }
}
