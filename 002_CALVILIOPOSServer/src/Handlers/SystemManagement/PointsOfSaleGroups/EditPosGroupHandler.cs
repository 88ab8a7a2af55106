/*
 * Reads one point-of-sale group by id and returns it mapped to the edition DTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class EditPosGroupHandler : AbstractMessageHandler<EditPosGroupRequest>
    {
        private readonly IPosGroupRepository repository;
        private readonly IMapper<Domain.Restaurant.PosGroup, PosGroupForEditionDTO> mapper;

        public EditPosGroupHandler(IPosGroupRepository repository, IMapper<Domain.Restaurant.PosGroup, PosGroupForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Handle is overridden directly, so this read skips the Process wrapper and the explicit
        /// transaction that other handlers in this folder use.
        /// </summary>
        public override AbstractMessage Handle(EditPosGroupRequest message)
        {
            var posGroup = repository.FindById(message.Id);
            return new EditPosGroupResponse { Data = mapper.Map(posGroup) };
        }
    }
}
