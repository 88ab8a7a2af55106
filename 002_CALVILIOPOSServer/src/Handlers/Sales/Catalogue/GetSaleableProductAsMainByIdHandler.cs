/*
 * Looks up a single product by id, priced for the request's price list, and returns it mapped to a
 * ProductForSaleDTO. A missing product ends the request with a DomainException rather than an
 * empty response. The transaction comes from the AutoCommitMessageHandler base.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
    using CALVILIO.POS.Domain;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Mappers;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
    using GetSaleableProductAsMainByIdResponse = CALVILIO.POS.Bus.Sales.Catalogue.Messages.GetSaleableProductAsMainByIdResponse;

    public class GetSaleableProductAsMainByIdHandler : AutoCommitMessageHandler<GetSaleableProductAsMainByIdRequest>
    {
        private readonly ICatalogueService catalogue;
        private readonly IMapper<PricedProduct, ProductForSaleDTO> mapper;

        public GetSaleableProductAsMainByIdHandler(ICatalogueService catalogue, IMapper<PricedProduct, ProductForSaleDTO> mapper)
        {
            this.catalogue = catalogue;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetSaleableProductAsMainByIdRequest request)
        {
            PricedProduct product = catalogue.GetProductById(request.ProductId, request.PriceListId);
            // A null result means no product exists for that id and price list; the exception
            // message is built with string.Format and holds the requested product id, not a
            // localized resource text.
            if (product == null)
            {
                throw new DomainException(string.Format("No existe ningún artículo con el Id '{0}'", request.ProductId));
            }

            // The product is mapped inside Process, so mapping still runs under the transaction
            // supplied by the base handler.
            return new GetSaleableProductAsMainByIdResponse {Product = mapper.Map(product)};
        }
    }
}
