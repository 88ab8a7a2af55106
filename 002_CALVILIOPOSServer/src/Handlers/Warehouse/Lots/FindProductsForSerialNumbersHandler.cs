/*
 * Returns the products chosen by the repository's FindForSerialNumbers, each mapped to a
 * traceability DTO and gathered into an array. The selection rule lives in the repository.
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
    public class FindProductsForSerialNumbersHandler : AutoCommitMessageHandler<FindProductsForSerialNumbersRequest>
    {
        private readonly IProductRepository repository;
        private readonly IMapper<Product, ProductForTraceabilityDTO> mapper;

        public FindProductsForSerialNumbersHandler(IProductRepository repository,
            IMapper<Product, ProductForTraceabilityDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(FindProductsForSerialNumbersRequest request)
        {
            // It uses the same product mapper and DTO type as the lots handler, so both lists
            // reach the client in one shape.
            return new FindProductsForSerialNumbersResponse { Products = repository.FindForSerialNumbers().Select(x => mapper.Map(x)).ToArray() };
        }
    }
}
