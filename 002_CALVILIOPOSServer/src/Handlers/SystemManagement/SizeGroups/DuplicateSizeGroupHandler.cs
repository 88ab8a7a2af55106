/*
 * Produces an unsaved copy of a size group for the client to edit. Unlike its neighbours, it
 * overrides Handle and opens its own transaction. The group is read and mapped to an edition DTO.
 * The DTO's ids are reset to 0, its name is replaced by the localized copy-of text, and the
 * transaction is rolled back.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class DuplicateSizeGroupHandler : AbstractMessageHandler<DuplicateSizeGroupRequest>
    {
        private readonly ISizeGroupRepository sizeGroupRepository;
        private readonly IMapper<SizeGroup, SizeGroupForEditionDTO> sizeGroupMapper;

        public DuplicateSizeGroupHandler(ISizeGroupRepository sizeGroupRepository, IMapper<SizeGroup, SizeGroupForEditionDTO> sizeGroupMapper)
        {
            this.sizeGroupRepository = sizeGroupRepository;
            this.sizeGroupMapper = sizeGroupMapper;
        }

        public override AbstractMessage Handle(DuplicateSizeGroupRequest message)
        {
            using (var trans = UnitOfWork.Current.BeginTransaction())
            {
                SizeGroup sizeGroup = sizeGroupRepository.FindById(message.Id);
                SizeGroupForEditionDTO sizeGroupDTO = sizeGroupMapper.Map(sizeGroup);

                // SaveSizeGroupHandler treats Id 0 as a new group, so saving this DTO creates a
                // new group instead of overwriting the source.
                sizeGroupDTO.Id = 0;
                sizeGroupDTO.Name = Localize.Text(Res.Msg.MSG_COPY_OF, sizeGroupDTO.Name);
                // Each size value also gets id 0, so the copy carries none of the source group's
                // size ids.
                sizeGroupDTO.Values.Each(x => x.Id = 0);
                
                // Rolling back leaves nothing written, because the handler only reads and returns
                // the DTO.
                trans.Rollback();

                return new DuplicateSizeGroupResponse() { Data = sizeGroupDTO };
            }
        }
    }
}
