/*
 * Returns the products chosen by the repository's FindForLots, each mapped to a traceability DTO
 * and gathered into an array. The selection rule lives in the repository.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
    public class FindProductsForLotsHandler : AutoCommitMessageHandler<FindProductsForLotsRequest>
    {
        private readonly IProductRepository repository;
        private readonly IMapper<Product, ProductForTraceabilityDTO> mapper;

        public FindProductsForLotsHandler(IProductRepository repository,
            IMapper<Product, ProductForTraceabilityDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(FindProductsForLotsRequest request)
        {
            // ToArray runs the query and every mapping inside Process, so the response holds a
            // filled array.
            return new FindProductsForLotsResponse { Products = repository.FindForLots().Select(x => mapper.Map(x)).ToArray() };
        }
    }
}
