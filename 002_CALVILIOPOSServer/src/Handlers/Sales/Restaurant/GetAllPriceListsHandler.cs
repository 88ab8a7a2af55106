/*
 * Returns every price list known to the repository, each mapped to a PriceListDTO. FindAll
 * supplies the price lists and Select maps each entry lazily. ToArray then runs the mappings, so
 * the response holds a finished array in the order the repository returns.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    using Bus.Sales.Restaurant.DTOs;

    public class GetAllPriceListsHandler : AutoCommitMessageHandler<GetAllPriceListsRequest>
    {
        private readonly IPriceListRepository repository;
        private readonly IMapper<PriceList, PriceListDTO> mapper;

        public GetAllPriceListsHandler(IPriceListRepository repository, IMapper<PriceList, PriceListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllPriceListsRequest request)
        {
            // An empty repository yields an empty array, not null.
            return new GetAllPriceListsResponse
                           {
                               PriceLists = this.repository.FindAll().Select(x => this.mapper.Map(x)).ToArray()
                           };
        }
    }
}
