/*
 * Prepares a copy of an existing point-of-sale group for editing without storing anything. It maps
 * the group and resets the id and name, so a later save creates a new group.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class DuplicatePosGroupHandler : AutoCommitMessageHandler<DuplicatePosGroupRequest> 
    {
        private readonly IPosGroupRepository repository;
        private readonly IMapper<Domain.Restaurant.PosGroup, PosGroupForEditionDTO> mapper;

        public DuplicatePosGroupHandler(IPosGroupRepository repository, IMapper<Domain.Restaurant.PosGroup, PosGroupForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicatePosGroupRequest request)
        {
            var group = repository.FindById(request.Id);
            var data = mapper.Map(group);
            // Id 0 is what makes SavePosGroupHandler create a new group instead of overwriting the
            // source.
            data.Id = 0;
            // The localized copy text wraps the original name, giving the duplicate a name that
            // differs from the source.
            data.Name = Localize.Text(Res.Msg.MSG_COPY_OF, data.Name);
            return new DuplicatePosGroupResponse { Data = data };
        }
    }
}
