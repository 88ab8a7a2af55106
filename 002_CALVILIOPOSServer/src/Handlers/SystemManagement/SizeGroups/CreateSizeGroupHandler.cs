/*
 * Returns an editable DTO for a new, unsaved size group by mapping a freshly constructed SizeGroup
 * inside its own transaction.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class CreateSizeGroupHandler : AbstractMessageHandler<CreateSizeGroupRequest>
    {
        private readonly IMapper<SizeGroup, SizeGroupForEditionDTO> mapper;

        public CreateSizeGroupHandler(IMapper<SizeGroup, SizeGroupForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateSizeGroupRequest message)
        {
            // The handler derives from AbstractMessageHandler, so it opens the current unit of
            // work's transaction itself.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var dto = mapper.Map(new SizeGroup());

                // Commit ends the transaction before the response is built. The new SizeGroup is
                // not passed to any repository here.
                transaction.Commit();

                return new CreateSizeGroupResponse
                {
                    Data = dto
                };
            }
        }
    }
}
