/*
 * Reports the default product group set for a point of sale. Process loads the POS by the
 * request's id and fills the response with two things. The first is a flag saying whether the POS
 * has a default group. The second is that group mapped to a for-sale DTO, filled only when the
 * group exists.
 */
using CALVILIO.Stack.Repositories;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetPosDefaultProductGroupHandler : AutoCommitMessageHandler<GetPosDefaultProductGroupRequest>
    {
        private readonly IPosRepository repository;
        private readonly IMapper<IProductGroup, ProductGroupForSaleDTO> mapper;

        public GetPosDefaultProductGroupHandler(IPosRepository repository,
            IMapper<IProductGroup, ProductGroupForSaleDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetPosDefaultProductGroupRequest request)
        {
            var pos = repository.FindById(request.PosId);
            // Both fields test DefaultProductGroup for null, so the mapper is never called with
            // null. A POS without a default group gives HasDefaultProductGroup false and
            // DefaultProductGroup null.
            var result = new GetPosDefaultProductGroupResponse
                         {
                             HasDefaultProductGroup = pos.DefaultProductGroup != null, 
                             DefaultProductGroup = pos.DefaultProductGroup != null ? mapper.Map(pos.DefaultProductGroup) : null
                         };
            return result;
        }
    }
}
