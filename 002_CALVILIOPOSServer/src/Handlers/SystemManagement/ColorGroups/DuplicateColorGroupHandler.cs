/*
 * Builds an unsaved copy of a stored color group. The group is loaded and mapped to its edition
 * DTO inside a transaction. The DTO's ids are cleared and its name is rebuilt from the localized
 * copy message. The transaction is then rolled back because nothing was written, so only the DTO
 * leaves the handler.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class DuplicateColorGroupHandler : AbstractMessageHandler<DuplicateColorGroupRequest>
    {
        private readonly IColorGroupRepository sizeGroupRepository;
        private readonly IMapper<ColorGroup, Bus.SystemManagement.DTOs.ColorGroupForEditionDTO> sizeGroupMapper;

        public DuplicateColorGroupHandler(IColorGroupRepository sizeGroupRepository, IMapper<ColorGroup, Bus.SystemManagement.DTOs.ColorGroupForEditionDTO> sizeGroupMapper)
        {
            this.sizeGroupRepository = sizeGroupRepository;
            this.sizeGroupMapper = sizeGroupMapper;
        }

        public override AbstractMessage Handle(DuplicateColorGroupRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                ColorGroup colorGroup = this.sizeGroupRepository.FindById(message.Id);
                var colorGroupDto = this.sizeGroupMapper.Map(colorGroup);
                // Id 0 is what SaveColorGroupHandler.GetColorGroup treats as a new group, so
                // saving the copy cannot overwrite the source.
                colorGroupDto.Id = 0;
                colorGroupDto.Name = Localize.Text(Res.Msg.MSG_COPY_OF, colorGroupDto.Name);
                // The value ids are zeroed through Each as well, so the copied colors do not carry
                // the source group's ids.
                colorGroupDto.Values.Each(x => x.Id = 0);
                transaction.Rollback();
                return new DuplicateColorGroupResponse {Data = colorGroupDto};
            }
        }
    }
}
