/*
 * Lists every point-of-sale group as a list-row DTO, mapping each stored entity in turn.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class GetAllPosGroupsHandler : AutoCommitMessageHandler<GetAllPosGroupsRequest> 
    {
        private readonly IPosGroupRepository repository;
        private readonly IMapper<Domain.Restaurant.PosGroup, PosGroupInListDTO> mapper;

        public GetAllPosGroupsHandler(IPosGroupRepository repository, IMapper<Domain.Restaurant.PosGroup, PosGroupInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllPosGroupsRequest request)
        {
            // ToArray materializes the mapped rows before the response is built.
            var all = repository.FindAll().Select(x => mapper.Map(x)).ToArray();
            return new GetAllPosGroupsResponse { All = all };
        }
    }
}
