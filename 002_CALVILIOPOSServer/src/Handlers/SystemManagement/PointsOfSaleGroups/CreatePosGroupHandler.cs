/*
 * Returns a blank edition DTO for a new point-of-sale group, built from an unsaved group with an
 * empty name. The work runs inside a transaction that this handler opens and commits itself.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class CreatePosGroupHandler : AbstractMessageHandler<CreatePosGroupRequest> 
    {
        private readonly IMapper<PosGroup, PosGroupForEditionDTO> mapper;

        public CreatePosGroupHandler(IMapper<PosGroup, PosGroupForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreatePosGroupRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                // The group is only constructed for mapping and never saved, so the DTO keeps Id 0
                // and SavePosGroupHandler later treats it as new.
                var data = mapper.Map(new PosGroup(string.Empty));
                tx.Commit();
                return new CreatePosGroupResponse { Data = data };
            }
        }
    }
}
