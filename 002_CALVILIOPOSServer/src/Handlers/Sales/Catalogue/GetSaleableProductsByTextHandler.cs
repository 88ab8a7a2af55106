/*
 * Searches saleable products by free text within a price list and returns them as an array of
 * ProductForSaleDTO. The search, the mapping and the commit all run inside one transaction that
 * this handler opens itself.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    using System.Linq;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
    using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Mappers;
    using CALVILIO.Stack.Persistence;

    public class GetSaleableProductsByTextHandler : AbstractMessageHandler<GetSaleableProductsByTextRequest>
    {
        private readonly ICatalogueService catalogue;
        private readonly IMapper<PricedProduct, ProductForSaleDTO> mapper;

        public GetSaleableProductsByTextHandler(IMapper<PricedProduct, ProductForSaleDTO> mapper, ICatalogueService catalogue)
        {
            this.mapper = mapper;
            this.catalogue = catalogue;
        }

        public override AbstractMessage Handle(GetSaleableProductsByTextRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var products = catalogue.GetSaleableProductsByText(message.Text, message.PriceListId);
                // Select is lazy, so no product is mapped until ToArray runs below; that happens
                // before Commit, so every mapping call runs while the transaction is open.
                var dtos = products.Select(p => mapper.Map(p));
                var response = new GetSaleableProductsByTextResponse
                    {
                        Products = dtos.ToArray()
                    };
                // Commit follows building the response; if the search or any mapping throws,
                // Commit is skipped and the using block disposes the transaction.
                transaction.Commit();
                return response;
            }
        }
    }
}
