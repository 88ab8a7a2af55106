/*
 * Looks up a single product by its price lookup code within a price list and returns it as a
 * ProductForSaleDTO. Unlike the by-id handler, it opens its own transaction and commits only after
 * the response has been built. A missing product ends the request with a localized DomainException
 * that names the code.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
    using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Mappers;
    using CALVILIO.Stack.Persistence;

    public class GetSaleableProductAsMainByPriceLookUpCodeHandler
        : AbstractMessageHandler<GetSaleableProductByPriceLookUpCodeRequest>
    {
        private readonly ICatalogueService catalogue;
        private readonly IMapper<PricedProduct, ProductForSaleDTO> mapper;

        public GetSaleableProductAsMainByPriceLookUpCodeHandler(ICatalogueService catalogue, IMapper<PricedProduct, ProductForSaleDTO> mapper)
        {
            this.catalogue = catalogue;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetSaleableProductByPriceLookUpCodeRequest message)
        {
            // The transaction is managed here rather than by an auto-commit base, so Commit is
            // reached only on the success path.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                PricedProduct product = catalogue.GetProductByPriceLookUpCode(message.PriceLookUpCode, message.PriceListId);
                if (product == null)
                {
                    // Throwing inside the using block skips Commit; the transaction is disposed as
                    // the exception leaves the block.
                    throw new DomainException(Localize.Text(Res.Msg.MSG_PRODUCT_BY_PLU_NOT_FOUND, message.PriceLookUpCode));
                }

                // Mapping is done before Commit, while the transaction is still open.
                var response = new GetSaleableProductByPriceLookUpCodeResponse {Product = mapper.Map(product)};
                transaction.Commit();
                return response;
            }
        }
    }
}
